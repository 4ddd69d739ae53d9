using System;
using System.Linq;

namespace AlreRa.SOLLAZAProject
{
	/// <summary>
	/// The small matrix helpers and random draws of hierarchical Bayes estimation. Matrices are
	/// square double[n, n]; symmetric ones must be positive definite.
	/// </summary>
	internal static class HBMath
	{
		/// <summary>The lower triangle L of a = L L'.</summary>
		public static double[,] Cholesky(double[,] adA)
		{
			int n = adA.GetLength(0);
			double[,] adL = new double[n, n];
			for (int i = 0; i < n; i++)
			{
				for (int j = 0; j <= i; j++)
				{
					double dSum = adA[i, j];
					for (int k = 0; k < j; k++)
						dSum -= adL[i, k] * adL[j, k];
					if (i == j)
					{
						if (!(dSum > 0))
							throw new Exception("A covariance matrix is not positive definite.");
						adL[i, i] = Math.Sqrt(dSum);
					}
					else
						adL[i, j] = dSum / adL[j, j];
				}
			}
			return adL;
		}

		/// <summary>Solves L L' x = b for the Cholesky factor L.</summary>
		public static double[] Solve(double[,] adL, double[] adB)
		{
			return SolveUpper(adL, SolveLower(adL, adB));
		}

		/// <summary>Solves L x = b.</summary>
		public static double[] SolveLower(double[,] adL, double[] adB)
		{
			int n = adB.Length;
			double[] adX = new double[n];
			for (int i = 0; i < n; i++)
			{
				double dSum = adB[i];
				for (int k = 0; k < i; k++)
					dSum -= adL[i, k] * adX[k];
				adX[i] = dSum / adL[i, i];
			}
			return adX;
		}

		/// <summary>Solves L' x = b.</summary>
		public static double[] SolveUpper(double[,] adL, double[] adB)
		{
			int n = adB.Length;
			double[] adX = new double[n];
			for (int i = n - 1; i >= 0; i--)
			{
				double dSum = adB[i];
				for (int k = i + 1; k < n; k++)
					dSum -= adL[k, i] * adX[k];
				adX[i] = dSum / adL[i, i];
			}
			return adX;
		}

		/// <summary>The inverse of a symmetric positive definite matrix, through its Cholesky factor.</summary>
		public static double[,] Inverse(double[,] adA)
		{
			int n = adA.GetLength(0);
			double[,] adL = Cholesky(adA);
			double[,] adInv = new double[n, n];
			for (int j = 0; j < n; j++)
			{
				double[] adE = new double[n];
				adE[j] = 1;
				double[] adCol = Solve(adL, adE);
				for (int i = 0; i < n; i++)
					adInv[i, j] = adCol[i];
			}
			return adInv;
		}

		/// <summary>L times a vector of standard normal draws: a draw of N(0, L L').</summary>
		public static double[] NormalVector(Random rnd, double[,] adL)
		{
			int n = adL.GetLength(0);
			double[] adZ = new double[n], adX = new double[n];
			for (int i = 0; i < n; i++)
				adZ[i] = Normal(rnd);
			for (int i = 0; i < n; i++)
				for (int k = 0; k <= i; k++)
					adX[i] += adL[i, k] * adZ[k];
			return adX;
		}

		/// <summary>A standard normal draw (Box-Muller).</summary>
		public static double Normal(Random rnd)
		{
			return Math.Sqrt(-2 * Math.Log(1 - rnd.NextDouble())) * Math.Cos(2 * Math.PI * rnd.NextDouble());
		}

		/// <summary>A gamma draw of the shape with scale 1 (Marsaglia and Tsang).</summary>
		public static double Gamma(Random rnd, double dShape)
		{
			if (dShape < 1)
				return Gamma(rnd, dShape + 1) * Math.Pow(1 - rnd.NextDouble(), 1 / dShape);
			double d = dShape - 1.0 / 3, c = 1 / Math.Sqrt(9 * d);
			while (true)
			{
				double x = Normal(rnd), v = Math.Pow(1 + c * x, 3);
				if (v <= 0)
					continue;
				double u = 1 - rnd.NextDouble();
				if (Math.Log(u) < 0.5 * x * x + d - d * v + d * Math.Log(v))
					return d * v;
			}
		}

		public static double ChiSquare(Random rnd, double dDf)
		{
			return 2 * Gamma(rnd, dDf / 2);
		}

		/// <summary>
		/// A draw of the inverse Wishart with the degrees of freedom and scale matrix: the inverse of
		/// a Wishart(df, scale⁻¹) draw built by Bartlett's decomposition.
		/// </summary>
		public static double[,] InverseWishart(Random rnd, int iDf, double[,] adScale)
		{
			int n = adScale.GetLength(0);
			double[,] adL = Cholesky(Inverse(adScale));
			double[,] adA = new double[n, n];
			for (int i = 0; i < n; i++)
			{
				adA[i, i] = Math.Sqrt(ChiSquare(rnd, iDf - i));
				for (int j = 0; j < i; j++)
					adA[i, j] = Normal(rnd);
			}
			double[,] adLA = new double[n, n], adW = new double[n, n];
			for (int i = 0; i < n; i++)
				for (int j = 0; j <= i; j++)
					for (int k = j; k <= i; k++)
						adLA[i, j] += adL[i, k] * adA[k, j];
			for (int i = 0; i < n; i++)
				for (int j = 0; j < n; j++)
					for (int k = 0; k <= Math.Min(i, j); k++)
						adW[i, j] += adLA[i, k] * adLA[j, k];
			return Inverse(adW);
		}

		/// <summary>
		/// Ties the values into the order of the keys (pool-adjacent-violators): afterwards a value
		/// with a higher key is never below one with a lower key; equal keys set no order.
		/// </summary>
		public static void TieIntoOrder(double[] adValues, double[] adKeys)
		{
			int[] aiOrder = Enumerable.Range(0, adValues.Length).OrderBy(i => adKeys[i]).ThenBy(i => adValues[i]).ToArray();
			double[] adSum = new double[aiOrder.Length];
			int[] aiCount = new int[aiOrder.Length];
			int iBlocks = 0;
			foreach (int i in aiOrder)
			{
				adSum[iBlocks] = adValues[i];
				aiCount[iBlocks++] = 1;
				while (iBlocks > 1 && adSum[iBlocks - 2] / aiCount[iBlocks - 2] > adSum[iBlocks - 1] / aiCount[iBlocks - 1])
				{
					adSum[iBlocks - 2] += adSum[iBlocks - 1];
					aiCount[iBlocks - 2] += aiCount[iBlocks - 1];
					iBlocks--;
				}
			}
			for (int b = 0, iPos = 0; b < iBlocks; b++)
				for (int k = 0; k < aiCount[b]; k++)
					adValues[aiOrder[iPos++]] = adSum[b] / aiCount[b];
		}
	}
}
