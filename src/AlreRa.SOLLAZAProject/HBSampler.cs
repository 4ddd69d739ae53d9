using System;
using System.Collections.Generic;

namespace AlreRa.SOLLAZAProject
{
	/// <summary>
	/// A respondent of estimation: the observations (pairs first, then priors) with their design
	/// rows, what the part-worths are tied to, the current betas and the sums of the used draws.
	/// </summary>
	internal class HBRespondent
	{
		public int Number;
		/// <summary>The pairs as level counts, right minus left, over every level of every attribute.</summary>
		public List<double[]> Pairs = new List<double[]>();
		public List<double[]> Rows = new List<double[]>();
		public List<double> Observations = new List<double>();
		/// <summary>Per attribute: the prior ratings or rank order of its levels; null where there is none.</summary>
		public double[][] LevelOrders;
		/// <summary>Per attribute: the stated importance; 0 where not asked.</summary>
		public double[] Importances;
		/// <summary>The unacceptable levels as indices over every level of every attribute.</summary>
		public List<int> Unacceptable = new List<int>();
		public double[,] XtX;
		public double[] Xty;
		public double[] Beta;
		public double[] Sum, SumSquares;
		public double Fit;

		/// <summary>R-squared of the pairs at the level part-worths (1 - SSE / sum of squares, not below 0).</summary>
		public double PairFit(double[] adPartWorths)
		{
			double dSse = 0, dSst = 0;
			for (int i = 0; i < Pairs.Count; i++)
			{
				double dPredicted = 0;
				for (int k = 0; k < adPartWorths.Length; k++)
					dPredicted += Pairs[i][k] * adPartWorths[k];
				dSse += (Observations[i] - dPredicted) * (Observations[i] - dPredicted);
				dSst += Observations[i] * Observations[i];
			}
			return dSst > 0 ? Math.Max(0, 1 - dSse / dSst) : 0;
		}
	}

	/// <summary>
	/// Gibbs sampler of the hierarchical model: each respondent's betas are normal about the
	/// population mean with the population covariance, and the observations are normal about the
	/// design rows times the betas with one common error variance. Every draw is conjugate.
	/// </summary>
	internal class HBSampler
	{
		/// <summary>The prior variance of the population covariance, and of the error variance.</summary>
		const double dPriorVariance = 1;
		/// <summary>The prior degrees of freedom of the error variance.</summary>
		const int iErrorPriorDf = 2;

		private Random rnd;
		private List<HBRespondent> listResp;
		private int iParams;
		public double[] Alpha;
		public double[,] Covariance;
		public double ErrorVariance = 1;

		public HBSampler(List<HBRespondent> listResp, int iParams, int iSeed)
		{
			this.listResp = listResp;
			this.iParams = iParams;
			rnd = new Random(iSeed);
			Alpha = new double[iParams];
			Covariance = new double[iParams, iParams];
			for (int i = 0; i < iParams; i++)
				Covariance[i, i] = 1;
			foreach (HBRespondent resp in listResp)
			{
				resp.Beta = new double[iParams];
				resp.XtX = new double[iParams, iParams];
				resp.Xty = new double[iParams];
				for (int r = 0; r < resp.Rows.Count; r++)
				{
					for (int i = 0; i < iParams; i++)
					{
						resp.Xty[i] += resp.Rows[r][i] * resp.Observations[r];
						for (int j = 0; j < iParams; j++)
							resp.XtX[i, j] += resp.Rows[r][i] * resp.Rows[r][j];
					}
				}
			}
		}

		/// <summary>One iteration: the betas, the population mean, the population covariance, the error variance.</summary>
		public void Iterate()
		{
			double[,] adCovInv = HBMath.Inverse(Covariance);
			double[] adPriorTerm = new double[iParams];
			for (int i = 0; i < iParams; i++)
				for (int j = 0; j < iParams; j++)
					adPriorTerm[i] += adCovInv[i, j] * Alpha[j];

			double dSse = 0;
			int iObs = 0;
			double[] adMean = new double[iParams];
			foreach (HBRespondent resp in listResp)
			{
				double[,] adPrecision = new double[iParams, iParams];
				double[] adB = new double[iParams];
				for (int i = 0; i < iParams; i++)
				{
					adB[i] = resp.Xty[i] / ErrorVariance + adPriorTerm[i];
					for (int j = 0; j < iParams; j++)
						adPrecision[i, j] = resp.XtX[i, j] / ErrorVariance + adCovInv[i, j];
				}
				double[,] adL = HBMath.Cholesky(adPrecision);
				double[] adZ = new double[iParams];
				for (int i = 0; i < iParams; i++)
					adZ[i] = HBMath.Normal(rnd);
				double[] adCentre = HBMath.Solve(adL, adB), adNoise = HBMath.SolveUpper(adL, adZ);
				for (int i = 0; i < iParams; i++)
				{
					resp.Beta[i] = adCentre[i] + adNoise[i];
					adMean[i] += resp.Beta[i] / listResp.Count;
				}

				for (int r = 0; r < resp.Rows.Count; r++, iObs++)
				{
					double dResidual = resp.Observations[r];
					for (int i = 0; i < iParams; i++)
						dResidual -= resp.Rows[r][i] * resp.Beta[i];
					dSse += dResidual * dResidual;
				}
			}

			double[,] adMeanCov = new double[iParams, iParams];
			for (int i = 0; i < iParams; i++)
				for (int j = 0; j < iParams; j++)
					adMeanCov[i, j] = Covariance[i, j] / listResp.Count;
			double[] adShift = HBMath.NormalVector(rnd, HBMath.Cholesky(adMeanCov));
			for (int i = 0; i < iParams; i++)
				Alpha[i] = adMean[i] + adShift[i];

			int iDf = iParams + 5;
			double[,] adScale = new double[iParams, iParams];
			for (int i = 0; i < iParams; i++)
				adScale[i, i] = iDf * dPriorVariance;
			foreach (HBRespondent resp in listResp)
				for (int i = 0; i < iParams; i++)
					for (int j = 0; j < iParams; j++)
						adScale[i, j] += (resp.Beta[i] - Alpha[i]) * (resp.Beta[j] - Alpha[j]);
			Covariance = HBMath.InverseWishart(rnd, iDf + listResp.Count, adScale);

			ErrorVariance = (iErrorPriorDf * dPriorVariance + dSse) / HBMath.ChiSquare(rnd, iErrorPriorDf + iObs);
		}
	}
}
