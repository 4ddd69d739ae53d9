using AlreRa.ZallaDex;

namespace AlreRa.SOLLAZAProject
{
	/// <summary>
	/// Calibrates a part-worths file with the calibration concepts of the project's data file.
	/// </summary>
	public interface ICalibrateUtilities
	{
		bool Calibrate(string strHbu, string strOutput, bool bGenerateDefaultConcepts, IProgressMeter IProgress,
			ref string strResults);
	}
}
