/*
 * Tests project creation, saving and reopening, error checking and utility calibration, all
 * through the IACAHBProject interface and its companion interfaces. Each test writes study files
 * into a new folder with the StudyFiles helpers and builds a project with SOLLAZAProjectFactory.
 * It then compares flat string renderings from Attributes, Filters, Settings and Errors with
 * expected text. Because of this, the expected strings also fix how enum, bool and double values
 * are printed.
 */
using System;
using System.IO;
using System.Linq;
using AlreRa.SOLLAZAProject;
using CoLegacyFileLib;
using SSI.Data.Conjoint;
using Xunit;

namespace AlreRa.Tests
{
	/// <summary>
	/// Each test uses its own folder from TestFiles.NewFolder, so files written or renamed by one
	/// test never affect another.
	/// </summary>
	public class ProjectTests
	{
		/// <summary>
		/// study.acd: attributes of 3 levels (coded 10 20 30) and 2 levels (1 2); two respondents, the
		/// calibration lines given belong to the first.
		/// </summary>
		static string WriteData(string strDir,params string[] astrCalibrations)
		{
			// The calibration lines are inserted after respondent 1's pair line and before the
			// "respondent 2" line, so they always belong to respondent 1. With no arguments,
			// neither respondent has calibration data.
			return StudyFiles.Write(strDir,"study.acd",StudyFiles.Acd(new[] { new double[] { 10,20,30 },new double[] { 1,2 } },
				new[] { "respondent 1 0 0 0 0 0 0","ratings 3 2 1 2 1","pair 3 2 1 1 2 1 2 1 3 2 2" }.Concat(astrCalibrations)
				.Concat(new[] { "respondent 2 0 0 0 0 0 0","pair 7 1 1 2 1 1 3" }).ToArray()));
		}

		static string Attributes(IACAHBProject project)
		{
			// Renders one group per attribute, joined by "; ". Each group holds the label, coding
			// method string, rank order, constrained flag, then label=value for each level, for
			// example "Brand User-specified None False A=1 B=2 C=3".
			return string.Join("; ",Enumerable.Range(0,project.GetAttributeCount()).Select(iAtt =>
				string.Join(" ",project.GetAttributeLabel(iAtt),project.GetAttributeCodingMethodString(iAtt),
					project.GetAttributeRankOrder(iAtt),project.GetAttributeConstrained(iAtt),
					string.Join(" ",Enumerable.Range(0,project.GetAttributeLevelCount(iAtt)).Select(iLevel =>
						project.GetAttributeLevelLabel(iAtt,iLevel)+"="+project.GetAttributeLevelValue(iAtt,iLevel))))));
		}

		static string Filters(IACAHBProject project)
		{
			// Renders each filter as "Variable Comparator CompareValue". With no filters the join
			// yields "", which the tests use to mean none.
			return string.Join("; ",Enumerable.Range(0,project.GetRespondentFilterCount()).Select(iFilter =>
				project.GetRespondentFilter(iFilter)).Select(filter => filter.Variable+" "+filter.Comparator+" "+filter.CompareValue));
		}

		static string Settings(IACAHBProject project)
		{
			// The cast throws if the project does not also implement IAdvEstimationSettings.
			var adv=(IAdvEstimationSettings)project;
			// iDefault, iMin, iMax and bDefault, dDefault are scratch outputs reused by every
			// getter; only the current values reach the result.
			int iBurnIn=0,iSaved=0,iSkipDraws=0,iSkipLog=0,iSeed=0,iDefault=0,iMin=0,iMax=0;
			bool bSaveDraws=false,bConstraints=false,bFilter=false,bEqual=false,bDefault=false;
			double dUnacc=0,dDefault=0,dMin=0,dMax=0;
			FittingScheme scheme=FittingScheme.FitPairs,schemeDefault=scheme;
			project.GetBurnInIterations(ref iBurnIn,ref iDefault,ref iMin,ref iMax);
			project.GetSavedDraws(ref iSaved,ref iDefault,ref iMin,ref iMax);
			project.GetSkipDraws(ref iSkipDraws,ref iDefault,ref iMin,ref iMax);
			project.GetSkipLog(ref iSkipLog,ref iDefault,ref iMin,ref iMax);
			project.GetSaveRandomDraws(ref bSaveDraws,ref bDefault);
			project.GetUseConstraints(ref bConstraints,ref bDefault);
			project.GetUseRespondentFilter(ref bFilter,ref bDefault);
			adv.GetFittingScheme(ref scheme,ref schemeDefault);
			adv.GetSetImportancesEqual(ref bEqual,ref bDefault);
			adv.GetUnacceptableExtrapolation(ref dUnacc,ref dDefault,ref dMin,ref dMax);
			adv.GetRandomSeed(ref iSeed,ref iDefault,ref iMin,ref iMax);
			// Field order is burn-in, saved draws, skip draws, skip log, save draws, constraints,
			// filter, scheme, equal importances, extrapolation, seed. The fresh defaults render as
			// "10000 1000 10 100 False True False FitPairs False 0.2 1".
			return string.Join(" ",iBurnIn,iSaved,iSkipDraws,iSkipLog,bSaveDraws,bConstraints,bFilter,scheme,bEqual,dUnacc,iSeed);
		}

