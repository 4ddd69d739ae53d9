using System;
using System.Collections;
using System.IO;
using CoLegacyFileLib;
using SSI.Data.Conjoint;
using SSI.Data.IO;

namespace AlreRa.SOLLAZAProject
{
  /// <summary>
  /// Encapsulates the information to be gathered from an import file.
  /// </summary>
  internal abstract class ImportFile : IImportFileInfo, IDisposable
  {
    #region Members

    // File Name
    protected string strFileName;

    // Extensions
    private static readonly string[] astrOptionalExtensions = new string[] { ".aca", ".ord", ".qal", ".set" };
    /// <summary>
    /// Empty: no import file type is required.
    /// </summary>
    private static readonly string[] astrRequiredExtensions = new string[] { };
    #endregion

    #region Constructors
    /// <summary>
    /// Create instance.
    /// </summary>
    public ImportFile()
    {
    }

    /// <summary>
    /// Create instance.
    /// </summary>
    public ImportFile(string strFileName)
    {
      this.strFileName = strFileName;
    }
    #endregion

    #region Methods

    /// <summary>
    /// Create an import file based on the given files extension.
    /// </summary>
    public static ImportFile CreateImportFile(string strFile)
    {
      // The extension is lower-cased so the match ignores case; an unrecognised extension yields
      // null rather than an exception.
      string strExtension = Path.GetExtension(strFile).ToLower();
      switch (strExtension)
      {
        case ".aca":
          return new ACAFile(strFile);
        case ".ord":
          return new ORDFile(strFile);
        case ".qal":
          return new QALFile(strFile);
        case ".set":
          return new SETFile(strFile);
        default:
          return null;
      }
    }

    public string[] GetOptionalExtensions() { return (astrOptionalExtensions); }
    public string[] GetRequiredExtensions() { return (astrRequiredExtensions); }

    public virtual void Dispose()
    {
    }

    #endregion
  }

  /// <summary>
  /// Encapsulates the information retrieved from an ACAFile.
  /// </summary>
  internal class ACAFile : ImportFile
  {
    #region Constants
    public const string Extension = "aca";
    #endregion

    #region Properties
    public Attribute[] Attributes
    {
      get
      {
        // Null instead of an empty array when the file defined no attributes.
        if (aoAttributes.Count == 0) return null;
        Attribute[] aoRet = new Attribute[aoAttributes.Count];
        aoAttributes.CopyTo(aoRet);
        return aoRet;
      }
    }
    #endregion

    #region Members
    private ArrayList aoAttributes = new ArrayList();
    #endregion

    #region Constructors
    /// <summary>
    /// Create an instance.
    /// </summary>
    public ACAFile()
    {
    }

    /// <summary>
    /// Create an instance.
    /// </summary>
    public ACAFile(string strFileName)
      : base(strFileName)
    {
      Read();
    }
    #endregion

    #region Methods

    /// <summary>
    /// This method reads attributes from an ACA file.
    /// </summary>
    public void Read()
    {
      aoAttributes.Clear();

      IAcaFile objFileAca = new CoAcaFileClass();
      objFileAca.OpenRead(strFileName);
      try
      {
        int iNumAttributes = objFileAca.GetNumAttributes();

        for (int i = 0; i < iNumAttributes; i++)
        {
          string strName = string.Empty;
          string[] astrLevels = null;
          objFileAca.GetAttribute(i, ref strName, ref astrLevels);

          // The order file doesn't currently store an order so NONE will do for now.
          Attribute oAtt = new Attribute(strName, AttributeCodingMethod.UserSpecified, AttributeRankOrder.None);
          for (int j = 0; j < astrLevels.Length; j++)
            oAtt.AddLevel(new AttributeLevel(astrLevels[j], j + 1));
          aoAttributes.Add(oAtt);
        }
      }
      finally
      {
        objFileAca.Close();
      }
    }
    #endregion
  }

  /// <summary>
  /// Encapsulates the information retrieved from an ORD file.
  /// </summary>
  internal class ORDFile : ImportFile
  {
    #region Properties
    private int[] aiAttsToConstrain;
    public int[] AttsToConstrain
    {
      get { return aiAttsToConstrain; }
    }
    #endregion

    #region Constructors
    /// <summary>
    /// Create an instance.
    /// </summary>
    public ORDFile()
    {
    }

    /// <summary>
    /// Create an instance.
    /// </summary>
    public ORDFile(string strFileName)
      : base(strFileName)
    {
      Read();
    }
    #endregion

    #region Methods

    /// <summary>
    /// This method reads the order from an ORD file and puts it in the
    /// AttsToConstrain array.
    /// </summary>
    public void Read()
    {
      IOrdFile objFileOrd = new CoOrdFileClass();
      objFileOrd.OpenRead(strFileName);
      try
      {
        objFileOrd.GetAttributes(ref aiAttsToConstrain);
      }
      finally
      {
        objFileOrd.Close();
      }
    }
    #endregion
  }

