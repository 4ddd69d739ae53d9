// Stand-in for the framework's SSI.Analysis, which can't be had.
using System;

namespace SSI.Analysis
{
	public static class UtilityCalibrate
	{
		/// <summary>
		/// Regresses the logits of the responses (likelihoods between 0 and 1) on the utility sums:
		/// logit = intercept + slope * sum. Fit is the correlation of the two, which callers square.
		/// </summary>
		public static void Calibrate(double[] adUtilitySums, double[] adResponses, ref double dIntercept,
			ref double dSlope, ref double dFit)
		{
			throw new NotImplementedException();
		}
	}
}