		static string Errors(IACAHBProject project)
		{
			// Messages are "Type: Text" lines joined by newlines, so "" means QueryErrors reported
			// nothing.
			return string.Join("\n",project.QueryErrors(null).Select(info => info.Type+": "+info.Text));
		}

		[Fact]
		public void CreateImportsTheStudyFilesOrTakesTheAttributesFromTheData()
		{
			string strDir=TestFiles.NewFolder();
			string strAcd=WriteData(strDir);
			string[] astrImports={
				StudyFiles.Write(strDir,"study.ord","constrain 2"),
				StudyFiles.Write(strDir,"study.aca","attribute Brand","level A","level B","level C","attribute Price","level Low","level High"),
				StudyFiles.Write(strDir,"study.qal","filter 1 > 30","filter 2 = 1"),
				StudyFiles.Write(strDir,"study.set","Number of preliminary iterations = 500","Number of saved draws = 200",
					"Skip factor for draws = 5","Skip factor for log = 50","Fit pairs only = 0","Use constraints = 0",
					"Save random draws = 1","Unacceptable extrapolation = 30") };
			// The import files come first in the array and the data file last. The project file is
			// then created as study.sollaza beside them and saved at once, so it starts clean.
			IACAHBProject project=SOLLAZAProjectFactory.CreateProject(astrImports.Concat(new[] { strAcd }).ToArray(),true,null);

			Assert.Equal(Path.Combine(strDir,"study.sollaza"),project.GetProjectFileName());
			Assert.True(File.Exists(project.GetProjectFileName()));
			Assert.False(project.GetDirtyStatus());
			Assert.Equal(strAcd,project.GetDataFile());
			// Labels and codes come from study.aca, with level values numbered 1, 2, 3 rather than
			// the data codes. Only Price is constrained, after "constrain 2" in study.ord.
			Assert.Equal("Brand User-specified None False A=1 B=2 C=3; Price User-specified None True Low=1 High=2",Attributes(project));
			Assert.Equal("1 GreaterThan 30; 2 Equal 1",Filters(project));
			// "Unacceptable extrapolation = 30" reads back as 0.3, and "Fit pairs only = 0" reads
			// back as FitPairsPriors.
			Assert.Equal("500 200 5 50 True False False FitPairsPriors False 0.3 1",Settings(project));
			// The imports were renamed, the data file was not.
			Assert.All(astrImports,strFile => Assert.True(!File.Exists(strFile) && File.Exists(strFile+".bak")));
			Assert.True(File.Exists(strAcd));

			// Without import files, attributes are built from the data. Labels are "Attribute n"
			// and "Level n", values are the data codes, and coding is Part Worth.
			project=SOLLAZAProjectFactory.CreateProject(new[] { strAcd },false,null);
			Assert.Equal("Attribute 1 Part Worth None False Level 1=10 Level 2=20 Level 3=30; Attribute 2 Part Worth None False Level 1=1 Level 2=2",
				Attributes(project));
			Assert.Equal("",Filters(project));
			Assert.Equal("10000 1000 10 100 False True False FitPairs False 0.2 1",Settings(project));
			Assert.Equal("",project.GetNotes());
		}

