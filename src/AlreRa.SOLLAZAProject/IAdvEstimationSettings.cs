namespace AlreRa.SOLLAZAProject
{
	/// <summary>
	/// What estimation fits: the pairs only, or the pairs and the priors.
	/// </summary>
	public enum FittingScheme
	{
		FitPairs = 0,
		FitPairsPriors = 1,
	}

	/// <summary>
	/// The advanced estimation settings of a project. Each Set... returns whether it changed the
	/// project.
	/// </summary>
	public interface IAdvEstimationSettings
	{
		void GetFittingScheme(ref FittingScheme enumScheme, ref FittingScheme enumDefault);
		bool SetFittingScheme(FittingScheme enumScheme);
		void GetSetImportancesEqual(ref bool bValue, ref bool bDefault);
		bool SetSetImportancesEqual(bool bValue);
		/// <summary>A fraction: 0.2 places unacceptable levels 20% below the lowest level.</summary>
		void GetUnacceptableExtrapolation(ref double dCurrent, ref double dDefault, ref double dMin, ref double dMax);
		bool SetUnacceptableExtrapolation(double dValue);
		void GetRandomSeed(ref int iCurrent, ref int iDefault, ref int iMin, ref int iMax);
		bool SetRandomSeed(int iValue);
	}
}
