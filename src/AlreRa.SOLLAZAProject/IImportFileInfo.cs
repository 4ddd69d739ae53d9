namespace AlreRa.SOLLAZAProject
{
	/// <summary>
	/// The extensions of the files that a project imports beside its data file.
	/// </summary>
	public interface IImportFileInfo
	{
		string[] GetOptionalExtensions();
		string[] GetRequiredExtensions();
	}
}
