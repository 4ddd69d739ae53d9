// Stand-in for the framework's SSI.Analysis, which can't be had.
using System;

namespace SSI.Analysis
{
	public static class UtilityCalibrate
	{
		/// <summary>
		/// Regresses the logits of the responses (likelihoods between 0 and 1, kept within 0.05 and
		/// 0.95) on the utility sums by least squares: logit = intercept + slope * sum. Fit is the
		/// correlation of the two, which callers square. Sums that are all equal give slope 0, the
		/// mean logit as intercept and fit 0.
		/// </summary>
		public static void Calibrate(double[] adUtilitySums, double[] adResponses, ref double dIntercept,
			ref double dSlope, ref double dFit)
		{
			int iCount = adUtilitySums.Length;
			double[] adLogits = new double[iCount];
			double dMeanSum = 0, dMeanLogit = 0;
			for (int i = 0; i < iCount; i++)
			{
				double dResponse = Math.Min(Math.Max(adResponses[i], 0.05), 0.95);
				adLogits[i] = Math.Log(dResponse / (1 - dResponse));
				dMeanSum += adUtilitySums[i] / iCount;
				dMeanLogit += adLogits[i] / iCount;
			}
			if (Array.TrueForAll(adUtilitySums, d => d == adUtilitySums[0]))
			{
				dSlope = 0;
				dIntercept = dMeanLogit;
				dFit = 0;
				return;
			}

			double dSumSquares = 0, dLogitSquares = 0, dProducts = 0;
			for (int i = 0; i < iCount; i++)
			{
				dSumSquares += (adUtilitySums[i] - dMeanSum) * (adUtilitySums[i] - dMeanSum);
				dLogitSquares += (adLogits[i] - dMeanLogit) * (adLogits[i] - dMeanLogit);
				dProducts += (adUtilitySums[i] - dMeanSum) * (adLogits[i] - dMeanLogit);
			}
			dSlope = dProducts / dSumSquares;
			dIntercept = dMeanLogit - dSlope * dMeanSum;
			// Logits that are all equal have no correlation with anything.
			dFit = Array.TrueForAll(adLogits, d => d == adLogits[0]) ? 0 : dProducts / Math.Sqrt(dSumSquares * dLogitSquares);
		}
	}
}
