/*
 * Supplies a static, non-instantiable factory that hands out the default import-file description.
 */
namespace AlreRa.SOLLAZAProject
{
  public sealed class ImportFileInfoFactory
  {
    #region Constructors
    /// <summary>
    /// Empty constructor to prevent instantiation.
    /// </summary>
    private ImportFileInfoFactory() { }
    #endregion

    #region Methods
    public static IImportFileInfo CreateImportFileInfo()
    {
      // The parameterless ACAFile reads no file, so Attributes returns null; callers mainly get
      // the shared extension lists.
      return new ACAFile();
    }
    #endregion
  }
}
