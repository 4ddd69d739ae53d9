using System;
using System.Collections;
using CoLegacyFileLib;
using SSI.Analysis;
using SSI.Application;

namespace AlreRa.SOLLAZAProject
{
  /// <summary>
  /// This is a structure used to store the actual calibration
  /// trade offs found in the data file.
  /// </summary>
  class CalibrationConceptInfo
  {
    #region Properties
    private double dUtility;
	  public double Utility
	  {
		  get { return dUtility;  }
	  }


    private double dResponse;
	  public double Response
	  {
		  get { return dResponse;  }
	  }
    #endregion

    #region Constructors
    /// <summary>
    /// Create an instance.
    /// </summary>
    public CalibrationConceptInfo(double dUtil, double dRes)
    {
      dUtility = dUtil;
      dResponse = dRes;
    }
    #endregion
  }

	/// <summary>
	/// This is a structure used to store specific information about each respondent.
	/// </summary>
  class RespondentCalibrationInfo
  {
    #region Properties

    private int iRespNum;
    public int RespNum
    {
      get { return iRespNum; }
      set { iRespNum = value; }
    }
    
    private double dCorrelation;
    public double Correlation
    {
      get { return dCorrelation; }
      set { dCorrelation = value; }
    }

    private int iInterviewDuration;
    public int InterviewDuration
    {
      get { return iInterviewDuration; }
      set { iInterviewDuration = value; }
    }

    private double[] adMergedVars;
    public double[] MergedVariables
    {
      get { return adMergedVars; }
      // Empty arrays are stored as null, so callers must test for null rather than length.
      set { adMergedVars = (value != null && value.Length > 0) ? value : null; }
    }

    private CalibrationConceptInfo[] aoCalibrationInfo;
    public CalibrationConceptInfo[] CalibrationInfo
    {
      get { return aoCalibrationInfo; }
      // An empty array is stored as null, so UtilitySums and Responses then return empty arrays.
      set { aoCalibrationInfo = (value != null && value.Length > 0) ? value : null; }
    }

    private double[] adUtilities;
    public double[] Utilities
    {
      get { return adUtilities; }
      set { adUtilities = (value != null && value.Length > 0) ? value : null; }
    }

    /// <summary>
    /// One summed part-worth per calibration concept, in the same order as Responses so the two can
    /// be regressed pair by pair.
    /// </summary>
    public double[] UtilitySums
    {
      get
      {
        if (aoCalibrationInfo == null)
          return (new double[0]);
        double[] adUtilSums = new double[aoCalibrationInfo.Length];
        for (int i = 0; i < aoCalibrationInfo.Length; i++)
          adUtilSums[i] = aoCalibrationInfo[i].Utility;
        return (adUtilSums);
      }
    }

    public double[] Responses
    {
      get
      {
        if (aoCalibrationInfo == null)
          return (new double[0]);
        double[] adResp = new double[aoCalibrationInfo.Length];
        for (int i = 0; i < aoCalibrationInfo.Length; i++)
          adResp[i] = aoCalibrationInfo[i].Response;
        return (adResp);
      }
    }

    #endregion

    #region Constructors
    public RespondentCalibrationInfo(int iResp, double[] adUtils)
    {
      iRespNum = iResp;
      adUtilities = adUtils;
    }
    #endregion
  }

	/// <summary>
	/// This class is used to perform the calibration and create a calibrated
	/// utility file.
	/// </summary>
  class UtilityCalibration
  {
    #region Properties
    /// <summary>
    /// Set by ReadDataFile when any respondent has at least one calibration concept; without it and
    /// without default concepts, Calibrate stops before writing any output.
    /// </summary>
    private bool bAnyCalibrationData = false;

    private int iNumAttributes;
    private int[] aiNumLevels;
    private ENUM_LEGACY_FILE_ATT_CODING[] aenumAttCodings;
    private int[] aiInteractions;
    private string[] astrLabels;
    private bool bNoneOption;
    private int iMinGroups;
    private int iMaxGroups;
    #endregion