		[Fact]
		public void SaveAndOpenGiveBackTheProject()
		{
			string strDir=TestFiles.NewFolder();
			IACAHBProject project=SOLLAZAProjectFactory.CreateProject(new[] { WriteData(strDir) },false,null);
			var adv=(IAdvEstimationSettings)project;
			Assert.False(project.SetSkipLog(100));
			Assert.False(project.BuildAttributeTableFromDataFile());
			// Setting skip log to its current value 100 and rebuilding the table from the data
			// leave the project clean.
			Assert.False(project.GetDirtyStatus());

			project.SetNotes(@"{\rtf1 Some \b notes\b0}");
			project.SetDemographicsFile(Path.Combine(strDir,"demo.csv"));
			project.SetAttributeLabel(0,"Brand");
			project.SetAttributeCodingMethod(1,AttributeCodingMethod.Linear);
			// Removing level index 1 drops the middle level, leaving "Level 1=10 Level 3=30" for
			// attribute 0.
			project.RemoveAttributeLevel(0,1);
			// The new attribute gets index 2, which the next two calls target.
			project.AddAttribute("Size",AttributeCodingMethod.Excluded,AttributeRankOrder.WorstToBest);
			project.AddAttributeLevel(2,"Big",2.5);
			project.SetAttributeConstrained(2,true);
			project.AddRespondentFilter(new RespondentFilter { Variable=2,Comparator=RespondentFilterComparator.LessThan,CompareValue=1.5 });
			project.SetBurnInIterations(7);
			project.SetSavedDraws(8);
			project.SetSkipDraws(9);
			project.SetSkipLog(11);
			project.SetSaveRandomDraws(true);
			project.SetUseConstraints(false);
			project.SetUseRespondentFilter(true);
			adv.SetFittingScheme(FittingScheme.FitPairsPriors);
			adv.SetSetImportancesEqual(true);
			adv.SetUnacceptableExtrapolation(0.125);
			adv.SetRandomSeed(42);
			Assert.True(project.GetDirtyStatus());
			string strCopy=Path.Combine(strDir,"copy.sollaza");
			Assert.False(project.SaveAs(strCopy));
			// SaveAs moves the project onto the copy's path.
			Assert.Equal(strCopy,project.GetProjectFileName());

			IACAHBProject opened=SOLLAZAProjectFactory.OpenProject(strCopy);
			// Joins notes, data file, demographics file, attributes, filters and settings with
			// "|". Comparing both projects checks that every field, RTF notes included, survives
			// the save and reopen.
			Func<IACAHBProject,string> Describe=p => string.Join("|",p.GetNotes(),p.GetDataFile(),p.GetDemographicsFile(),
				Attributes(p),Filters(p),Settings(p));
			// Checked explicitly, because Describe equality alone would also pass if both projects
			// had lost the same edit.
			Assert.Equal("Brand Part Worth None False Level 1=10 Level 3=30; Attribute 2 Linear None False Level 1=1 Level 2=2; Size Excluded WorstToBest True Big=2.5",
				Attributes(opened));
			Assert.Equal(Describe(project),Describe(opened));
			Assert.Equal(strCopy,opened.GetProjectFileName());
			Assert.False(opened.GetDirtyStatus());
		}