  /// <summary>
  /// Encapsulates the information retrieved from an QAL file.
  /// </summary>
  internal class QALFile : ImportFile
  {
    #region Properties
    public RespondentFilterList FilterList
    {
      get { return oFilterList; }
    }
    #endregion

    #region Members
    private RespondentFilterList oFilterList = new RespondentFilterList();
    #endregion

    #region Constructors
    /// <summary>
    /// Create an instance.
    /// </summary>
    public QALFile()
    {
    }

    /// <summary>
    /// Create an instance.
    /// </summary>
    public QALFile(string strFileName)
      : base(strFileName)
    {
      Read();
    }
    #endregion

    #region Methods

    /// <summary>
    /// This method reads the respondent filters from a QAL file and fills in the
    /// FilterList.
    /// </summary>
    public void Read()
    {
      IQalFile objFileQal = new CoQalFileClass();
      objFileQal.OpenRead(strFileName);
      try
      {
        int nFilters = objFileQal.GetNumFilters();
        for (int i = 0; i < nFilters; i++)
        {
          int iVariable = 0;
          ENUM_LEGACY_FILE_FILTER_OP ecompare = ENUM_LEGACY_FILE_FILTER_OP.LE_FILTER_OP_EQUAL;
          double dCompareValue = 0;

          objFileQal.GetFilter(i, ref iVariable, ref ecompare, ref dCompareValue);

          RespondentFilter oFilter = new RespondentFilter();
          oFilter.Variable = iVariable;
          // An operator outside these three leaves the filter's comparator at its default value.
          switch (ecompare)
          {
            case ENUM_LEGACY_FILE_FILTER_OP.LE_FILTER_OP_EQUAL:
              oFilter.Comparator = RespondentFilterComparator.Equal;
              break;
            case ENUM_LEGACY_FILE_FILTER_OP.LE_FILTER_OP_GREATER:
              oFilter.Comparator = RespondentFilterComparator.GreaterThan;
              break;
            case ENUM_LEGACY_FILE_FILTER_OP.LE_FILTER_OP_LESS:
              oFilter.Comparator = RespondentFilterComparator.LessThan;
              break;
          }
          oFilter.CompareValue = dCompareValue;
          oFilterList.Add(oFilter);
        }
      }
      finally
      {
        objFileQal.Close();
      }
    }
    #endregion
  }

  /// <summary>
  /// Encapsulates the information retrieved from an SET file.
  /// </summary>
  internal class SETFile : ImportFile
  {
    #region Properties
    public SETFileInfo SettingsInfo
    {
      get { return oInfo; }
    }
    #endregion

    #region Members
    protected SETFileInfo oInfo = new SETFileInfo();
    #endregion

    #region Constructors
    /// <summary>
    /// Create an instance.
    /// </summary>
    public SETFile()
    {
    }

    /// <summary>
    /// Create an instance.
    /// </summary>
    public SETFile(string strFileName)
      : base(strFileName)
    {
      Read();
    }
    #endregion

    #region Methods

    /// <summary>
    /// This method reads the settings from a SET file and fills in the
    /// SETFileInfo structure.
    /// </summary>
    public void Read()
    {
      try
      {
        using (TokenFileReader reader = TokenFileReader.Open(strFileName))
        {
          oInfo.NumBurnInIterations = reader.GetPositiveInteger("Number of preliminary iterations");
          oInfo.NumSavedDraws = reader.GetPositiveInteger("Number of saved draws");
          oInfo.SkipDraw = reader.GetPositiveInteger("Skip factor for draws");
          oInfo.SkipLog = reader.GetPositiveInteger("Skip factor for log");
          // Flag settings are read as integers, and any value above zero means true.
          oInfo.FitPairsOnly = reader.GetPositiveInteger("Fit pairs only") > 0;
          oInfo.ConstrainPartWorths = reader.GetPositiveInteger("Use constraints") > 0;
          oInfo.SaveDraws = reader.GetPositiveInteger("Save random draws") > 0;
          oInfo.UnaccIncrement = reader.GetPositiveInteger("Unacceptable extrapolation");
        }
      }
      catch (FileNotFoundException)
      {
        // A missing file is rethrown as is so callers can tell it apart; any other failure becomes
        // a generic open error message.
        throw;
      }
      catch (Exception)
      {
        throw (new Exception(string.Format("There was an error opening the file '{0}'.  Please be sure the file exists and is not open in another application.", strFileName)));
      }
    }

    /// <summary>
    /// This class defines several settings used to determine the behavior of the
    /// HB utility estimation algorithm.  Each item is read from a user specified .SET file.
    /// </summary>
    public class SETFileInfo
    {
      public bool SaveDraws = false;

      public int NumBurnInIterations = 10000;

      public int NumSavedDraws = 1000;

      public int SkipDraw = 10;

      public int SkipLog = 100;

      public bool FitPairsOnly = true;

      public bool ConstrainPartWorths = true;

      /// <summary>
      /// Defaults apply only when a field is not set; Read assigns every field, so an error while
      /// reading a later key can leave earlier fields already changed.
      /// </summary>
      public int UnaccIncrement = -1;

    }
    #endregion
  }

}