    #region Member Variables
    /// <summary>
    /// Respondents in utility file order; the output file is written in this same order.
    /// </summary>
    private ArrayList listRespondents = new ArrayList();
    /// <summary>
    /// Maps a respondent number to its index in listRespondents. A duplicate respondent number
    /// overwrites the earlier index, so only the last entry with that number gets calibration data.
    /// </summary>
    private Hashtable hashRespNumIndices = new Hashtable();
    #endregion

    #region Constructors
    /// <summary>
    /// Create an instance.
    /// </summary>
    public UtilityCalibration()
    {
    }
    #endregion

    #region Methods
    /// <summary>
    /// This is the main calibration method.
    /// </summary>
    /// <param name="strDataFile">
    /// This is a <see cref="System.String"/> which represents the name of the ACD file.
    /// </param>
    /// <param name="strHbu">
    /// This is a <see cref="System.String"/> which represents the name of the HBU file.
    /// </param>
    /// <param name="strOutput">
    /// This is a <see cref="System.String"/> which represents the name of the CHBU file.
    /// </param>
    /// <param name="bGenerateDefaultConcepts">
    /// This is a <see cref="System.Boolean"/> which represents whether or not to use default calibration concepts
    /// for respondents without calibration concepts
    /// </param>
    /// <param name="IProgress">
    /// This is a <see cref="IProgressMeter"/> which represents the progress meter.
    /// </param>
    /// <param name="strResults">
    /// This is a <see cref="System.String"/> which represents a messages related to the calibration.
    /// </param>
    public bool Calibrate(string strDataFile, string strHbu, string strOutput,
      bool bGenerateDefaultConcepts, ZallaDex.IProgressMeter IProgress, ref string strResults)
    {
      strResults = "Utility Calibration\n=====================================================";
      strResults += string.Format("\nUtility file:  {0}", strHbu);
      strResults += string.Format("\nData file:     {0}", strDataFile);
      strResults += string.Format("\nOutput file:   {0}", strOutput);

      IUtilityFile objOutput = null;
			try
			{
				if (IProgress != null)
				  IProgress.Begin();

        // PASS 1
        // Read the header and values from the zero-mean, unit variance utility file.
        if (IProgress != null)
          IProgress.IncrementPosition("Reading utility file...");
        ReadUtilityFile(strHbu);

        // PASS 2
        // Read the calibration concepts from respondents in the data file
        // and calculate each respondent's utility sums.
        if (IProgress != null)
        {
          // Range is respondents plus 50: positions 0 to 50 cover the two reading passes, then
          // each respondent advances the meter by one.
          IProgress.SetParameters(0, listRespondents.Count + 50, 1);
          IProgress.SetPosition(25, "Reading data file...");
        }
        ReadDataFile(strDataFile);

        // PASS 3
        // Calibrate each respondent and save the calibrated utility to a respondent-level file.
        bool bSuccess;
        RespondentCalibrationInfo objResp;
        double[] adTemp1, adTemp2;
        double dIntercept, dSlope, dAdjRSq;

        if (IProgress != null)
          IProgress.SetPosition(50, "Calibrating respondents...");

        // With default concepts enabled, a file with no calibration data is still processed, every
        // respondent falling back to the defaults.
        if (!bAnyCalibrationData && !bGenerateDefaultConcepts)
          throw new Exception("There is no calibration concept information in the data file.");

        objOutput = new CoUtilityFileClass();
        objOutput.CreateNew(strOutput, ENUM_LEGACY_FILE_ENCODING.LE_UTILITY_FILE_ENCODING_ASCII,
            ENUM_LEGACY_FILE_LINEFEED.LE_LINEFEEDS_DEFAULT);
        objOutput.WriteHeader(iNumAttributes, ref aiNumLevels, ref aenumAttCodings, ref aiInteractions,
            ref astrLabels, bNoneOption, iMinGroups, iMaxGroups);
        foreach (Object o in listRespondents)
        {
          objResp = o as RespondentCalibrationInfo;
          if (IProgress != null)
            IProgress.IncrementPosition(string.Format("Calibrating respondent {0}...", objResp.RespNum));
          adTemp1 = objResp.UtilitySums;
          adTemp2 = objResp.Responses;
          // Identity transform (slope 1, intercept 0) so respondents without calibration data are
          // written with their utilities unchanged.
          dIntercept = 0;
          dSlope = 1.0;
          dAdjRSq = 0;
          bSuccess = false;
          // A regression needs at least two concepts; a single concept falls through to the
          // default or uncalibrated path.
          if (adTemp1.Length > 1)
          {
            UtilityCalibrate.Calibrate(adTemp1, adTemp2, ref dIntercept, ref dSlope, ref dAdjRSq);
            bSuccess = true;
            // The returned fit value is squared when non-negative and clamped to 0 when negative.
            dAdjRSq = (dAdjRSq < 0) ? 0 : dAdjRSq * dAdjRSq;
          }
          else if (bGenerateDefaultConcepts)
          {
            strResults += string.Format("\nCalibrating using default calibration concepts for respondent {0}.",
                objResp.RespNum);
            CreateDefaultConcepts(objResp.Utilities, out adTemp1, out adTemp2);
            // The success flag stays false here, so the output marks the respondent as calibrated
            // from defaults, not from their own answers.
            UtilityCalibrate.Calibrate(adTemp1, adTemp2, ref dIntercept, ref dSlope, ref dAdjRSq);
          }
          else
            strResults += string.Format("\nNo calibration data is available for respondent {0}.",
                objResp.RespNum);

          // The intercept is spread evenly over the attributes so that a concept using one level
          // of every attribute gains the full intercept; for example, intercept 0.6 with 3
          // attributes adds 0.2 to each part worth.
          adTemp1 = new double[objResp.Utilities.Length];
          for (int i = 0; i < objResp.Utilities.Length; i++)
          {
            adTemp1[i] = objResp.Utilities[i] * dSlope;
            // Division by iNumAttributes assumes the header reports at least one attribute.
            adTemp1[i] += dIntercept / iNumAttributes;
          }

          adTemp2 = objResp.MergedVariables;
          objOutput.AddRespondent(objResp.RespNum, bSuccess, dAdjRSq, objResp.InterviewDuration, ref adTemp2, ref adTemp1);
        }
        objOutput.Close();

        strResults += string.Format(
          "\n\nPart worths have been calibrated for {0} respondents.", listRespondents.Count);

        if (IProgress != null)
          IProgress.End();
			}
			catch (Exception objException)
			{
        // ERRORED
        // Dump the exception information into the results string.
        strResults = objException.Message;
        if (objOutput != null)
          objOutput.Close();

				if (IProgress != null)
				  IProgress.SetPosition(0, string.Empty);

				return (false);
      }

      return true;
    }

