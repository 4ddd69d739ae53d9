/*
 * Runs one hierarchical Bayes estimation of a project's paired comparisons and writes its results
 * beside the project file. The constructor reads the settings and the attribute layout from the
 * project, ReadData then builds each level's design code and the respondents' rows, and Run needs
 * both before it drives HBSampler. Levels of every attribute sit end to end in flat arrays, and
 * aiOffsets maps an attribute's level to its index there. Run turns each used draw of betas into
 * level part-worths through PartWorths, sums them per respondent, and averages these sums into the
 * output files.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using AlreRa.ZallaDex;
using CoLegacyFileLib;
using SSI.Data.Conjoint;

namespace AlreRa.SOLLAZAProject
{
	/// <summary>
	/// One estimation run: reads the project and its data file, samples, and writes the output
	/// files beside the project file.
	/// </summary>
	internal class HBEstimation
	{
		/// <summary>The weight of the newest population means in the graph's exponential moving averages.</summary>
		const double dAverageWeight = 0.05;

		#region Member Variables
		private string strProjectFile, strDataFile;
		/// <summary>
		/// iSkipDraws is the spacing between used draws, but only when draws are saved; iSkipLog is
		/// the spacing between log lines and graph points.
		/// </summary>
		private int iBurnIn = 0, iSavedDraws = 0, iSkipDraws = 0, iSkipLog = 0, iSeed = 0;
		private bool bSaveDraws = false, bUseConstraints = false, bUseFilter = false, bImportancesEqual = false;
		private FittingScheme enumScheme = FittingScheme.FitPairs;
		private double dExtrapolation = 0;

		/// <summary>
		/// iLevels counts the levels of all attributes; iParams counts the design columns, which is
		/// fewer when part-worth attributes drop a level.
		/// </summary>
		private int iAtts, iLevels, iParams;
		private string[] astrAtts;
		/// <summary>
		/// aiOffsets holds the flat index of each attribute's first level; aiAttOfLevel maps a flat
		/// level index back to its attribute.
		/// </summary>
		private int[] aiLevels, aiOffsets, aiAttOfLevel;
		private AttributeCodingMethod[] aenumCodings;
		private AttributeRankOrder[] aenumRanks;
		private bool[] abConstrained;
		private string[] astrLevelLabels;
		private List<string> listParamLabels = new List<string>();
		/// <summary>Each level's design code: its row in the design when it appears alone.</summary>
		private double[][] adCodes;
		private IACAHBProject IProject;
		private RespondentFilterList listFilters = new RespondentFilterList();
		private DemographicsFile demographics;

		private List<HBRespondent> listResp = new List<HBRespondent>();
		/// <summary>
		/// Respondents the filters reject are counted here so the log and the report can show them.
		/// </summary>
		private int iDropped = 0;
		/// <summary>
		/// Every output file is added here when it is created, and the report lists them in that
		/// order.
		/// </summary>
		private List<string> listFiles = new List<string>();
		private IStatus IStatus;
		/// <summary>
		/// True once this object has pushed a status message, so the next message replaces it
		/// rather than stacking on it.
		/// </summary>
		private bool bStatusShown = false;
		#endregion

		#region Reading
		public HBEstimation(string strProjectFile, IStatus IStatus)
		{
			this.strProjectFile = Path.GetFullPath(strProjectFile);
			this.IStatus = IStatus;
			ShowStatus("Reading the project...");
			IProject = SOLLAZAProject.Open(this.strProjectFile);
			// The first error-type entry stops construction; entries of other types are ignored.
			foreach (QueryErrorInfo info in IProject.QueryErrors(null))
				if (info.Type == QueryErrorInfo.ErrorType.Error)
					throw new Exception(info.Text);

			// These receive the defaults and limits the project getters return, and the shared
			// variables are only scratch; just the current values are kept.
			int iDefault = 0, iMin = 0, iMax = 0;
			bool bDefault = false;
			IProject.GetBurnInIterations(ref iBurnIn, ref iDefault, ref iMin, ref iMax);
			IProject.GetSavedDraws(ref iSavedDraws, ref iDefault, ref iMin, ref iMax);
			IProject.GetSkipDraws(ref iSkipDraws, ref iDefault, ref iMin, ref iMax);
			IProject.GetSkipLog(ref iSkipLog, ref iDefault, ref iMin, ref iMax);
			IProject.GetSaveRandomDraws(ref bSaveDraws, ref bDefault);
			IProject.GetUseConstraints(ref bUseConstraints, ref bDefault);
			IProject.GetUseRespondentFilter(ref bUseFilter, ref bDefault);
			IAdvEstimationSettings IAdv = (IAdvEstimationSettings)IProject;
			FittingScheme enumDefault = FittingScheme.FitPairs;
			IAdv.GetFittingScheme(ref enumScheme, ref enumDefault);
			IAdv.GetSetImportancesEqual(ref bImportancesEqual, ref bDefault);
			double dDefault = 0, dMin = 0, dMax = 0;
			IAdv.GetUnacceptableExtrapolation(ref dExtrapolation, ref dDefault, ref dMin, ref dMax);
			IAdv.GetRandomSeed(ref iSeed, ref iDefault, ref iMin, ref iMax);

			iAtts = IProject.GetAttributeCount();
			astrAtts = new string[iAtts];
			aiLevels = new int[iAtts];
			aiOffsets = new int[iAtts];
			aenumCodings = new AttributeCodingMethod[iAtts];
			aenumRanks = new AttributeRankOrder[iAtts];
			abConstrained = new bool[iAtts];
			List<string> listLabels = new List<string>();
			List<int> listAttOfLevel = new List<int>();
			for (int a = 0; a < iAtts; a++)
			{
				astrAtts[a] = IProject.GetAttributeLabel(a);
				aiLevels[a] = IProject.GetAttributeLevelCount(a);
				// The offset is the count of level labels so far: with attributes of 3 and 2
				// levels, the offsets are 0 and 3.
				aiOffsets[a] = listLabels.Count;
				aenumCodings[a] = IProject.GetAttributeCodingMethod(a);
				aenumRanks[a] = IProject.GetAttributeRankOrder(a);
				abConstrained[a] = IProject.GetAttributeConstrained(a);
				for (int l = 0; l < aiLevels[a]; l++)
				{
					listLabels.Add(astrAtts[a] + ": " + IProject.GetAttributeLevelLabel(a, l));
					listAttOfLevel.Add(a);
				}
				// A part-worth attribute gets one parameter label for each level but its last,
				// matching the effects coding in ReadData; a linear or user-specified attribute
				// gets a single label; an excluded attribute gets none.
				if (aenumCodings[a] == AttributeCodingMethod.PartWorth)
					listParamLabels.AddRange(listLabels.Skip(aiOffsets[a]).Take(aiLevels[a] - 1));
				else if (aenumCodings[a] != AttributeCodingMethod.Excluded)
					listParamLabels.Add(astrAtts[a]);
			}
			astrLevelLabels = listLabels.ToArray();
			aiAttOfLevel = listAttOfLevel.ToArray();
			iLevels = astrLevelLabels.Length;
			iParams = listParamLabels.Count;

			strDataFile = IProject.GetDataFile();
			// The demographics file is opened only when filtering is on, as the filters need its
			// records.
			if (bUseFilter)
			{
				for (int i = 0; i < IProject.GetRespondentFilterCount(); i++)
					listFilters.Add(IProject.GetRespondentFilter(i));
				demographics = new DemographicsFile(IProject.GetDemographicsFile());
			}
		}

		/// <summary>Reads the data file's level values and respondents, building the design.</summary>
		public void ReadData()
		{
			ShowStatus("Reading the data file...");
			IAcdFile acd = new CoAcdFileClass();
			acd.OpenRead(strDataFile);
			try
			{
				if (acd.GetNumAttributes() != iAtts)
					throw new Exception(string.Format("The data file has {0} attributes; the project has {1}.", acd.GetNumAttributes(), iAtts));
				adCodes = new double[iLevels][];
				int iColumn = 0;
				for (int a = 0; a < iAtts; a++)
				{
					double[] adValues = new double[aiLevels[a]];
					// User-specified values come from the data file; the first aiLevels[a] of them
					// are copied, so the file must hold at least that many.
					if (aenumCodings[a] == AttributeCodingMethod.UserSpecified)
					{
						double[] adDataValues = null;
						acd.GetAttribute(a, ref adDataValues);
						Array.Copy(adDataValues, adValues, aiLevels[a]);
					}
					else
						for (int l = 0; l < aiLevels[a]; l++)
							adValues[l] = IProject.GetAttributeLevelValue(a, l);
					// Average throws on an empty sequence, so an attribute without levels gets a
					// mean of 0.
					double dMean = aiLevels[a] > 0 ? adValues.Average() : 0;
					for (int l = 0; l < aiLevels[a]; l++)
					{
						// Each code has one entry per parameter; the columns that belong to other
						// attributes stay 0.
						double[] adCode = adCodes[aiOffsets[a] + l] = new double[iParams];
						if (aenumCodings[a] == AttributeCodingMethod.PartWorth)
						{
							// Effects coding: the last level is minus the sum of the others.
							for (int c = 0; c < aiLevels[a] - 1; c++)
								adCode[iColumn + c] = l == aiLevels[a] - 1 ? -1 : (c == l ? 1 : 0);
						}
						else if (aenumCodings[a] != AttributeCodingMethod.Excluded)
							adCode[iColumn] = adValues[l] - dMean;
					}
					// Advances by the same count of columns the constructor gave this attribute
					// labels for; Math.Max keeps an attribute without levels from moving the
					// column back.
					if (aenumCodings[a] == AttributeCodingMethod.PartWorth)
						iColumn += Math.Max(0, aiLevels[a] - 1);
					else if (aenumCodings[a] != AttributeCodingMethod.Excluded)
						iColumn++;
				}

				int iRespNum = 0, iAutoHolds = 0, iAutoHoldsAtts = 0, iCalibs = 0;
				double dAllocated = 0, dUnallocated = 0, dAdjRSq = 0, dDav7 = 0;
				while (acd.ReadNextRespondent(ref iRespNum, ref iAutoHolds, ref iAutoHoldsAtts, ref iCalibs,
					ref dAllocated, ref dUnallocated, ref dAdjRSq, ref dDav7))
				{
					// A respondent with no demographics record is dropped as well as one the
					// filters reject.
					if (bUseFilter && !(demographics[iRespNum] != null && listFilters.Test(demographics[iRespNum])))
					{
						iDropped++;
						continue;
					}
					listResp.Add(ReadRespondent(acd, iRespNum));
				}
			}
			finally
			{
				acd.Close();
			}
			// Run divides by the respondent count and needs at least one, so an empty result stops
			// here.
			if (listResp.Count == 0)
				throw new Exception("No respondent is left to estimate.");
		}

		private HBRespondent ReadRespondent(IAcdFile acd, int iRespNum)
		{
			HBRespondent resp = new HBRespondent();
			resp.Number = iRespNum;
			for (int p = 0; p < acd.GetNumPairs(); p++)
			{
				int[] aiLeft = null, aiRight = null;
				double dResponse = 0;
				acd.GetPair(p, ref aiLeft, ref aiRight, ref dResponse);
				double[] adPair = new double[iLevels];
				// Each pair lists (attribute, level) couples; the left concept's levels count -1
				// and the right's +1. With offsets 0 and 3, a left (1, 0) and a right (1, 1) give
				// -1 at index 3 and +1 at index 4.
				for (int i = 0; i < aiLeft.Length; i += 2)
					adPair[aiOffsets[aiLeft[i]] + aiLeft[i + 1]] -= 1;
				for (int i = 0; i < aiRight.Length; i += 2)
					adPair[aiOffsets[aiRight[i]] + aiRight[i + 1]] += 1;
				resp.Pairs.Add(adPair);
				resp.Rows.Add(CodeRow(adPair));
				// The observation is the response less 5: a response of 5 gives 0, and 8 gives 3.
				resp.Observations.Add(dResponse - 5);
			}

			double[] adRatings = null, adImportances = null;
			int[] aiUnacceptable = null;
			acd.GetPriors(ref adRatings, ref adImportances, ref aiUnacceptable);
			resp.Importances = new double[iAtts];
			// Only as many importances as there are attributes are copied; attributes beyond the
			// prior list keep 0.
			Array.Copy(adImportances, resp.Importances, Math.Min(iAtts, adImportances.Length));
			// Unacceptable levels come as (attribute, level) couples; the bound on i + 1 skips a
			// lone trailing value.
			for (int i = 0; i + 1 < aiUnacceptable.Length; i += 2)
				resp.Unacceptable.Add(aiOffsets[aiUnacceptable[i]] + aiUnacceptable[i + 1]);
			resp.LevelOrders = new double[iAtts][];
			for (int a = 0; a < iAtts; a++)
			{
				int iEnd = aiOffsets[a] + aiLevels[a];
				// The prior ratings are used only when this attribute's whole slice is there and
				// every rating is positive; otherwise a set rank order gives a default: for 3
				// levels BestToWorst gives 3, 2, 1 and any other order gives 1, 2, 3.
				if (adRatings.Length >= iEnd && adRatings.Skip(aiOffsets[a]).Take(aiLevels[a]).All(d => d > 0))
					resp.LevelOrders[a] = adRatings.Skip(aiOffsets[a]).Take(aiLevels[a]).ToArray();
				else if (aenumRanks[a] != AttributeRankOrder.None)
					resp.LevelOrders[a] = Enumerable.Range(0, aiLevels[a])
						.Select(l => (double)(aenumRanks[a] == AttributeRankOrder.BestToWorst ? aiLevels[a] - l : l + 1)).ToArray();
			}

			// This scheme adds one row per level, its own code, with its centred and range-scaled
			// order as the observation. Orders 1, 2, 3 with importance 1 give -0.5, 0, 0.5; with
			// importance 4 they give -2, 0, 2.
			if (enumScheme == FittingScheme.FitPairsPriors)
			{
				for (int a = 0; a < iAtts; a++)
				{
					double[] adOrder = resp.LevelOrders[a];
					// An attribute with equal orders is skipped, as its range, the divisor below,
					// would be 0.
					if (aenumCodings[a] == AttributeCodingMethod.Excluded || adOrder == null || adOrder.Max() == adOrder.Min())
						continue;
					double dImportance = bImportancesEqual || resp.Importances[a] <= 0 ? 1 : resp.Importances[a];
					for (int l = 0; l < aiLevels[a]; l++)
					{
						resp.Rows.Add(adCodes[aiOffsets[a] + l]);
						resp.Observations.Add(dImportance * (adOrder[l] - adOrder.Average()) / (adOrder.Max() - adOrder.Min()));
					}
				}
			}
			// These accumulate part-worths over the used draws in Run; the results divide them by
			// the number of used draws.
			resp.Sum = new double[iLevels];
			resp.SumSquares = new double[iLevels];
			return resp;
		}

		/// <summary>The design row of level counts: the sum of each level's code times its count.</summary>
		private double[] CodeRow(double[] adLevelCounts)
		{
			double[] adRow = new double[iParams];
			// The row is the sum over levels of count times code, so a pair row is the right
			// concept's codes less the left's.
			for (int k = 0; k < iLevels; k++)
				if (adLevelCounts[k] != 0)
					for (int i = 0; i < iParams; i++)
						adRow[i] += adLevelCounts[k] * adCodes[k][i];
			return adRow;
		}
		#endregion

		#region Part-worths
		/// <summary>
		/// Each level's part-worth is its code times the betas. For a 3-level part-worth attribute
		/// with betas b0, b1 this gives b0, b1 and -b0-b1, which sum to 0.
		/// </summary>
		private double[] RawPartWorths(double[] adBeta)
		{
			double[] adPw = new double[iLevels];
			for (int k = 0; k < iLevels; k++)
				for (int i = 0; i < iParams; i++)
					adPw[k] += adCodes[k][i] * adBeta[i];
			return adPw;
		}

		private double Range(double[] adPw, int a)
		{
			// Max and Min throw on an empty sequence, so an attribute without levels has a range
			// of 0.
			if (aiLevels[a] == 0)
				return 0;
			IEnumerable<double> levels = adPw.Skip(aiOffsets[a]).Take(aiLevels[a]);
			return levels.Max() - levels.Min();
		}

		/// <summary>
		/// The level part-worths of the respondent's current betas, tied to the orders of its priors
		/// and importances where the settings say so, with its unacceptable levels placed below.
		/// </summary>
		private double[] PartWorths(HBRespondent resp)
		{
			double[] adPw = RawPartWorths(resp.Beta);
			if (bUseConstraints)
			{
				for (int a = 0; a < iAtts; a++)
				{
					// Only attributes marked constrained and with a level order are tied; the rest
					// keep their raw part-worths.
					if (!abConstrained[a] || resp.LevelOrders[a] == null)
						continue;
					double[] adAtt = adPw.Skip(aiOffsets[a]).Take(aiLevels[a]).ToArray();
					HBMath.TieIntoOrder(adAtt, resp.LevelOrders[a]);
					Array.Copy(adAtt, 0, adPw, aiOffsets[a], aiLevels[a]);
				}
			}
			// The ranges of attributes with a positive importance are tied into the order of the
			// importances, then each attribute's levels are scaled to the tied range. Ranges 2 and
			// 1 with importances 1 and 3 both become 1.5, so the first levels are scaled by 0.75
			// and the second by 1.5. An attribute with range 0 cannot be scaled and is left as it
			// is.
			if (enumScheme == FittingScheme.FitPairs && !bImportancesEqual)
			{
				int[] aiAtts = Enumerable.Range(0, iAtts)
					.Where(a => resp.Importances[a] > 0 && aenumCodings[a] != AttributeCodingMethod.Excluded).ToArray();
				double[] adRanges = aiAtts.Select(a => Range(adPw, a)).ToArray();
				double[] adTied = (double[])adRanges.Clone();
				HBMath.TieIntoOrder(adTied, aiAtts.Select(a => resp.Importances[a]).ToArray());
				for (int i = 0; i < aiAtts.Length; i++)
					if (adRanges[i] > 0)
						for (int l = 0; l < aiLevels[aiAtts[i]]; l++)
							adPw[aiOffsets[aiAtts[i]] + l] *= adTied[i] / adRanges[i];
			}
			// Each unacceptable level is set below the lowest acceptable level of its attribute by
			// dExtrapolation times the largest range of any attribute: lowest 0.2, extrapolation 2
			// and largest range 1.5 give -2.8. An attribute whose levels are all unacceptable uses
			// 0 as its lowest.
			if (resp.Unacceptable.Count > 0)
			{
				// The largest range is taken before any level is replaced, so the replacements do
				// not widen it.
				double dLargestRange = Enumerable.Range(0, iAtts).Max(a => Range(adPw, a));
				double[] adLowest = new double[iAtts];
				for (int a = 0; a < iAtts; a++)
				{
					IEnumerable<int> others = Enumerable.Range(aiOffsets[a], aiLevels[a]).Where(k => !resp.Unacceptable.Contains(k));
					adLowest[a] = others.Any() ? others.Min(k => adPw[k]) : 0;
				}
				foreach (int k in resp.Unacceptable)
					adPw[k] = adLowest[aiAttOfLevel[k]] - dExtrapolation * dLargestRange;
			}
			return adPw;
		}
		#endregion

		#region Estimation
		/// <summary>Samples and writes the output files; returns the report.</summary>
		public StringBuilder Run(bool bNoGraphics, CoUtilGraphLib.IUtilityGraph2 IUtilGraph, IntPtr ipParentWindowHandle,
			IApplicationSettings IAppSettings)
		{
			Stopwatch watch = Stopwatch.StartNew();
			// Numbers in the CSV-style files use this culture, falling back to the invariant
			// culture; the log and .res files always use the invariant culture.
			CultureInfo culture = (IAppSettings == null ? null : IAppSettings.CurrentCulture) ?? CultureInfo.InvariantCulture;
			IOptionalFiles IFiles = IAppSettings as IOptionalFiles;
			// Without optional-file settings only the .hbu file is written.
			Func<string, bool> ShouldWrite = strExt => IFiles == null ? strExt == "hbu" : IFiles.ShouldWriteExt(strExt);
			// Sizes are {data file, current betas, cumulative betas} in MB; the data file's is not
			// used, as the .acd stand-in reads the data file itself.
			int iResBuffer = 0, iDraBuffer = 0;
			IMemoryManagement IMemory = IAppSettings as IMemoryManagement;
			if (IMemory != null && IMemory.MemoryScheme == MemoryManagementScheme.Manual)
			{
				// The sizes are in megabytes and turned into bytes; 0 leaves CreateWriter's
				// default writer buffer.
				iResBuffer = IMemory.Sizes[1] * 1024 * 1024;
				iDraBuffer = IMemory.Sizes[2] * 1024 * 1024;
			}

			// With saved draws, iSavedDraws times iSkipDraws iterations follow the burn-in and
			// every iSkipDraws-th one is used: burn-in 1000, 100 draws and skip 10 give 2000
			// iterations, used at 1010, 1020 up to 2000. Without saved draws, each of the
			// iSavedDraws iterations after the burn-in is used.
			int iUsedIterations = bSaveDraws ? iSavedDraws * iSkipDraws : iSavedDraws;
			int iTotal = iBurnIn + iUsedIterations;
			HBSampler sampler = new HBSampler(listResp, iParams, iSeed);
			double[,] adCovSum = new double[iParams, iParams];
			double[] adAverages = null;
			int iUsed = 0;
			bool bGraph = !bNoGraphics && IUtilGraph != null;
			bool bAverages = IAppSettings is IGraphData && ((IGraphData)IAppSettings).GraphData == GraphData.ExponentialAverages;
			TextWriter logWriter = null, draWriter = null;
			try
			{
				if (ShouldWrite("log"))
				{
					logWriter = CreateWriter("log", 0);
					WriteSettings(logWriter);
					logWriter.WriteLine("{0,10} {1,16} {2,10} {3,16}", "Iteration", "Error variance", "Mean fit", "Mean |mean|");
				}
				if (bSaveDraws)
				{
					draWriter = CreateWriter("dra", iDraBuffer);
					draWriter.WriteLine(Csv(culture, new[] { "Respondent", "Draw" }.Concat(astrLevelLabels)));
				}
				if (bGraph)
				{
					string[] astrSeries = listParamLabels.ToArray();
					IUtilGraph.Initialize(ipParentWindowHandle, "Estimating " + Path.GetFileNameWithoutExtension(strProjectFile), ref astrSeries);
				}

				for (int iIteration = 1; iIteration <= iTotal; iIteration++)
				{
					sampler.Iterate();
					// The averages start at the first draw of the means, so the first update
					// changes nothing; after that each update moves them 5% of the way to the new
					// means.
					if (adAverages == null)
						adAverages = (double[])sampler.Alpha.Clone();
					for (int i = 0; i < iParams; i++)
						adAverages[i] += dAverageWeight * (sampler.Alpha[i] - adAverages[i]);

					// Burn-in iterations are never used; the skip test applies only when draws are
					// saved, matching iUsedIterations.
					bool bUsed = iIteration > iBurnIn && (!bSaveDraws || (iIteration - iBurnIn) % iSkipDraws == 0);
					if (bUsed)
					{
						iUsed++;
						for (int i = 0; i < iParams; i++)
							for (int j = 0; j < iParams; j++)
								adCovSum[i, j] += sampler.Covariance[i, j];
						foreach (HBRespondent resp in listResp)
						{
							// Part-worths here are the tied and unacceptable-adjusted ones, so the
							// sums, the draws file and the output tables all hold adjusted values.
							// Draws-file rows are numbered by the count of used draws so far.
							double[] adPw = PartWorths(resp);
							for (int k = 0; k < iLevels; k++)
							{
								resp.Sum[k] += adPw[k];
								resp.SumSquares[k] += adPw[k] * adPw[k];
							}
							if (draWriter != null)
								draWriter.WriteLine(Csv(culture, new[] { resp.Number.ToString(culture), iUsed.ToString(culture) }
									.Concat(adPw.Select(d => d.ToString(culture)))));
						}
					}

					if (iIteration % iSkipLog == 0)
					{
						ShowStatus(string.Format("Estimating: {0} iteration {1} of {2}...",
							iIteration <= iBurnIn ? "preliminary" : "used", iIteration, iTotal));
						if (logWriter != null)
						{
							// The logged fit uses raw part-worths of the current betas, without
							// constraints or unacceptable levels.
							double dMeanFit = listResp.Average(resp => resp.PairFit(RawPartWorths(resp.Beta)));
							logWriter.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0,10} {1,16:G6} {2,10:F4} {3,16:G6}",
								iIteration, sampler.ErrorVariance, dMeanFit, sampler.Alpha.Select(Math.Abs).DefaultIfEmpty().Average()));
						}
						if (bGraph)
						{
							// The point is a copy because AddPoint takes it by reference and could
							// change the array the sampler or the averages still use.
							double[] adPoint = (double[])(bAverages ? adAverages : sampler.Alpha).Clone();
							IUtilGraph.AddPoint(iIteration, ref adPoint);
						}
					}
				}

				ShowStatus("Writing the results...");
				foreach (HBRespondent resp in listResp)
					resp.Fit = resp.PairFit(resp.Sum.Select(d => d / iUsed).ToArray());
				double dFit = listResp.Average(resp => resp.Fit);
				if (logWriter != null)
				{
					logWriter.WriteLine();
					logWriter.WriteLine("Respondents used:    {0}", listResp.Count);
					logWriter.WriteLine("Respondents dropped: {0}", iDropped);
					logWriter.WriteLine("Iterations:          {0} ({1} preliminary, {2} draws used)", iTotal, iBurnIn, iUsed);
					logWriter.WriteLine("Mean fit (R-squared) at the respondents' estimates: {0}", dFit.ToString("F4", CultureInfo.InvariantCulture));
					logWriter.WriteLine("Time: {0:F1} s", watch.Elapsed.TotalSeconds);
				}
				WriteResults(culture, ShouldWrite, iUsed, adCovSum, sampler, iTotal, iResBuffer);

				StringBuilder builder = new StringBuilder();
				builder.AppendLine("Estimation of " + strProjectFile);
				builder.AppendLine();
				builder.AppendLine(string.Format("Respondents used: {0}", listResp.Count));
				builder.AppendLine(string.Format("Respondents dropped by the filters: {0}", iDropped));
				builder.AppendLine(string.Format("Iterations: {0} preliminary, {1} after them ({2} draws used)", iBurnIn, iUsedIterations, iUsed));
				// This fit uses the current culture's formatting, while the log line above uses
				// the invariant culture.
				builder.AppendLine(string.Format("Mean fit (R-squared): {0}", dFit.ToString("F4")));
				builder.AppendLine();
				builder.AppendLine("Files written:");
				foreach (string strFile in listFiles)
					builder.AppendLine("  " + strFile);
				return builder;
			}
			finally
			{
				if (logWriter != null)
					logWriter.Close();
				if (draWriter != null)
					draWriter.Close();
				if (bGraph)
					IUtilGraph.Close();
			}
		}
		#endregion

		#region Output
		private TextWriter CreateWriter(string strExt, int iBufferSize)
		{
			// The file takes the project's path and name with the given extension, and is listed
			// for the report before it is opened.
			string strFile = Path.ChangeExtension(strProjectFile, strExt);
			listFiles.Add(strFile);
			return iBufferSize > 0 ? new StreamWriter(new FileStream(strFile, FileMode.Create, FileAccess.Write, FileShare.Read, iBufferSize)) : new StreamWriter(strFile);
		}

		/// <summary>A line of fields with the culture's list separator; fields that hold it or a quote are quoted.</summary>
		private static string Csv(CultureInfo culture, IEnumerable<string> fields)
		{
			string strSeparator = culture.TextInfo.ListSeparator;
			// A field is quoted when it holds the separator or a quote, and inner quotes are
			// doubled: with a comma separator, a,b becomes "a,b" and 5"x becomes "5""x".
			return string.Join(strSeparator, fields.Select(s => s.Contains(strSeparator) || s.Contains("\"") ? "\"" + s.Replace("\"", "\"\"") + "\"" : s));
		}

		private void WriteSettings(TextWriter writer)
		{
			writer.WriteLine("Hierarchical Bayes estimation");
			writer.WriteLine("Project:             {0}", strProjectFile);
			writer.WriteLine("Data file:           {0}", strDataFile);
			writer.WriteLine("Preliminary iterations: {0}", iBurnIn);
			writer.WriteLine("Draws used:          {0}", iSavedDraws);
			writer.WriteLine("Skip between draws:  {0}", iSkipDraws);
			writer.WriteLine("Log every:           {0}", iSkipLog);
			writer.WriteLine("Save random draws:   {0}", bSaveDraws);
			writer.WriteLine("Use constraints:     {0}", bUseConstraints);
			writer.WriteLine("Respondent filter:   {0} ({1} filters)", bUseFilter, listFilters.Count);
			writer.WriteLine("Fitting scheme:      {0}", enumScheme);
			writer.WriteLine("Importances equal:   {0}", bImportancesEqual);
			writer.WriteLine("Unacceptable extrapolation: {0}", dExtrapolation.ToString(CultureInfo.InvariantCulture));
			writer.WriteLine("Random seed:         {0}", iSeed);
			writer.WriteLine("Parameters:          {0}", iParams);
			writer.WriteLine();
		}

		private void WriteResults(CultureInfo culture, Func<string, bool> ShouldWrite, int iUsed, double[,] adCovSum,
			HBSampler sampler, int iIterations, int iResBuffer)
		{
			if (ShouldWrite("hbu"))
			{
				string strFile = Path.ChangeExtension(strProjectFile, "hbu");
				listFiles.Add(strFile);
				// Any coding other than the three named ones, Excluded among them, is written as
				// excluded.
				ENUM_LEGACY_FILE_ATT_CODING[] aenumFileCodings = aenumCodings.Select(c =>
					c == AttributeCodingMethod.PartWorth ? ENUM_LEGACY_FILE_ATT_CODING.LE_ATT_CODING_PART_WORTH :
					c == AttributeCodingMethod.Linear ? ENUM_LEGACY_FILE_ATT_CODING.LE_ATT_CODING_LINEAR :
					c == AttributeCodingMethod.UserSpecified ? ENUM_LEGACY_FILE_ATT_CODING.LE_ATT_CODING_USER_SPECIFIED :
					ENUM_LEGACY_FILE_ATT_CODING.LE_ATT_CODING_EXCLUDED).ToArray();
				// Copies are passed since WriteHeader takes these arrays by reference and could
				// change them.
				int[] aiLevelCounts = (int[])aiLevels.Clone(), aiInteractions = new int[0];
				string[] astrLabels = (string[])astrLevelLabels.Clone();
				IUtilityFile hbu = new CoUtilityFileClass();
				hbu.CreateNew(strFile, ENUM_LEGACY_FILE_ENCODING.LE_UTILITY_FILE_ENCODING_ASCII, ENUM_LEGACY_FILE_LINEFEED.LE_LINEFEEDS_DEFAULT);
				try
				{
					hbu.WriteHeader(iAtts, ref aiLevelCounts, ref aenumFileCodings, ref aiInteractions, ref astrLabels, false, 0, 0);
					foreach (HBRespondent resp in listResp)
					{
						// The utilities written are each level's mean part-worth over the used
						// draws.
						double[] adMerged = null, adUtilities = resp.Sum.Select(d => d / iUsed).ToArray();
						hbu.AddRespondent(resp.Number, true, resp.Fit, 0, ref adMerged, ref adUtilities);
					}
				}
				finally
				{
					hbu.Close();
				}
			}
			string[] astrHeader = new[] { "Respondent", "Fit" }.Concat(astrLevelLabels).ToArray();
			if (ShouldWrite("csv"))
				WriteRespondentTable(culture, "csv", astrHeader, resp => resp.Sum.Select(d => d / iUsed));
			// Each value is the standard deviation of a level's draws, mean of squares less square
			// of mean: draws 1 and 3 give 5 - 4 = 1, so 1. Math.Max keeps rounding from giving a
			// small negative under the root.
			if (ShouldWrite("hbv"))
				WriteRespondentTable(culture, "hbv", astrHeader, resp => Enumerable.Range(0, iLevels)
					.Select(k => Math.Sqrt(Math.Max(0, resp.SumSquares[k] / iUsed - Math.Pow(resp.Sum[k] / iUsed, 2)))));
			if (ShouldWrite("cov"))
			{
				using (TextWriter writer = CreateWriter("cov", 0))
				{
					writer.WriteLine(Csv(culture, new[] { "" }.Concat(listParamLabels)));
					for (int i = 0; i < iParams; i++)
						writer.WriteLine(Csv(culture, new[] { listParamLabels[i] }
							.Concat(Enumerable.Range(0, iParams).Select(j => (adCovSum[i, j] / iUsed).ToString(culture)))));
				}
			}
			if (ShouldWrite("res"))
			{
				// Holds the sampler's state at the last iteration, with every number in round-trip
				// format so reading it back gives the same doubles.
				using (TextWriter writer = CreateWriter("res", iResBuffer))
				{
					Func<IEnumerable<double>, string> Line = ad => string.Join(" ", ad.Select(d => d.ToString("R", CultureInfo.InvariantCulture)));
					writer.WriteLine("iteration {0}", iIterations);
					writer.WriteLine("mean " + Line(sampler.Alpha));
					writer.WriteLine("covariance");
					for (int i = 0; i < iParams; i++)
						writer.WriteLine(Line(Enumerable.Range(0, iParams).Select(j => sampler.Covariance[i, j])));
					writer.WriteLine("errorvariance " + Line(new[] { sampler.ErrorVariance }));
					foreach (HBRespondent resp in listResp)
						writer.WriteLine("respondent {0} {1}", resp.Number, Line(resp.Beta));
				}
			}
		}

		private void WriteRespondentTable(CultureInfo culture, string strExt, string[] astrHeader, Func<HBRespondent, IEnumerable<double>> Values)
		{
			using (TextWriter writer = CreateWriter(strExt, 0))
			{
				writer.WriteLine(Csv(culture, astrHeader));
				foreach (HBRespondent resp in listResp)
					writer.WriteLine(Csv(culture, new[] { resp.Number.ToString(culture), resp.Fit.ToString(culture) }
						.Concat(Values(resp).Select(d => d.ToString(culture)))));
			}
		}

		/// <summary>Shows what estimation is doing in place of what it showed last; Estimate clears it at the end.</summary>
		private void ShowStatus(string strMessage)
		{
			// Without a status sink no message is shown or tracked.
			if (IStatus == null)
				return;
			// Pops only a message this object pushed before, so the run keeps at most one message
			// of its own on the stack.
			if (bStatusShown)
				IStatus.PopStatusMessage();
			IStatus.PushStatusMessage(strMessage);
			bStatusShown = true;
		}
		#endregion
	}
}
