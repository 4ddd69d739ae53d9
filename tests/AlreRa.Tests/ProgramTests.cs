/*
 * Drives the program's windows through reflection. Field reads private fields, such as controls
 * and flags, and Handle calls private event handlers with the object as sender. Answering clicks
 * buttons on modal dialogs from a timer while an action runs. WriteData and ShowProject build a
 * small study and an open project form on it. SOLLAZAApplication.AppSettings is static, so the
 * tests that replace it point it at settings in a new folder first.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AlreRa.SOLLAZAProject;
using AlreRa.ZallaDex;
using SSI.Application;
using Xunit;

namespace AlreRa.Tests
{
	/// <summary>
	/// The program's windows on a display (Xvfb), driven through their own handlers.
	/// </summary>
	public class ProgramTests
	{
		/// <summary>
		/// Finds only instance members that are not public; a missing name makes GetField return
		/// null and the call fail.
		/// </summary>
		const BindingFlags Private=BindingFlags.Instance|BindingFlags.NonPublic;

		static T Field<T>(object o,string strName) { return (T)o.GetType().GetField(strName,Private).GetValue(o); }
		/// <summary>
		/// The object itself is passed as sender, with EventArgs.Empty.
		/// </summary>
		static void Handle(object o,string strHandler) { o.GetType().GetMethod(strHandler,Private).Invoke(o,new object[] { o,EventArgs.Empty }); }

		/// <summary>
		/// Runs action while a timer presses the button strAnswer on the modal forms it opens: under
		/// Mono a message box is a form, and timers go on ticking in its loop.
		/// </summary>
		static void Answering(string strAnswer,Action action)
		{
			var timer=new Timer { Interval=50 };
			timer.Tick+=delegate {
				// Snapshot with ToArray, since a click closes a form and changes OpenForms during
				// the loop.
				foreach(Form form in Application.OpenForms.Cast<Form>().Where(form => form.Modal).ToArray())
					foreach(Button button in form.Controls.OfType<Button>().Where(button => button.Text.Replace("&","")==strAnswer))
						button.PerformClick();
			};
			timer.Start();
			// Disposing stops the timer even if action throws, so later dialogs are not answered.
			try { action(); } finally { timer.Dispose(); }
		}

		/// <summary>study.acd: attributes of 3 and 2 levels; two respondents, the first with two calibration concepts.</summary>
		static string WriteData(string strDir)
		{
			// Respondent 1 answers 3 to a pair of left A1 B1 and right A3 B2. Its calibration
			// concepts are A1 B1 rated 75 and A3 B2 rated 50. Respondent 2 answers 7 to a one-item
			// pair, A2 against A3.
			return StudyFiles.Write(strDir,"study.acd",StudyFiles.Acd(new[] { new double[] { 1,2,3 },new double[] { 1,2 } },
				"respondent 1 0 0 0 0 0 0","ratings 3 2 1 2 1","pair 3 2 1 1 2 1 2 1 3 2 2",
				"calibration 0 0 75 2 1 1 2 1","calibration 0 0 50 2 1 3 2 2",
				"respondent 2 0 0 0 0 0 0","pair 7 1 1 2 1 1 3"));
		}

		/// <summary>A FormProject on a new project of study.acd, shown with its settings tabs loaded.</summary>
		static FormProject ShowProject(out IACAHBProject project)
		{
			project=SOLLAZAProjectFactory.CreateProject(new[] { WriteData(TestFiles.NewFolder()) },false,null);
			var form=new FormProject(project);
			form.Show();
			var tabs=Field<TabControl>(form,"tabcontrolProject");
			// Visits the tabs from last to first, pumping messages each time, and ends on the
			// first tab.
			for(int iTab=tabs.TabCount-1;iTab>=0;iTab--)
			{
				tabs.SelectedIndex=iTab;
				Application.DoEvents();
			}
			return form;
		}

		static int BurnIn(IACAHBProject project)
		{
			int iCurrent=0,iDefault=0,iMin=0,iMax=0;
			// Fills the current, default, minimum and maximum; only the current value is used.
			project.GetBurnInIterations(ref iCurrent,ref iDefault,ref iMin,ref iMax);
			return iCurrent;
		}

		static int Seed(IACAHBProject project)
		{
			int iCurrent=0,iDefault=0,iMin=0,iMax=0;
			((IAdvEstimationSettings)project).GetRandomSeed(ref iCurrent,ref iDefault,ref iMin,ref iMax);
			return iCurrent;
		}

		[Fact]
		public void SettingsTabsEditTheProjectAndRestoreItsDefaults()
		{
			IACAHBProject project;
			FormProject form=ShowProject(out project);
			var settings=Field<CtrlEstimationSettings>(form,"ctrlEstimationSettings");
			var adv=Field<CtrlAdvEstimationSettings>(form,"ctrlAdvEstimationSettings");
			Assert.False(Field<bool>(form,"bIsDirty"));

			// Typing alone updates the project, as the next asserts show.
			Field<TextBox>(settings,"textBoxBurnInIters").Text="500";
			Field<TextBox>(adv,"textBoxRandomSeed").Text="7";
			Assert.Equal(500,BurnIn(project));
			Assert.Equal(7,Seed(project));
			var summary=Field<Label>(adv,"lblAdvancedSummary");
			Field<CheckBox>(adv,"checkBoxImportances").Checked=false;
			Assert.Contains("importances equal",summary.Text);
			Assert.True(project.GetDirtyStatus());
			// The title shows " *" only after the update tick, called here directly.
			Handle(form,"timerUpdate_Tick");
			Assert.EndsWith(" *",form.Text);

			// No keeps the settings; Yes restores the defaults, in the project too.
			Answering("No",() => Handle(settings,"btRestoreDefaults_Click"));
			Assert.Equal(500,BurnIn(project));
			Answering("Yes",() => Handle(settings,"btRestoreDefaults_Click"));
			// Each settings tab has its own restore; together they give a burn-in of 10000 and a
			// seed of 1.
			Answering("Yes",() => Handle(adv,"btRestoreDefaults_Click"));
			Assert.Equal(10000,BurnIn(project));
			Assert.Equal("10000",Field<TextBox>(settings,"textBoxBurnInIters").Text);
			Assert.Equal(1,Seed(project));
			Assert.DoesNotContain("importances",summary.Text);

			// Yes to saving on close, and the save fails: the form stays open with its edits.
			File.Delete(project.GetProjectFileName());
			// A folder at the project file's path makes the save fail.
			Directory.CreateDirectory(project.GetProjectFileName());
			// Both timers run at once: the outer one answers Yes to saving and the inner one
			// answers OK to the failure message.
			Answering("Yes",() => Answering("OK",() => form.Close()));
			Assert.False(form.IsDisposed);
			Assert.True(Field<bool>(form,"bIsDirty"));
			form.Dispose();
		}

		static string Errors(FormProject form)
		{
			// Takes each row's last column.
			return string.Join("\n",Field<ListView>(form,"viewErrors").Items.Cast<ListViewItem>().Select(item => item.SubItems[item.SubItems.Count-1].Text));
		}

		[Fact]
		public void TheErrorListDisablesEstimateWhileTheProjectHasAnError()
		{
			IACAHBProject project;
			FormProject form=ShowProject(out project);
			var box=Field<TextBox>(Field<CtrlEstimationSettings>(form,"ctrlEstimationSettings"),"textBoxBurnInIters");
			var button=Field<Button>(form,"btEstimate");

			// A burn-in the project reports as an error, shown in the list.
			box.Text="2000000";
			// Called directly instead of waiting for the timer.
			Handle(form,"timerQueryError_Tick");
			Assert.False(button.Enabled);
			Assert.False(Field<MenuItem>(form,"menuItemAnalysisEstimate").Enabled);
			Assert.Contains("2000000",Errors(form));

			box.Text="500";
			Handle(form,"timerQueryError_Tick");
			Assert.True(button.Enabled);
			Assert.DoesNotContain("2000000",Errors(form));
			form.Dispose();
		}

		[Fact]
		public void PreferencesOkWritesTheSettingsAndTheySurviveAReload()
		{
			string strFile=Path.Combine(TestFiles.NewFolder(),"AlreRa","settings.txt");
			// Replaces the static settings with ones kept in a new folder.
			SOLLAZAApplication.AppSettings=new ACAHBSettings(strFile);
			// The defaults: HBU, CSV and LOG; a file type is named with or without its dot, in any case.
			Assert.Equal(new[] { true,true,false,false,true,false },SOLLAZAApplication.AppSettings.Include);
			Assert.True(SOLLAZAApplication.AppSettings.ShouldWriteExt(".Hbu"));

			var form=new FormPreferences();
			form.Show();
			// The surrounding blanks are gone after the reload.
			Field<TextBox>(form,"textBoxProjectFolder").Text=" /data ";
			Field<CheckBox>(form,"ckLOG").Checked=false;
			Field<CheckBox>(form,"ckRES").Checked=true;
			Field<CheckBox>(form,"ckXML").Checked=true;
			Field<RadioButton>(form,"rdGraphExpAverages").Checked=true;
			Field<ComboBox>(form,"cbStartupOption").SelectedIndex=(int)StartupOption.OpenLastProject;
			Field<CheckBox>(form,"ckAutoMemManagement").Checked=false;
			Field<SSI.Forms.Controls.FontSelectionView>(form,"viewFontSelector").Font=new Font(FontFamily.GenericMonospace,12f,FontStyle.Bold);
			Field<SSI.Forms.Controls.CSVCulturePicker>(form,"pickLocale").CurrentCulture=System.Globalization.CultureInfo.GetCultureInfo("de-DE");
			// Set through reflection; after the reload, Sizes carries it as its second entry.
			form.GetType().GetField("iCurFileSize",Private).SetValue(form,20);
			Field<Button>(form,"btOK").PerformClick();
			Assert.Equal(DialogResult.OK,form.DialogResult);
			form.Dispose();

			// A new instance on the same file reads back what OK wrote.
			var reloaded=new ACAHBSettings(strFile);
			Assert.Equal("/data",reloaded.ProjectFolder);
			Assert.Equal(new[] { true,true,false,false,false,true },reloaded.Include);
			Assert.False(reloaded.ShouldWriteExt("log"));
			Assert.True(reloaded.ShouldWriteExt("xml"));
			Assert.Equal(GraphData.ExponentialAverages,reloaded.GraphData);
			Assert.Equal(StartupOption.OpenLastProject,reloaded.StartupOption);
			Assert.Equal(MemoryManagementScheme.Manual,reloaded.MemoryScheme);
			Assert.Equal(new[] { 32,20,32 },reloaded.Sizes);
			Assert.Equal(12f,reloaded.DataEditorFont.SizeInPoints);
			Assert.True(reloaded.DataEditorFont.Bold);
			// GetSetting by name returns the same font as the property.
			Assert.Equal(reloaded.DataEditorFont,reloaded.GetSetting("DataEditorFont"));
			Assert.Equal("de-DE",reloaded.CurrentCulture.Name);
		}

		[Fact]
		public void CalibratingFromTheDialogWritesTheCalibFileAndShowsTheReport()
		{
			IACAHBProject project=SOLLAZAProjectFactory.CreateProject(new[] { WriteData(TestFiles.NewFolder()) },false,null);
			// The upper-case extension and five values per array, one per level of the 3+2 levels.
			string strHbu=StudyFiles.Write(project.GetProjectPath(),"study.HBU",StudyFiles.Hbu(new[] { 3,2 },new double[] { 1,0,-1,0.5,-0.5 },new double[] { 2,1,0,-1,1 }));
			var form=new FormUtilityCalibrate();
			form.Project=project;
			form.Show();
			Field<TextBox>(form,"textBoxHbu").Text=strHbu;
			// Calibrating writes study_calib.hbu beside the project, closes the dialog and opens
			// exactly one report naming the file.
			Field<Button>(form,"btCalibrate").PerformClick();

			Assert.True(File.Exists(Path.Combine(project.GetProjectPath(),"study_calib.hbu")));
			Assert.True(form.IsDisposed);
			var report=Application.OpenForms.OfType<SSI.Forms.TextReportForm>().Single();
			Assert.Contains("study_calib.hbu",report.Text);
			report.Dispose();
		}

		[Fact]
		public void NewProjectTakesTheImportFilesOfItsNameAndEachProjectOpensOnce()
		{
			string strDir=TestFiles.NewFolder();
			SOLLAZAApplication.AppSettings=new ACAHBSettings(Path.Combine(strDir,"settings.txt"));
			string strMissing=Path.Combine(strDir,"gone.sollaza");
			// The list starts with a project path that does not exist.
			SOLLAZAApplication.AppSettings.MostRecentlyUsed=new[] { strMissing };
			string strAcd=WriteData(strDir);
			// study.ACA shares the data file's name, so its labels are imported; other.ord does
			// not, so no attribute gets constrained.
			StudyFiles.Write(strDir,"study.ACA","attribute Brand","level A","level B","level C","attribute Price","level Low","level High");
			StudyFiles.Write(strDir,"other.ord","constrain 1");
			var main=new FormMain();
			main.Show();

			main.NewProject(strAcd);
			var form=main.MdiChildren.OfType<FormProject>().Single();
			IACAHBProject project=Field<IACAHBProject>(form,"IProject");
			Assert.Equal("Brand",project.GetAttributeLabel(0));
			Assert.Equal(0,project.GetConstrainedAttCount());
			string strProject=Path.Combine(strDir,"study.sollaza");
			// The new project goes first, ahead of the existing entry.
			Assert.Equal(new[] { strProject,strMissing },SOLLAZAApplication.AppSettings.MostRecentlyUsed);

			main.OpenProject(strProject);
			// Opening a project that is already open adds no second window.
			Assert.Single(main.MdiChildren);
			// A recent project that is gone is said and dropped.
			Answering("OK",() => main.OpenProject(strMissing));
			Assert.Equal(new[] { strProject },SOLLAZAApplication.AppSettings.MostRecentlyUsed);
			form.Dispose();
			main.Dispose();
		}
	}
}