    /// <summary>
    /// Reads the header and all respondents from the utility (.hbu) file.
    /// </summary>
    private void ReadUtilityFile(String strHbu)
    {
      IUtilityFile objUtility = new CoUtilityFileClass();

      objUtility.OpenRead(strHbu);
      try
      {
        objUtility.ReadHeader(ref iNumAttributes, ref aiNumLevels, ref aenumAttCodings,
          ref aiInteractions, ref astrLabels, ref bNoneOption, ref iMinGroups, ref iMaxGroups);

        while (true)
        {
          int iRespNum = 0;
          bool bAutoApproximate = false;
          double dAdjRSq = 0;
          int iInterviewDuration = 0;
          double[] adMVariables = null, adUtils = null;

          if (!objUtility.ReadNextRespondent(ref iRespNum, ref bAutoApproximate, ref dAdjRSq,
            ref iInterviewDuration, ref adMVariables, ref adUtils))
            break;

          // ArrayList.Add returns the new element's index, which becomes the lookup value for this
          // respondent number.
          hashRespNumIndices[iRespNum] = listRespondents.Add(
            new RespondentCalibrationInfo(iRespNum, adUtils));
        }
      }
      catch
      {
        objUtility.Close();
        throw;
      }
      objUtility.Close();
    }

    /// <summary>
    /// Reads the calibration trade off concepts and respondent demographics from the .acd file.
    /// </summary>
    private void ReadDataFile(String strDataFile)
    {
      IAcdFile objFileAcd = new CoAcdFileClass();
      objFileAcd.OpenRead(strDataFile);
      try
      {
        // The data file is read once per utility-file respondent; a shorter data file throws,
        // while extra trailing data-file respondents are never read.
        for (int i = 0; i < listRespondents.Count; ++i)
        {
          int iRespNum = 0, iNumAutoHolds = 0, iNumCalibs = 0;
          int iNumAutoHoldsAtts = 0;
          double dAllocatedPoints = 0, dUnallocatedPoints = 0;
          double dAdjRSq = 0, dAttDav7 = 0;
          if (!objFileAcd.ReadNextRespondent(ref iRespNum, ref iNumAutoHolds, ref iNumAutoHoldsAtts, ref iNumCalibs,
              ref dAllocatedPoints, ref dUnallocatedPoints, ref dAdjRSq, ref dAttDav7))
            throw new Exception("The utility file contains a respondent not present in the data file.");

          // Respondents may appear in a different order than in the utility file; matching is by
          // respondent number only.
          RespondentCalibrationInfo objResp = GetRespondent(iRespNum);
          if (objResp == null)
            throw new Exception("The data file contains a respondent not present in the utility file.");

          if (iNumCalibs > 0)
          {
            objResp.CalibrationInfo = new CalibrationConceptInfo[iNumCalibs];
            for (int j = 0; j < iNumCalibs; j++)
            {
              double dPartialUtility = 0;
              int[] aiAttLevels = null;
              double dLevelScore = 0, dUtil = 0, dHolisticRank = 0;

              // aiAttLevels holds attribute/level pairs, so its length is expected to be even.
              objFileAcd.GetCalibration(j, ref aiAttLevels, ref dLevelScore, ref dUtil, ref dHolisticRank);
              for (int k = 0; k < aiAttLevels.Length; k += 2)
                dPartialUtility += objResp.Utilities[EncodeIndex(aiAttLevels[k], aiAttLevels[k + 1])];

              // The holistic rank is divided by 100, so a rank of 75 becomes a response of 0.75.
              objResp.CalibrationInfo[j] = new CalibrationConceptInfo(dPartialUtility, dHolisticRank / 100);
            }
            bAnyCalibrationData = true;
          }
        }
      }
      catch
      {
        objFileAcd.Close();
        throw;
      }
      objFileAcd.Close();
    }

