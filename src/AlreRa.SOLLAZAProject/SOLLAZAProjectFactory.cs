using System;
using SSI.Application;

namespace AlreRa.SOLLAZAProject
{
  public sealed class SOLLAZAProjectFactory
  { 
    #region Constructors
    /// <summary>
    /// Empty constructor to prevent instantiation.
    /// </summary>
    private SOLLAZAProjectFactory() { }
    #endregion

    #region Methods
    public static IACAHBProject CreateProject(string[] astrFiles,
      bool bAddBakExtensions, ZallaDex.IProgressMeter IProgress)
    {
      // Thin pass-through so callers outside this namespace can create or open projects without
      // reaching SOLLAZAProject directly.
      return SOLLAZAProject.Create(astrFiles, bAddBakExtensions, IProgress);
    }
    public static IACAHBProject OpenProject(string strSOLLAZAFile)
    {
      return SOLLAZAProject.Open(strSOLLAZAFile);
    }
    #endregion
  }

  public sealed class SOLLAZAProjectInfo
  {
    #region Constructors
    /// <summary>
    /// Empty constructor to prevent instantiation.
    /// </summary>
    private SOLLAZAProjectInfo() { }
    #endregion

    #region Properties
    /// <summary>
    /// Static view of project file naming and dialog filters, all delegated to SOLLAZAProject.
    /// </summary>
    public static string FileExtension { get { return SOLLAZAProject.FileExtension; } }
    public static string FileFilter { get { return SOLLAZAProject.FileFilter; } }
    public static string DataFileFilter { get { return SOLLAZAProject.DataFileFilter; } }
    public static string DemographicsFileFilter { get { return SOLLAZAProject.DemographicsFileFilter; } }
    #endregion

    #region Methods
    public static string CreateProjectFileName(string strDataFile)
    {
      return SOLLAZAProject.CreateProjectFileName(strDataFile);
    }
    #endregion
  }
}
