/*
 * Keeps a conjoint estimation project in memory and in an XML project file. Create builds a
 * project from a data file and import files and saves it at once; Open reads one back through
 * Load. Each Set..., Add... and Remove... either goes through Change or sets bIsDirty itself, and
 * Save writes the XML from SaveProject and clears the flag. listAttributes and listConstrained are
 * parallel lists, and every add, remove, clear and load changes both together. The data file is
 * opened only for the length of a call, through ReadDataFile. The setters take any value; only
 * QueryErrors checks the settings against their ranges.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using AlreRa.ZallaDex;
using CoLegacyFileLib;
using SSI.Data.Conjoint;

namespace AlreRa.SOLLAZAProject
{
	/// <summary>
	/// The project: its file, notes, data files, attributes, constraints, respondent filters and
	/// estimation settings, kept in an XML project file (.sollaza).
	/// </summary>
	public partial class SOLLAZAProject : IACAHBProject, IAdvEstimationSettings, ICalibrateUtilities
	{
		#region Constants
		/// <summary>
		/// Each setting has a default, a minimum and a maximum, which the Get... methods hand out
		/// for an editor. The setters don't clamp to these bounds; only QueryErrors reports a value
		/// outside them, and the bounds are inclusive.
		/// </summary>
		private const int iBurnInIterationsDefault = 10000, iBurnInIterationsMin = 0, iBurnInIterationsMax = 1000000;
		private const int iSavedDrawsDefault = 1000, iSavedDrawsMin = 1, iSavedDrawsMax = 100000;
		private const int iSkipDrawsDefault = 10, iSkipDrawsMin = 1, iSkipDrawsMax = 100;
		private const int iSkipLogDefault = 100, iSkipLogMin = 1, iSkipLogMax = 100000;
		private const bool bSaveRandomDrawsDefault = false;
		private const bool bUseConstraintsDefault = true;
		private const bool bUseRespondentFilterDefault = false;
		private const FittingScheme enumFittingSchemeDefault = FittingScheme.FitPairs;
		private const bool bSetImportancesEqualDefault = false;
		/// <summary>
		/// These are fractions; QueryErrors checks them as percentages, so the range is 0.1% to
		/// 100%.
		/// </summary>
		private const double dUnacceptableExtrapolationDefault = 0.2, dUnacceptableExtrapolationMin = 0.001, dUnacceptableExtrapolationMax = 1.0;
		private const int iRandomSeedDefault = 1, iRandomSeedMin = 1, iRandomSeedMax = int.MaxValue;
		#endregion

		#region Members
		/// <summary>
		/// Empty until Open, Create or SaveAs gives the project a file; Save writes to whatever
		/// path is here.
		/// </summary>
		private string strProjectFile = String.Empty;
		/// <summary>
		/// Starts clean, and Open leaves it clean, because Load assigns fields directly and never
		/// calls Change.
		/// </summary>
		private bool bIsDirty = false;

		private string strNotes = String.Empty;
		private string strDataFile = String.Empty;
		private string strDemographicsFile = String.Empty;

		// listConstrained holds one flag for each attribute of listAttributes, in the same order.
		private List<Attribute> listAttributes = new List<Attribute>();
		private List<bool> listConstrained = new List<bool>();
		/// <summary>
		/// The filters held here are the project's own copies; callers get and give copies through
		/// CopyFilter.
		/// </summary>
		private RespondentFilterList listFilters = new RespondentFilterList();

		private int iBurnInIterations = iBurnInIterationsDefault;
		private int iSavedDraws = iSavedDrawsDefault;
		private int iSkipDraws = iSkipDrawsDefault;
		private int iSkipLog = iSkipLogDefault;
		private bool bSaveRandomDraws = bSaveRandomDrawsDefault;
		private bool bUseConstraints = bUseConstraintsDefault;
		private bool bUseRespondentFilter = bUseRespondentFilterDefault;
		private FittingScheme enumFittingScheme = enumFittingSchemeDefault;
		private bool bSetImportancesEqual = bSetImportancesEqualDefault;
		private double dUnacceptableExtrapolation = dUnacceptableExtrapolationDefault;
		private int iRandomSeed = iRandomSeedDefault;
		#endregion

		#region Statics
		/// <summary>
		/// Without a leading dot, which Path.ChangeExtension accepts.
		/// </summary>
		public static string FileExtension { get { return "sollaza"; } }
		/// <summary>
		/// The filters are description|pattern pairs, the format that file dialogs take.
		/// </summary>
		public static string FileFilter { get { return "SOLLAZA Projects (*.sollaza)|*.sollaza|All Files (*.*)|*.*"; } }
		public static string DataFileFilter { get { return "Data Files (*.acd)|*.acd|All Files (*.*)|*.*"; } }
		public static string DemographicsFileFilter { get { return "Demographics Files (*.csv)|*.csv|All Files (*.*)|*.*"; } }

		/// <summary>
		/// The data file's path with the project extension: "C:\study\acme.acd" gives "C:\study\acme.sollaza".
		/// </summary>
		public static string CreateProjectFileName(string strDataFile)
		{
			return Path.ChangeExtension(Path.GetFullPath(strDataFile), FileExtension);
		}

		/// <summary>
		/// Creates a project from the .acd data file and the import files (.aca attributes, .ord
		/// constraints, .qal respondent filters, .set settings), saved at once beside the data file.
		/// Without an .aca the attributes come from the data file's header.
		/// </summary>
		public static IACAHBProject Create(string[] astrFiles, bool bAddBakExtensions, IProgressMeter IProgress)
		{
			// The first .acd file in the list is the data file, compared without regard to case;
			// any other file must be one the import reader knows.
			string strDataFile = astrFiles.FirstOrDefault(strFile => Path.GetExtension(strFile).ToLower() == ".acd");
			if (strDataFile == null)
				throw new Exception("A project needs a data file (.acd).");

			SOLLAZAProject project = new SOLLAZAProject();
			project.strDataFile = Path.GetFullPath(strDataFile);
			bool bHasAttributes = false;
			int[] aiAttsToConstrain = new int[0];

			if (IProgress != null)
			{
				IProgress.Begin();
				// One progress step per file, the data file included, so the meter reaches its end
				// after the loop.
				IProgress.SetParameters(0, astrFiles.Length, 1);
			}

			foreach (string strFile in astrFiles)
			{
				if (IProgress != null)
					IProgress.IncrementPosition(string.Format("Reading '{0}'...", Path.GetFileName(strFile)));

				// This is the same string picked above, so only that one entry is skipped; it is
				// also never renamed to .bak.
				if (strFile == strDataFile)
					continue;

				using (ImportFile oImport = ImportFile.CreateImportFile(strFile))
				{
					// A null from the import reader stops the whole creation; nothing has been
					// saved yet, but files handled earlier may already have been renamed to .bak.
					if (oImport == null)
						throw new Exception(string.Format("The file '{0}' is neither a data file nor an import file.", strFile));

					if (oImport is ACAFile)
					{
						// A later .aca replaces the attributes of an earlier one rather than
						// adding to them. Each attribute gets an unconstrained flag to keep the
						// two lists the same length.
						project.listAttributes.Clear();
						project.listConstrained.Clear();
						foreach (Attribute oAtt in ((ACAFile)oImport).Attributes ?? new Attribute[0])
						{
							project.listAttributes.Add(oAtt);
							project.listConstrained.Add(false);
						}
						bHasAttributes = true;
					}
					else if (oImport is ORDFile)
						aiAttsToConstrain = ((ORDFile)oImport).AttsToConstrain ?? new int[0];
					else if (oImport is QALFile)
						project.listFilters.AddRange(((QALFile)oImport).FilterList);
					else if (oImport is SETFile)
						project.ApplySettings(((SETFile)oImport).SettingsInfo);
				}

				// File.Delete doesn't throw when no .bak exists yet, so an old .bak is replaced
				// and a first one is just created.
				if (bAddBakExtensions)
				{
					File.Delete(strFile + ".bak");
					File.Move(strFile, strFile + ".bak");
				}
			}

			// The constraints are applied once the attributes are known, whatever the order of the files.
			if (!bHasAttributes)
				project.BuildAttributeTableFromDataFile();
			// An index outside the attribute table throws from the list indexer, and the project
			// is then never saved.
			foreach (int iAtt in aiAttsToConstrain)
				project.SetAttributeConstrained(iAtt, true);

			// SaveAs clears the dirty flag that the builders and setters above may have set, so a
			// new project starts clean.
			project.SaveAs(CreateProjectFileName(project.strDataFile));

			if (IProgress != null)
				IProgress.End();

			return project;
		}

		public static IACAHBProject Open(string strProjectFile)
		{
			SOLLAZAProject project = new SOLLAZAProject();
			project.strProjectFile = Path.GetFullPath(strProjectFile);
			// Load adds to the lists of a fresh project, so they hold only what the file lists.
			project.Load(XDocument.Load(project.strProjectFile).Root);
			return project;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Takes an imported .set file's values as the project's settings.
		/// </summary>
		private void ApplySettings(SETFile.SETFileInfo oInfo)
		{
			iBurnInIterations = oInfo.NumBurnInIterations;
			iSavedDraws = oInfo.NumSavedDraws;
			iSkipDraws = oInfo.SkipDraw;
			iSkipLog = oInfo.SkipLog;
			// FitPairsOnly true gives FitPairs; false gives FitPairsPriors. bSetImportancesEqual
			// and iRandomSeed are not taken from the file.
			enumFittingScheme = oInfo.FitPairsOnly ? FittingScheme.FitPairs : FittingScheme.FitPairsPriors;
			bUseConstraints = oInfo.ConstrainPartWorths;
			bSaveRandomDraws = oInfo.SaveDraws;
			// The file gives a percentage; a value of 0 or less leaves the default.
			if (oInfo.UnaccIncrement > 0)
				dUnacceptableExtrapolation = oInfo.UnaccIncrement / 100.0;
		}

		/// <summary>
		/// Stores a new value; returns whether it differs from the old one, which makes the project dirty.
		/// </summary>
		private bool Change<T>(ref T oField, T oValue)
		{
			// Strings are compared by value. For example, SetSkipDraws(10) on a default project
			// returns false and leaves it clean.
			if (EqualityComparer<T>.Default.Equals(oField, oValue))
				return false;
			oField = oValue;
			bIsDirty = true;
			return true;
		}

		private static RespondentFilter CopyFilter(RespondentFilter filter)
		{
			// A field-by-field copy, so that neither the caller nor the project can change the
			// other's filter afterwards.
			RespondentFilter oCopy = new RespondentFilter();
			oCopy.Variable = filter.Variable;
			oCopy.Comparator = filter.Comparator;
			oCopy.CompareValue = filter.CompareValue;
			return oCopy;
		}

		/// <summary>
		/// Opens the data file, hands it to the action and closes it again.
		/// </summary>
		private void ReadDataFile(Action<IAcdFile> action)
		{
			IAcdFile objFileAcd = new CoAcdFileClass();
			// If OpenRead throws, the try is never entered and Close is not called.
			objFileAcd.OpenRead(strDataFile);
			try
			{
				action(objFileAcd);
			}
			finally
			{
				// Runs even when the action throws, so the file is closed before the exception
				// reaches the caller.
				objFileAcd.Close();
			}
		}

		/// <summary>
		/// The values coded in the data file's header for each level of every attribute.
		/// </summary>
		private double[][] ReadDataFileHeader()
		{
			double[][] aadLevelValues = null;
			ReadDataFile(objFileAcd =>
			{
				// One array of coded level values per attribute, which GetAttribute fills through
				// its ref argument.
				aadLevelValues = new double[objFileAcd.GetNumAttributes()][];
				for (int iAtt = 0; iAtt < aadLevelValues.Length; iAtt++)
					objFileAcd.GetAttribute(iAtt, ref aadLevelValues[iAtt]);
			});
			return aadLevelValues;
		}

		private static void CheckRange(List<QueryErrorInfo> listErrors, string strSetting, double dValue, double dMin, double dMax)
		{
			// Inclusive on both ends; a value equal to the minimum or maximum passes.
			if (dValue < dMin || dValue > dMax)
				listErrors.Add(new QueryErrorInfo(QueryErrorInfo.ErrorType.Error,
					string.Format("{0} is {1}; it must be from {2} to {3}.", strSetting, dValue, dMin, dMax)));
		}
		#endregion

		#region Project file
		private XElement SaveAttributes()
		{
			// Select's index pairs each attribute with its constraint flag, which holds only while
			// listConstrained stays parallel to listAttributes.
			return new XElement("Attributes", listAttributes.Select((oAtt, iAtt) =>
				new XElement("Attribute",
					new XAttribute("Label", oAtt.Name),
					new XAttribute("Coding", oAtt.Coding),
					new XAttribute("RankOrder", oAtt.RankOrder),
					new XAttribute("Constrained", listConstrained[iAtt]),
					oAtt.Levels.Select(oLevel => new XElement("Level",
						new XAttribute("Label", oLevel.Label),
						new XAttribute("Value", oLevel.Value))))));
		}

		private XElement SaveProject()
		{
			// Load finds every element by name, so their order here does not matter to it.
			return new XElement("SOLLAZAProject",
				new XElement("Notes", strNotes),
				new XElement("DataFile", strDataFile),
				new XElement("DemographicsFile", strDemographicsFile),
				SaveAttributes(),
				new XElement("RespondentFilters", listFilters.Select(filter =>
					new XElement("Filter",
						new XAttribute("Variable", filter.Variable),
						new XAttribute("Comparator", filter.Comparator),
						new XAttribute("Value", filter.CompareValue)))),
				new XElement("Settings",
					new XAttribute("BurnInIterations", iBurnInIterations),
					new XAttribute("SavedDraws", iSavedDraws),
					new XAttribute("SkipDraws", iSkipDraws),
					new XAttribute("SkipLog", iSkipLog),
					new XAttribute("SaveRandomDraws", bSaveRandomDraws),
					new XAttribute("UseConstraints", bUseConstraints),
					new XAttribute("UseRespondentFilter", bUseRespondentFilter),
					new XAttribute("FittingScheme", enumFittingScheme),
					new XAttribute("SetImportancesEqual", bSetImportancesEqual),
					new XAttribute("UnacceptableExtrapolation", dUnacceptableExtrapolation),
					new XAttribute("RandomSeed", iRandomSeed)));
		}

		private void Load(XElement xProject)
		{
			// Casting a missing element to string gives null, so a file without Notes leaves
			// strNotes null rather than empty. A missing attribute cast to int, bool or double
			// throws instead.
			strNotes = (string)xProject.Element("Notes");
			strDataFile = (string)xProject.Element("DataFile");
			strDemographicsFile = (string)xProject.Element("DemographicsFile");

			foreach (XElement xAtt in xProject.Element("Attributes").Elements("Attribute"))
			{
				Attribute oAtt = new Attribute((string)xAtt.Attribute("Label"),
					(AttributeCodingMethod)Enum.Parse(typeof(AttributeCodingMethod), (string)xAtt.Attribute("Coding")),
					(AttributeRankOrder)Enum.Parse(typeof(AttributeRankOrder), (string)xAtt.Attribute("RankOrder")));
				foreach (XElement xLevel in xAtt.Elements("Level"))
					oAtt.AddLevel(new AttributeLevel((string)xLevel.Attribute("Label"), (double)xLevel.Attribute("Value")));
				listAttributes.Add(oAtt);
				// Read in the same order as the attribute, so the two lists stay parallel.
				listConstrained.Add((bool)xAtt.Attribute("Constrained"));
			}

			foreach (XElement xFilter in xProject.Element("RespondentFilters").Elements("Filter"))
			{
				RespondentFilter filter = new RespondentFilter();
				filter.Variable = (int)xFilter.Attribute("Variable");
				filter.Comparator = (RespondentFilterComparator)Enum.Parse(typeof(RespondentFilterComparator), (string)xFilter.Attribute("Comparator"));
				filter.CompareValue = (double)xFilter.Attribute("Value");
				listFilters.Add(filter);
			}

			XElement xSettings = xProject.Element("Settings");
			iBurnInIterations = (int)xSettings.Attribute("BurnInIterations");
			iSavedDraws = (int)xSettings.Attribute("SavedDraws");
			iSkipDraws = (int)xSettings.Attribute("SkipDraws");
			iSkipLog = (int)xSettings.Attribute("SkipLog");
			bSaveRandomDraws = (bool)xSettings.Attribute("SaveRandomDraws");
			bUseConstraints = (bool)xSettings.Attribute("UseConstraints");
			bUseRespondentFilter = (bool)xSettings.Attribute("UseRespondentFilter");
			enumFittingScheme = (FittingScheme)Enum.Parse(typeof(FittingScheme), (string)xSettings.Attribute("FittingScheme"));
			bSetImportancesEqual = (bool)xSettings.Attribute("SetImportancesEqual");
			dUnacceptableExtrapolation = (double)xSettings.Attribute("UnacceptableExtrapolation");
			iRandomSeed = (int)xSettings.Attribute("RandomSeed");
		}
		#endregion

		#region IACAHBProject

		public bool Save()
		{
			new XDocument(SaveProject()).Save(strProjectFile);
			bIsDirty = false;
			// Always false here, since the flag was cleared on the line above.
			return bIsDirty;
		}

		public bool SaveAs(string strProjectFile)
		{
			// A relative path is resolved against the current directory, so the stored path and
			// GetProjectPath are absolute.
			this.strProjectFile = Path.GetFullPath(strProjectFile);
			return Save();
		}

		public bool GetDirtyStatus()
		{
			return bIsDirty;
		}

		public string GetProjectFileName()
		{
			return strProjectFile;
		}

		public string GetProjectPath()
		{
			return Path.GetDirectoryName(strProjectFile);
		}

		public string GetNotes()
		{
			return strNotes;
		}

		public bool SetNotes(string strNotes)
		{
			return Change(ref this.strNotes, strNotes);
		}

		public string GetDataFile()
		{
			return strDataFile;
		}

		public bool SetDataFile(string strDataFile)
		{
			return Change(ref this.strDataFile, strDataFile);
		}

		public string GetDemographicsFile()
		{
			return strDemographicsFile;
		}

		public bool SetDemographicsFile(string strDemographicsFile)
		{
			return Change(ref this.strDemographicsFile, strDemographicsFile);
		}

		/// <summary>
		/// Reads the whole data file: its attributes, respondents, pairs, priors and calibration
		/// concepts. A read error ends the report with the reader's message.
		/// </summary>
		public string GetDataFileSummary(IStatus status)
		{
			// Pushed here and popped at the end; the catch below keeps a read error from skipping
			// the pop.
			if (status != null)
				status.PushStatusMessage("Summarizing the data file...");

			StringBuilder builder = new StringBuilder();
			builder.AppendFormat("Data file: {0}\n", strDataFile);
			try
			{
				ReadDataFile(objFileAcd =>
				{
					int iNumAttributes = objFileAcd.GetNumAttributes();
					builder.AppendFormat("\nAttributes: {0}\n", iNumAttributes);
					for (int iAtt = 0; iAtt < iNumAttributes; iAtt++)
					{
						double[] adLevelValues = null;
						objFileAcd.GetAttribute(iAtt, ref adLevelValues);
						// Attributes are numbered from 1 in the report, although they are numbered
						// from 0 everywhere else.
						builder.AppendFormat("  Attribute {0}: {1} levels coded {2}\n", iAtt + 1, adLevelValues.Length,
							string.Join(", ", adLevelValues));
					}

					// iMinPairs starts at int.MaxValue but is printed only when a respondent was
					// read, so that value never shows.
					int iRespondents = 0, iPairs = 0, iMinPairs = int.MaxValue, iMaxPairs = 0;
					int iWithPriors = 0, iCalibs = 0, iWithCalibs = 0;
					int iRespNum = 0, iNumAutoHolds = 0, iNumAutoHoldsAtts = 0, iNumCalibs = 0;
					double dAllocatedPoints = 0, dUnallocatedPoints = 0, dAdjRSq = 0, dAttDav7 = 0;
					// Only the respondent count and the number of calibration concepts are used
					// from these ref values; the others are read and dropped.
					while (objFileAcd.ReadNextRespondent(ref iRespNum, ref iNumAutoHolds, ref iNumAutoHoldsAtts, ref iNumCalibs,
						ref dAllocatedPoints, ref dUnallocatedPoints, ref dAdjRSq, ref dAttDav7))
					{
						iRespondents++;
						int iNumPairs = objFileAcd.GetNumPairs();
						iPairs += iNumPairs;
						iMinPairs = Math.Min(iMinPairs, iNumPairs);
						iMaxPairs = Math.Max(iMaxPairs, iNumPairs);

						double[] adRatings = null, adImportances = null;
						int[] aiUnacceptable = null;
						objFileAcd.GetPriors(ref adRatings, ref adImportances, ref aiUnacceptable);
						// A respondent counts as having priors when any rating or importance is
						// non-zero or when it has any unacceptable level.
						if (adRatings.Any(d => d != 0) || adImportances.Any(d => d != 0) || aiUnacceptable.Length > 0)
							iWithPriors++;

						iCalibs += iNumCalibs;
						if (iNumCalibs > 0)
							iWithCalibs++;
					}

					builder.AppendFormat("\nRespondents: {0}\n", iRespondents);
					builder.AppendFormat("Pairs: {0}", iPairs);
					// For example, respondents with 12, 15 and 18 pairs give "min 12, mean 15.00,
					// max 18".
					if (iRespondents > 0)
						builder.AppendFormat(" (per respondent: min {0}, mean {1:F2}, max {2})", iMinPairs, (double)iPairs / iRespondents, iMaxPairs);
					builder.AppendFormat("\nRespondents with priors: {0}\n", iWithPriors);
					builder.AppendFormat("Calibration concepts: {0}\n", iCalibs);
					builder.AppendFormat("Respondents with calibration concepts: {0}\n", iWithCalibs);
				});
			}
			catch (Exception ex)
			{
				// Whatever was appended before the failure stays in the report, and this line ends
				// it.
				builder.AppendFormat("\nThe data file could not be read: {0}\n", ex.Message);
			}

			if (status != null)
				status.PopStatusMessage();
			return builder.ToString();
		}

		/// <summary>
		/// Errors stop estimation: the data file, the attributes against the data file's header,
		/// the settings' ranges, and respondent filters without a demographics file. Warnings tell
		/// of constraints or filters switched on with none defined.
		/// </summary>
		public QueryErrorInfo[] QueryErrors(IStatus status)
		{
			if (status != null)
				status.PushStatusMessage("Checking the project for errors...");

			List<QueryErrorInfo> listErrors = new List<QueryErrorInfo>();
			Action<string> AddError = strText => listErrors.Add(new QueryErrorInfo(QueryErrorInfo.ErrorType.Error, strText));
			Action<string> AddWarning = strText => listErrors.Add(new QueryErrorInfo(QueryErrorInfo.ErrorType.Warning, strText));

			double[][] aadLevelValues = null;
			// The header is read only when the file exists. When reading fails, aadLevelValues
			// stays null and the comparison with the header below is skipped.
			if (strDataFile.Length == 0)
				AddError("No data file is specified.");
			else if (!File.Exists(strDataFile))
				AddError(string.Format("The data file '{0}' does not exist.", strDataFile));
			else
			{
				try
				{
					aadLevelValues = ReadDataFileHeader();
				}
				catch (Exception ex)
				{
					AddError(string.Format("The data file '{0}' cannot be read: {1}", strDataFile, ex.Message));
				}
			}

			if (listAttributes.Count == 0)
				AddError("No attributes are defined.");
			foreach (Attribute oAtt in listAttributes)
				if (oAtt.Levels.Count == 0)
					AddError(string.Format("The attribute '{0}' has no levels.", oAtt.Name));
			if (aadLevelValues != null)
			{
				// The level counts are compared only when the attribute counts agree, because the
				// indices would not match otherwise.
				if (aadLevelValues.Length != listAttributes.Count)
					AddError(string.Format("The project has {0} attributes but the data file has {1}.",
						listAttributes.Count, aadLevelValues.Length));
				else
					for (int iAtt = 0; iAtt < listAttributes.Count; iAtt++)
						if (listAttributes[iAtt].Levels.Count != aadLevelValues[iAtt].Length)
							AddError(string.Format("The attribute '{0}' has {1} levels but the data file has {2}.",
								listAttributes[iAtt].Name, listAttributes[iAtt].Levels.Count, aadLevelValues[iAtt].Length));
			}
			// All is true on an empty list, so the count test keeps this error from being added on
			// top of "No attributes are defined".
			if (listAttributes.Count > 0 && listAttributes.All(oAtt => oAtt.Coding == AttributeCodingMethod.Excluded))
				AddError("Every attribute is excluded; at least one must be estimated.");

			CheckRange(listErrors, "The number of burn-in iterations", iBurnInIterations, iBurnInIterationsMin, iBurnInIterationsMax);
			CheckRange(listErrors, "The number of saved draws", iSavedDraws, iSavedDrawsMin, iSavedDrawsMax);
			CheckRange(listErrors, "The skip factor for draws", iSkipDraws, iSkipDrawsMin, iSkipDrawsMax);
			CheckRange(listErrors, "The skip factor for the log", iSkipLog, iSkipLogMin, iSkipLogMax);
			// Both the value and its bounds are turned into percentages, so the message reads, for
			// example, "0.05 ... from 0.1 to 100" for a stored 0.0005.
			CheckRange(listErrors, "The unacceptable extrapolation (%)", dUnacceptableExtrapolation * 100,
				dUnacceptableExtrapolationMin * 100, dUnacceptableExtrapolationMax * 100);
			CheckRange(listErrors, "The random seed", iRandomSeed, iRandomSeedMin, iRandomSeedMax);

			// File.Exists is false for an empty path, so an unset demographics file also gives
			// this error.
			if (bUseRespondentFilter && listFilters.Count > 0 && !File.Exists(strDemographicsFile))
				AddError(string.Format("Respondent filters are used but the demographics file '{0}' cannot be found.", strDemographicsFile));
			if (bUseRespondentFilter && listFilters.Count == 0)
				AddWarning("Respondent filters are used but none is defined.");
			if (bUseConstraints && GetConstrainedAttCount() == 0)
				AddWarning("Constraints are used but no attribute is constrained.");

			if (status != null)
				status.PopStatusMessage();
			// Errors and warnings are returned in the order they were found.
			return listErrors.ToArray();
		}

		public int GetAttributeCount()
		{
			return listAttributes.Count;
		}

		public string GetAttributeLabel(int iAtt)
		{
			return listAttributes[iAtt].Name;
		}

		public bool SetAttributeLabel(int iAtt, string strLabel)
		{
			// Attribute is a class, so this ref reaches the stored attribute's field and Change
			// edits it in place.
			return Change(ref listAttributes[iAtt].Name, strLabel);
		}

		public AttributeCodingMethod GetAttributeCodingMethod(int iAtt)
		{
			return listAttributes[iAtt].Coding;
		}

		public bool SetAttributeCodingMethod(int iAtt, AttributeCodingMethod enumCoding)
		{
			return Change(ref listAttributes[iAtt].Coding, enumCoding);
		}

		public string GetAttributeCodingMethodString(int iAtt)
		{
			return GetAttributeCodingMethodString(listAttributes[iAtt].Coding);
		}

		public string GetAttributeCodingMethodString(AttributeCodingMethod enumCoding)
		{
			switch (enumCoding)
			{
				case AttributeCodingMethod.Linear:
					return "Linear";
				case AttributeCodingMethod.UserSpecified:
					return "User-specified";
				case AttributeCodingMethod.Excluded:
					return "Excluded";
				// PartWorth and any value not listed above both read "Part Worth".
				default:
					return "Part Worth";
			}
		}

		public AttributeRankOrder GetAttributeRankOrder(int iAtt)
		{
			return listAttributes[iAtt].RankOrder;
		}

		public bool AddAttribute(string strLabel, AttributeCodingMethod enumCoding, AttributeRankOrder enumRankOrder)
		{
			// The new attribute has no levels, which QueryErrors reports until levels are added;
			// it starts unconstrained.
			listAttributes.Add(new Attribute(strLabel, enumCoding, enumRankOrder));
			listConstrained.Add(false);
			bIsDirty = true;
			return true;
		}

		public bool RemoveAttribute(int iAtt)
		{
			// Both lists lose the same index, so every later attribute and its constraint flag
			// move down by one together.
			listAttributes.RemoveAt(iAtt);
			listConstrained.RemoveAt(iAtt);
			bIsDirty = true;
			return true;
		}

		public int GetAttributeLevelCount(int iAtt)
		{
			return listAttributes[iAtt].Levels.Count;
		}

		public string GetAttributeLevelLabel(int iAtt, int iLevel)
		{
			return listAttributes[iAtt].Levels[iLevel].Label;
		}

		public bool SetAttributeLevelLabel(int iAtt, int iLevel, string strLabel)
		{
			return Change(ref listAttributes[iAtt].Levels[iLevel].Label, strLabel);
		}

		public double GetAttributeLevelValue(int iAtt, int iLevel)
		{
			return listAttributes[iAtt].Levels[iLevel].Value;
		}

		public bool AddAttributeLevel(int iAtt, string strLabel, double dValue)
		{
			listAttributes[iAtt].AddLevel(new AttributeLevel(strLabel, dValue));
			bIsDirty = true;
			return true;
		}

		public bool RemoveAttributeLevel(int iAtt, int iLevel)
		{
			// Nothing else changes here; a level count that no longer matches the data file shows
			// up in QueryErrors.
			listAttributes[iAtt].Levels.RemoveAt(iLevel);
			bIsDirty = true;
			return true;
		}

		/// <summary>
		/// Replaces the attributes with "Attribute n" for each attribute of the data file's header,
		/// its levels "Level m" valued as coded there, Part Worth coded, unordered and unconstrained.
		/// </summary>
		public bool BuildAttributeTableFromDataFile()
		{
			// The header is read before anything is cleared, so a read failure throws and leaves
			// the old table in place.
			double[][] aadLevelValues = ReadDataFileHeader();
			// A snapshot of the table as XML, constraint flags included. Comparing it with the new
			// table tells whether the rebuild changed anything; rebuilding an unchanged table
			// built earlier returns false.
			XElement xBefore = SaveAttributes();

			listAttributes.Clear();
			listConstrained.Clear();
			for (int iAtt = 0; iAtt < aadLevelValues.Length; iAtt++)
			{
				Attribute oAtt = new Attribute(string.Format("Attribute {0}", iAtt + 1), AttributeCodingMethod.PartWorth, AttributeRankOrder.None);
				for (int iLevel = 0; iLevel < aadLevelValues[iAtt].Length; iLevel++)
					oAtt.AddLevel(new AttributeLevel(string.Format("Level {0}", iLevel + 1), aadLevelValues[iAtt][iLevel]));
				listAttributes.Add(oAtt);
				listConstrained.Add(false);
			}

			bool bChanged = !XNode.DeepEquals(xBefore, SaveAttributes());
			// Only adds to the flag, so an earlier unsaved change stays dirty even when the
			// rebuild changes nothing.
			bIsDirty |= bChanged;
			return bChanged;
		}

		public void GetBurnInIterations(ref int iCurrent, ref int iDefault, ref int iMin, ref int iMax)
		{
			iCurrent = iBurnInIterations;
			iDefault = iBurnInIterationsDefault;
			iMin = iBurnInIterationsMin;
			iMax = iBurnInIterationsMax;
		}

		public bool SetBurnInIterations(int iValue)
		{
			return Change(ref iBurnInIterations, iValue);
		}

		public void GetSavedDraws(ref int iCurrent, ref int iDefault, ref int iMin, ref int iMax)
		{
			iCurrent = iSavedDraws;
			iDefault = iSavedDrawsDefault;
			iMin = iSavedDrawsMin;
			iMax = iSavedDrawsMax;
		}

		public bool SetSavedDraws(int iValue)
		{
			return Change(ref iSavedDraws, iValue);
		}

		public void GetSkipDraws(ref int iCurrent, ref int iDefault, ref int iMin, ref int iMax)
		{
			iCurrent = iSkipDraws;
			iDefault = iSkipDrawsDefault;
			iMin = iSkipDrawsMin;
			iMax = iSkipDrawsMax;
		}

		public bool SetSkipDraws(int iValue)
		{
			return Change(ref iSkipDraws, iValue);
		}

		public void GetSkipLog(ref int iCurrent, ref int iDefault, ref int iMin, ref int iMax)
		{
			iCurrent = iSkipLog;
			iDefault = iSkipLogDefault;
			iMin = iSkipLogMin;
			iMax = iSkipLogMax;
		}

		public bool SetSkipLog(int iValue)
		{
			return Change(ref iSkipLog, iValue);
		}

		public void GetSaveRandomDraws(ref bool bValue, ref bool bDefault)
		{
			bValue = bSaveRandomDraws;
			bDefault = bSaveRandomDrawsDefault;
		}

		public bool SetSaveRandomDraws(bool bValue)
		{
			return Change(ref bSaveRandomDraws, bValue);
		}

		public void GetUseConstraints(ref bool bValue, ref bool bDefault)
		{
			bValue = bUseConstraints;
			bDefault = bUseConstraintsDefault;
		}

		public bool SetUseConstraints(bool bValue)
		{
			return Change(ref bUseConstraints, bValue);
		}

		public void GetUseRespondentFilter(ref bool bValue, ref bool bDefault)
		{
			bValue = bUseRespondentFilter;
			bDefault = bUseRespondentFilterDefault;
		}

		public bool SetUseRespondentFilter(bool bValue)
		{
			return Change(ref bUseRespondentFilter, bValue);
		}

		public bool GetAttributeConstrained(int iAtt)
		{
			return listConstrained[iAtt];
		}

		public bool SetAttributeConstrained(int iAtt, bool bConstrained)
		{
			// A list element can't be passed by ref, so the comparison and the dirty flag that
			// Change would handle are done here instead.
			bool bOld = listConstrained[iAtt];
			listConstrained[iAtt] = bConstrained;
			bIsDirty |= bOld != bConstrained;
			return bOld != bConstrained;
		}

		public int GetConstrainedAttCount()
		{
			// Counts the flags only, whether or not bUseConstraints is on.
			return listConstrained.Count(bConstrained => bConstrained);
		}

		public int GetRespondentFilterCount()
		{
			return listFilters.Count;
		}

		public RespondentFilter GetRespondentFilter(int iFilter)
		{
			// A copy, so editing the returned filter does not change the project;
			// SetRespondentFilter must be called for that.
			return CopyFilter(listFilters[iFilter]);
		}

		public bool AddRespondentFilter(RespondentFilter filter)
		{
			// Added without a check for duplicates; an identical filter is stored again and still
			// makes the project dirty.
			listFilters.Add(CopyFilter(filter));
			bIsDirty = true;
			return true;
		}

		public bool SetRespondentFilter(int iFilter, RespondentFilter filter)
		{
			RespondentFilter oOld = listFilters[iFilter];
			// CompareValue is compared exactly with ==, so the smallest difference counts as a
			// change.
			if (oOld.Variable == filter.Variable && oOld.Comparator == filter.Comparator && oOld.CompareValue == filter.CompareValue)
				return false;
			listFilters[iFilter] = CopyFilter(filter);
			bIsDirty = true;
			return true;
		}

		public bool RemoveRespondentFilter(int iFilter)
		{
			listFilters.RemoveAt(iFilter);
			bIsDirty = true;
			return true;
		}

		#endregion

		#region IAdvEstimationSettings

		public void GetFittingScheme(ref FittingScheme enumScheme, ref FittingScheme enumDefault)
		{
			enumScheme = enumFittingScheme;
			enumDefault = enumFittingSchemeDefault;
		}

		public bool SetFittingScheme(FittingScheme enumScheme)
		{
			return Change(ref enumFittingScheme, enumScheme);
		}

		public void GetSetImportancesEqual(ref bool bValue, ref bool bDefault)
		{
			bValue = bSetImportancesEqual;
			bDefault = bSetImportancesEqualDefault;
		}

		public bool SetSetImportancesEqual(bool bValue)
		{
			return Change(ref bSetImportancesEqual, bValue);
		}

		public void GetUnacceptableExtrapolation(ref double dCurrent, ref double dDefault, ref double dMin, ref double dMax)
		{
			dCurrent = dUnacceptableExtrapolation;
			dDefault = dUnacceptableExtrapolationDefault;
			dMin = dUnacceptableExtrapolationMin;
			dMax = dUnacceptableExtrapolationMax;
		}

		public bool SetUnacceptableExtrapolation(double dValue)
		{
			// Stored as a fraction, as ApplySettings stores it after dividing the file's
			// percentage by 100.
			return Change(ref dUnacceptableExtrapolation, dValue);
		}

		public void GetRandomSeed(ref int iCurrent, ref int iDefault, ref int iMin, ref int iMax)
		{
			iCurrent = iRandomSeed;
			iDefault = iRandomSeedDefault;
			iMin = iRandomSeedMin;
			iMax = iRandomSeedMax;
		}

		public bool SetRandomSeed(int iValue)
		{
			return Change(ref iRandomSeed, iValue);
		}

		#endregion

		#region ICalibrateUtilities

		/// <summary>
		/// Calibrates the part-worths file with the calibration concepts of the project's data file.
		/// </summary>
		public bool Calibrate(string strHbu, string strOutput, bool bGenerateDefaultConcepts, IProgressMeter IProgress, ref string strResults)
		{
			// The project supplies only its data file; the other arguments are passed on
			// unchanged.
			return new UtilityCalibration().Calibrate(strDataFile, strHbu, strOutput, bGenerateDefaultConcepts, IProgress, ref strResults);
		}

		#endregion
	}
}
