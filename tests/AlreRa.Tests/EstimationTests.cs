/*
 * Tests estimation end to end. Study writes a study.acd of respondents whose graded pairs follow
 * known part-worths, and it builds and saves a project of that file. Each test then runs
 * SOLLAZAProjectEstimation.EstimateProject on the saved project file. It checks which files appear
 * in the folder and the part-worths read back from the .hbu or .csv. Where a Recorder is passed,
 * it also checks the messages, the status depth and the graph calls. Every test writes into its
 * own new folder, so the tests share no files.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlreRa.SOLLAZAProject;
using AlreRa.ZallaDex;
using CoLegacyFileLib;
using SSI.Data.Conjoint;
using Xunit;

namespace AlreRa.Tests
{
	public class EstimationTests
	{
		/// <summary>Settings that ask for the listed files.</summary>
		class Settings:IApplicationSettings,IOptionalFiles
		{
			/// <summary>
			/// Lower-case extensions without a dot; ShouldWriteExt lower-cases only the extension
			/// it is asked about, so entries here must already be lower case.
			/// </summary>
			public string[] Files;
			public CultureInfo Culture=CultureInfo.InvariantCulture;
			public CultureInfo CurrentCulture { get { return Culture; } }
			public bool[] Include { get { return null; } }
			public bool ShouldWriteExt(string strExt) { return Files.Contains(strExt.ToLowerInvariant()); }
			/// <summary>
			/// Ignores the change, so Files stays exactly as the test set it.
			/// </summary>
			public void SetFileOption(string strExt,bool bInclude) { }
		}

		/// <summary>Records what estimation shows: requests, status depth, graph points.</summary>
		class Recorder:SSI.Application.IInterfaceRequest,IStatus,CoUtilGraphLib.IUtilityGraph2
		{
			/// <summary>
			/// Requests and Icons grow together, one entry per message, so the same index in both
			/// describes the same message.
			/// </summary>
			public List<string> Requests=new List<string>();
			public List<MessageBoxIcon> Icons=new List<MessageBoxIcon>();
			/// <summary>
			/// Depth is pushes minus pops; Points counts AddPoint calls; Series is the number of
			/// series labels passed to Initialize.
			/// </summary>
			public int Depth,Points,Series;
			/// <summary>
			/// Every message is answered OK, so estimation never waits for a user.
			/// </summary>
			public DialogResult Request(string strText,string strCaption,MessageBoxButtons buttons,MessageBoxIcon icon) { Icons.Add(icon); Requests.Add(strText); return DialogResult.OK; }
			/// <summary>
			/// Type and data are joined into one text with a newline, so tests can search both with
			/// Contains.
			/// </summary>
			public DialogResult Request(string strType,object objData,MessageBoxButtons buttons,MessageBoxIcon icon) { Icons.Add(icon); Requests.Add(strType+"\n"+objData); return DialogResult.OK; }
			/// <summary>
			/// Choice requests get the first option and are not recorded.
			/// </summary>
			public int Request(string strText,string strCaption,params string[] astrChoiceOptions) { return 0; }
			public void PushStatusMessage(string strMsg) { Depth++; }
			public void PopStatusMessage() { Depth--; }
			public void PopAllStatusMessages() { Depth=0; }
			public void Initialize(IntPtr ipParentWindow,string strTitle,ref string[] astrSeriesLabels) { Series=astrSeriesLabels.Length; }
			public void AddPoint(int iIteration,ref double[] adValues) { Points++; }
			public void Close() { }
		}

		// Attributes A (3 levels), B (2 levels), C (coded 10 20 30, estimated linear); level offsets 0, 3, 5.
		static readonly int[] aiLevels={ 3,2,3 };

		/// <summary>
		/// study.acd: each respondent numbered from 1, its extra lines, and 20 pairs of two attributes
		/// answered from the part-worths with a little noise. Then a project of it, with C linear and the
		/// given iterations, saved.
		/// </summary>
		static IACAHBProject Study(string strDir,double[] adPw,int iIterations,params string[][] aastrExtra)
		{
			// The fixed seed makes the pairs, and so the estimates, the same on every run.
			var rnd=new Random(7);
			var lines=new List<string>();
			for(int iResp=0;iResp<aastrExtra.Length;iResp++)
			{
				// The six zeros fill auto holds, auto hold atts, allocated and unallocated points,
				// adjusted r-squared and dav7.
				lines.Add("respondent "+(iResp+1)+" 0 0 0 0 0 0");
				lines.AddRange(aastrExtra[iResp]);
				for(int p=0;p<20;p++)
				{
					// b adds 1 or 2 to a modulo 3, so it always differs from a; for example a=2
					// with Next(2)=1 gives b=(2+1+1)%3=1.
					int a=rnd.Next(3),b=(a+1+rnd.Next(2))%3;
					// ai[0] and ai[1] are the left concept's levels of a and b; ai[2] and ai[3]
					// are the right concept's levels.
					int[] ai={ rnd.Next(aiLevels[a]),rnd.Next(aiLevels[b]),rnd.Next(aiLevels[a]),rnd.Next(aiLevels[b]) };
					// Maps an attribute and a level to an index of adPw through the level offsets;
					// C's third level is 5+2=7.
					Func<int,int,double> Pw=(iAtt,iLevel) => adPw[new[] { 0,3,5 }[iAtt]+iLevel];
					// d is the right concept's utility minus the left's, plus noise within ±0.15.
					double d=Pw(a,ai[2])+Pw(b,ai[3])-Pw(a,ai[0])-Pw(b,ai[1])+0.3*(rnd.NextDouble()-0.5);
					// 5+d is rounded and clamped to 1..9, so a right concept better by 2.4 answers
					// 7. The value is whole, so it prints without a decimal separator in any
					// culture. Attributes and levels are written from 1.
					lines.Add(string.Format("pair {0} 2 {1} {2} {3} {4} 2 {1} {5} {3} {6}",Math.Max(1,Math.Min(9,Math.Round(5+d))),
						a+1,ai[0]+1,b+1,ai[1]+1,ai[2]+1,ai[3]+1));
				}
			}
			// C's levels are coded 10 20 30, the values its linear coding works with.
			string strAcd=StudyFiles.Write(strDir,"study.acd",StudyFiles.Acd(new[] { new double[] { 1,2,3 },new double[] { 1,2 },new double[] { 10,20,30 } },lines.ToArray()));
			IACAHBProject project=SOLLAZAProjectFactory.CreateProject(new[] { strAcd },false,null);
			project.SetAttributeCodingMethod(2,AttributeCodingMethod.Linear);
			project.SetBurnInIterations(iIterations);
			project.SetSavedDraws(iIterations);
			project.SetSkipLog(50);
			// Saved because estimation is given only the project's file name.
			project.Save();
			return project;
		}

		static string[] Files(string strDir)
		{
			// Names only, sorted, so the listing compares in a fixed order.
			return Directory.GetFiles(strDir).Select(Path.GetFileName).OrderBy(s => s).ToArray();
		}

		/// <summary>The respondents' part-worths in the .csv (invariant culture) by respondent number.</summary>
		static Dictionary<int,double[]> Csv(string strDir)
		{
			// Skip(1) drops the header row. Skip(2) drops the respondent number and the fit,
			// leaving the part-worths. Parsing is invariant, so this suits only .csv files written
			// with the invariant culture.
			return File.ReadAllLines(Path.Combine(strDir,"study.csv")).Skip(1).Select(s => s.Split(','))
				.ToDictionary(a => int.Parse(a[0]),a => a.Skip(2).Select(s => double.Parse(s,CultureInfo.InvariantCulture)).ToArray());
		}

		[Fact]
		public void EstimateRecoversThePartWorthOrderAndWritesTheFilesAskedFor()
		{
			string strDir=TestFiles.NewFolder();
			// A rises (-1.5 0 1.5), B falls (1 -1), C rises (-1 0 1); five respondents with no
			// extra lines.
			IACAHBProject project=Study(strDir,new double[] { -1.5,0,1.5,1,-1,-1,0,1 },200,Enumerable.Repeat(new string[0],5).ToArray());

			// With de-DE, the .csv is expected to separate its fields with ';'.
			var settings=new Settings { Files=new[] { "hbu","csv","cov" },Culture=new CultureInfo("de-DE") };
			Assert.True(SOLLAZAProjectEstimation.EstimateProject(project.GetProjectFileName(),null,null,settings));

			// Only the asked files plus the data and project files appear.
			Assert.Equal(new[] { "study.acd","study.cov","study.csv","study.hbu","study.sollaza" },Files(strDir));
			Assert.StartsWith("Respondent;Fit;Attribute 1: Level 1;",File.ReadAllLines(Path.Combine(strDir,"study.csv"))[0]);
			int[] aiHbuLevels;
			ENUM_LEGACY_FILE_ATT_CODING[] aenumCodings;
			var listResp=StudyFiles.ReadHbu(Path.Combine(strDir,"study.hbu"),out aiHbuLevels,out aenumCodings);
			Assert.Equal(aiLevels,aiHbuLevels);
			Assert.Equal(ENUM_LEGACY_FILE_ATT_CODING.LE_ATT_CODING_LINEAR,aenumCodings[2]);
			foreach(var resp in listResp)
			{
				double[] adPw=resp.Utilities;
				// Each respondent's part-worths must keep the generating order: A rising, B
				// falling, C rising.
				Assert.True(adPw[0]<adPw[1]&&adPw[1]<adPw[2]&&adPw[3]>adPw[4]&&adPw[5]<adPw[6]&&adPw[6]<adPw[7],string.Join(" ",adPw));
				Assert.InRange(resp.Fit,0.5,1);
			}
			Assert.Equal(5,listResp.Count);
		}

		[Fact]
		public void FiltersDropTheRespondentsTheyNameAndTheReportSaysSo()
		{
			string strDir=TestFiles.NewFolder();
			IACAHBProject project=Study(strDir,new double[] { -1.5,0,1.5,1,-1,-1,0,1 },100,Enumerable.Repeat(new string[0],5).ToArray());
			// Respondent 4 fails the filter, respondent 5 has no demographics line.
			project.SetDemographicsFile(StudyFiles.Write(strDir,"demo.txt","1,1","2,1.0","3,1","4,2"));
			// Variable 1 equal to 1: respondent 2's "1.0" passes, respondent 4's 2 fails.
			project.AddRespondentFilter(new RespondentFilter { Variable=1,Comparator=RespondentFilterComparator.Equal,CompareValue=1 });
			project.SetUseRespondentFilter(true);
			project.Save();

			// The file reads alike whatever the machine's regional settings.
			var recorder=new Recorder();
			CultureInfo culture=CultureInfo.CurrentCulture;
			System.Threading.Thread.CurrentThread.CurrentCulture=new CultureInfo("de-DE");
			// Settings keeps the invariant culture, so Csv can parse the output.
			try { Assert.True(SOLLAZAProjectEstimation.EstimateProject(project.GetProjectFileName(),null,null,recorder,IntPtr.Zero,recorder,recorder,new Settings { Files=new[] { "csv" } })); }
			finally { System.Threading.Thread.CurrentThread.CurrentCulture=culture; }

			Assert.Equal(new[] { 1,2,3 },Csv(strDir).Keys.OrderBy(i => i));
			// Exactly one message, the report.
			Assert.Contains("Respondents dropped by the filters: 2",Assert.Single(recorder.Requests));
			Assert.StartsWith("Estimation Report",recorder.Requests[0]);
			Assert.Equal(MessageBoxIcon.Information,recorder.Icons[0]);
			// Every pushed status message was popped again.
			Assert.Equal(0,recorder.Depth);
			Assert.Equal(4,recorder.Series);
			// Both counts follow from the settings Study saved: 100 burn-in and 100 saved
			// iterations with a skip log of 50.
			Assert.Equal(4,recorder.Points);
		}

		[Fact]
		public void ConstrainedLevelsKeepThePriorsOrderAndUnacceptableLevelsGoBelow()
		{
			string strDir=TestFiles.NewFolder();
			// The pairs prefer A's and B's first levels; the ratings say the opposite. Only A is constrained.
			string[] astrPriors={ "ratings 1 2 3 1 2 1 2 3" };
			IACAHBProject project=Study(strDir,new double[] { 1.5,0,-1.5,1,-1,-1,0,1 },100,
				astrPriors,astrPriors,astrPriors,astrPriors.Concat(new[] { "unacceptable 3 3" }).ToArray());
			project.SetAttributeConstrained(0,true);
			// Asks for the draws file study.dra, which is not listed in Settings.Files.
			project.SetSaveRandomDraws(true);
			project.SetSkipDraws(2);
			project.Save();

			Assert.True(SOLLAZAProjectEstimation.EstimateProject(project.GetProjectFileName(),null,null,new Settings { Files=new[] { "csv","hbv","log","res" } }));

			Assert.Equal(new[] { "study.acd","study.csv","study.dra","study.hbv","study.log","study.res","study.sollaza" },Files(strDir));
			Assert.Equal(1+4*100,File.ReadAllLines(Path.Combine(strDir,"study.dra")).Length);
			foreach(var resp in Csv(strDir))
			{
				double[] adPw=resp.Value;
				// A's order follows the ratings against the pairs, with 1e-9 slack since
				// constrained levels may tie; B follows the pairs.
				Assert.True(adPw[0]<=adPw[1]+1e-9&&adPw[1]<=adPw[2]+1e-9&&adPw[3]>adPw[4],string.Join(" ",adPw));
				// For respondents 1 to 3, C's third level beats its second, as the pairs imply.
				// For respondent 4, the unacceptable level falls below C's lowest level (index 5).
				Assert.True(resp.Key<4?adPw[7]>adPw[6]:adPw[7]<adPw[5],string.Join(" ",adPw));
			}
		}

		[Fact]
		public void AnUnreadableDataFileMakesEstimationFail()
		{
			string strDir=TestFiles.NewFolder();
			IACAHBProject project=Study(strDir,new double[8],10,new[] { new string[0] });
			// After the header line comes an unknown keyword where an attribute line belongs, so
			// reading the data file throws.
			File.WriteAllText(project.GetDataFile(),"attributes 3\nnonsense\n");

			var recorder=new Recorder();
			Assert.False(SOLLAZAProjectEstimation.EstimateProject(project.GetProjectFileName(),null,null,recorder,IntPtr.Zero,recorder,recorder,new Settings { Files=new[] { "hbu" } }));
			// One error message and no report.
			Assert.Equal(MessageBoxIcon.Error,Assert.Single(recorder.Icons));
			Assert.False(File.Exists(Path.ChangeExtension(project.GetProjectFileName(),"hbu")));
		}
	}
}