    private RespondentCalibrationInfo GetRespondent(int iRespNum)
    {
      if (hashRespNumIndices[iRespNum] == null)
        return (null);
      return (RespondentCalibrationInfo)
        (listRespondents[(int)hashRespNumIndices[iRespNum]]);
    }

    /// <summary>
    /// Turns an attribute and level into a flat utility index by skipping all levels of earlier
    /// attributes; with level counts {3,4,2}, attribute 2 level 1 gives 3+4+1 = 8.
    /// </summary>
    private int EncodeIndex(int iAtt, int iLev)
    {
      if (iAtt < 0 || iAtt >= aiNumLevels.Length ||
        iLev < 0 || iLev >= aiNumLevels[iAtt])
        throw new Exception("There is an invalid level specified in the calibration data.");

      int iRetVal = 0;
      for (int i = 0; i < iAtt; i++)
        iRetVal += aiNumLevels[i];
      return (iRetVal + iLev);
    }

    /// <summary>
    /// Builds two synthetic concepts: one from each attribute's lowest part worth, paired with a
    /// response of 0.05, and one from each attribute's highest, paired with 0.95.
    /// </summary>
    private void CreateDefaultConcepts(double[] adUtilities, out double[] adUtilitySums, out double[] adResponses)
    {
      adUtilitySums = new double[2] { 0, 0 };
      adResponses = new double[2] { 0.05, 0.95 };

      // Construct a summary utility from highest and lowest part worths.
      int iIndex = 0;
      for (int iAtt = 0; iAtt < iNumAttributes; ++iAtt)
      {
        double dMin = adUtilities[iIndex], dMax = adUtilities[iIndex];
        for (int iLev = 0; iLev < aiNumLevels[iAtt]; ++iLev)
        {
          dMin = Math.Min(dMin, adUtilities[iIndex + iLev]);
          dMax = Math.Max(dMax, adUtilities[iIndex + iLev]);
        }
        adUtilitySums[0] += dMin;
        adUtilitySums[1] += dMax;
        // Moves to the first level of the next attribute, matching the layout used by EncodeIndex.
        iIndex += aiNumLevels[iAtt];
      }
    }
    #endregion
  }
}