		[Fact]
		public void QueryErrorsStopsEstimationOnErrorsOnly()
		{
			string strDir=TestFiles.NewFolder();
			IACAHBProject project=SOLLAZAProjectFactory.CreateProject(new[] { WriteData(strDir) },false,null);
			project.SetAttributeConstrained(0,true);
			// A constrained attribute while constraints are on, with filters off, raises no
			// message.
			Assert.Equal("",Errors(project));

			project.SetAttributeConstrained(0,false);
			project.SetUseRespondentFilter(true);
			// Both are warnings; the filter warning is listed before the constraint warning.
			Assert.Equal("Warning: Respondent filters are used but none is defined.\nWarning: Constraints are used but no attribute is constrained.",
				Errors(project));

			project.SetUseConstraints(false);
			// Comparator is left at its default value.
			project.AddRespondentFilter(new RespondentFilter { Variable=1,CompareValue=1 });
			// Attribute 2 now has 3 levels against the data's 2, which produces the first error
			// below.
			project.AddAttributeLevel(1,"Level 3",3);
			project.SetAttributeCodingMethod(0,AttributeCodingMethod.Excluded);
			project.SetAttributeCodingMethod(1,AttributeCodingMethod.Excluded);
			project.SetSkipDraws(0);
			((IAdvEstimationSettings)project).SetUnacceptableExtrapolation(2);
			Assert.Equal(string.Join("\n",
				"Error: The attribute 'Attribute 2' has 3 levels but the data file has 2.",
				"Error: Every attribute is excluded; at least one must be estimated.",
				"Error: The skip factor for draws is 0; it must be from 1 to 100.",
				"Error: The unacceptable extrapolation (%) is 200; it must be from 0.1 to 100.",
				"Error: Respondent filters are used but the demographics file '' cannot be found."),Errors(project));

			project=SOLLAZAProjectFactory.CreateProject(new[] { WriteData(strDir) },false,null);
			project.SetUseConstraints(false);
			project.RemoveAttribute(1);
			// Removing an attribute leaves 1 against the data's 2, and only that error is
			// reported.
			Assert.Equal("Error: The project has 1 attributes but the data file has 2.",Errors(project));
			project.RemoveAttribute(0);
			project.SetDataFile(Path.Combine(strDir,"missing.acd"));
			// The data file error is listed before the attribute error.
			Assert.Equal(string.Join("\n","Error: The data file '"+project.GetDataFile()+"' does not exist.","Error: No attributes are defined."),
				Errors(project));
			project.SetDataFile(StudyFiles.Write(strDir,"bad.acd","attributes two"));
			// Only the prefix is asserted, since the read failure's own text follows it.
			Assert.StartsWith("Error: The data file '"+project.GetDataFile()+"' cannot be read: ",Errors(project));
		}

		[Fact]
		public void CalibrateAppliesEachRespondentsSlopeAndIntercept()
		{
			string strDir=TestFiles.NewFolder();
			// Respondent 1's concepts: utility sums 1.5 and -1.5 with likelihoods 75% and 50%.
			string strAcd=WriteData(strDir,"calibration 0 0 75 2 1 1 2 1","calibration 0 0 50 2 1 3 2 2");
			var project=(ICalibrateUtilities)SOLLAZAProjectFactory.CreateProject(new[] { strAcd },false,null);
			// Each array holds 5 utilities, 3 levels plus 2 levels, in data order.
			double[] adUtils1={ 1,0,-1,0.5,-0.5 },adUtils2={ 2,1,0,-1,1 };
			string strHbu=StudyFiles.Write(strDir,"study.hbu",StudyFiles.Hbu(new[] { 3,2 },adUtils1,adUtils2));
			string strOutput=Path.Combine(strDir,"study_calib.hbu");
			string strResults=null;
			// strResults is the assertion message, so a failed calibration shows its report.
			Assert.True(project.Calibrate(strHbu,strOutput,false,null,ref strResults),strResults);
			Assert.Contains("No calibration data is available for respondent 2.",strResults);

			// logit(0.75) = ln 3 and logit(0.5) = 0: slope ln 3 / 3, intercept ln 3 / 2, spread over 2 attributes.
			double dSlope=Math.Log(3)/3,dIntercept=Math.Log(3)/2;
			int[] aiLevels;
			ENUM_LEGACY_FILE_ATT_CODING[] aenumCodings;
			var listResp=StudyFiles.ReadHbu(strOutput,out aiLevels,out aenumCodings);
			// Each utility u becomes u × slope + intercept / 2. For example, u = 1 gives 0.3662 +
			// 0.2747 ≈ 0.6409. Rounding to 9 places absorbs floating-point error.
			Assert.Equal(adUtils1.Select(d => Math.Round(d*dSlope+dIntercept/2,9)),listResp[0].Utilities.Select(d => Math.Round(d,9)));
			Assert.True(listResp[0].Flag);
			// Respondent 2 has no calibration lines, so its utilities are copied unchanged.
			Assert.Equal(adUtils2,listResp[1].Utilities);

			((IACAHBProject)project).SetDataFile(WriteData(TestFiles.NewFolder()));
			// Data without any calibration lines makes Calibrate return false with this single
			// message.
			Assert.False(project.Calibrate(strHbu,strOutput,false,null,ref strResults));
			Assert.Equal("There is no calibration concept information in the data file.",strResults);
		}
	}
}
