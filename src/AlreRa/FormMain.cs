/*
 * Main MDI window that creates and opens projects, each shown in a FormProject child, and keeps
 * the recent-projects list in AppSettings. NewProject and OpenProject first call FindProjectForm,
 * which compares full paths ignoring case, so a project is never shown twice. ShowProject creates
 * the child and moves the project's file to the top of the recent list through AddRecentProject.
 * When the window is first shown, the startup option chooses whether to reopen the last project or
 * show the open or new dialog. The Recent Projects submenu is rebuilt from the settings each time
 * it pops up.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using SSI.Application;

using AlreRa.SOLLAZAProject;

namespace AlreRa
{
	/// <summary>
	/// The MDI parent: creates and opens projects, each in a FormProject, whose menu merges into
	/// this one (its File items at MergeOrder 1, Edit 1, Analysis 2, Tools 3).
	/// </summary>
	public class FormMain : Form
	{
		#region Fields
		private System.Windows.Forms.MainMenu menuMain;
		private System.Windows.Forms.MenuItem menuItemFile;
		private System.Windows.Forms.MenuItem menuItemFileNew;
		private System.Windows.Forms.MenuItem menuItemFileOpen;
		private System.Windows.Forms.MenuItem menuItemFileRecent;
		private System.Windows.Forms.MenuItem menuItemFileSeparator;
		private System.Windows.Forms.MenuItem menuItemFileExit;
		private System.Windows.Forms.MenuItem menuItemTools;
		private System.Windows.Forms.MenuItem menuItemToolsPreferences;
		private System.Windows.Forms.MenuItem menuItemWindow;
		private System.ComponentModel.IContainer components;
		#endregion

		#region Constructors
		public FormMain()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.menuMain = new System.Windows.Forms.MainMenu(this.components);
			this.menuItemFile = new System.Windows.Forms.MenuItem();
			this.menuItemFileNew = new System.Windows.Forms.MenuItem();
			this.menuItemFileOpen = new System.Windows.Forms.MenuItem();
			this.menuItemFileRecent = new System.Windows.Forms.MenuItem();
			this.menuItemFileSeparator = new System.Windows.Forms.MenuItem();
			this.menuItemFileExit = new System.Windows.Forms.MenuItem();
			this.menuItemTools = new System.Windows.Forms.MenuItem();
			this.menuItemToolsPreferences = new System.Windows.Forms.MenuItem();
			this.menuItemWindow = new System.Windows.Forms.MenuItem();
			// 
			// menuMain
			// 
			this.menuMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItemFile,
				this.menuItemTools,
				this.menuItemWindow});
			// 
			// menuItemFile
			// 
			this.menuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItemFileNew,
				this.menuItemFileOpen,
				this.menuItemFileRecent,
				this.menuItemFileSeparator,
				this.menuItemFileExit});
			this.menuItemFile.MergeType = System.Windows.Forms.MenuMerge.MergeItems;
			this.menuItemFile.Text = "&File";
			// 
			// menuItemFileNew
			// 
			this.menuItemFileNew.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.menuItemFileNew.Text = "&New Project...";
			this.menuItemFileNew.Click += new System.EventHandler(this.menuItemFileNew_Click);
			// 
			// menuItemFileOpen
			// 
			this.menuItemFileOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.menuItemFileOpen.Text = "&Open Project...";
			this.menuItemFileOpen.Click += new System.EventHandler(this.menuItemFileOpen_Click);
			// 
			// menuItemFileRecent
			// 
			this.menuItemFileRecent.MenuItems.Add("(none)");
			this.menuItemFileRecent.Text = "&Recent Projects";
			this.menuItemFileRecent.Popup += new System.EventHandler(this.menuItemFileRecent_Popup);
			// 
			// menuItemFileSeparator
			// 
			this.menuItemFileSeparator.MergeOrder = 2;
			this.menuItemFileSeparator.Text = "-";
			// 
			// menuItemFileExit
			// 
			this.menuItemFileExit.MergeOrder = 2;
			this.menuItemFileExit.Text = "E&xit";
			this.menuItemFileExit.Click += new System.EventHandler(this.menuItemFileExit_Click);
			// 
			// menuItemTools
			// 
			this.menuItemTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItemToolsPreferences});
			this.menuItemTools.MergeOrder = 3;
			this.menuItemTools.MergeType = System.Windows.Forms.MenuMerge.MergeItems;
			this.menuItemTools.Text = "&Tools";
			// 
			// menuItemToolsPreferences
			// 
			this.menuItemToolsPreferences.MergeOrder = 1;
			this.menuItemToolsPreferences.Text = "&Preferences...";
			this.menuItemToolsPreferences.Click += new System.EventHandler(this.menuItemToolsPreferences_Click);
			// 
			// menuItemWindow
			// 
			this.menuItemWindow.MdiList = true;
			this.menuItemWindow.MergeOrder = 4;
			this.menuItemWindow.Text = "&Window";
			// 
			// FormMain
			// 
			this.ClientSize = new System.Drawing.Size(1000, 720);
			this.IsMdiContainer = true;
			this.Menu = this.menuMain;
			this.Name = "FormMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "AlreRa";
			this.Shown += new System.EventHandler(this.FormMain_Shown);
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Methods
		public Font GetDataEditorFont()
		{
			return SOLLAZAApplication.AppSettings.DataEditorFont;
		}

		/// <summary>
		/// Creates a project from strDataFile and the import files beside it that share its name,
		/// and opens it.
		/// </summary>
		public void NewProject(string strDataFile)
		{
			// The project's file name is derived from the data file's name, and that name is used
			// for the open and exists checks.
			string strProjectFile = SOLLAZAProjectInfo.CreateProjectFileName(strDataFile);
			FormProject formOpen = FindProjectForm(strProjectFile);
			if(formOpen != null)
			{
				MessageBox.Show(this, "The project '" + strProjectFile + "' is open.  Close it before creating it again.", "New Project", MessageBoxButtons.OK, MessageBoxIcon.Information);
				formOpen.Activate();
				return;
			}
			// The replace question is asked only when the file exists; answering No leaves the
			// existing project untouched.
			if(File.Exists(strProjectFile) &&
				MessageBox.Show(this, "The project '" + strProjectFile + "' already exists.  Do you want to replace it?", "New Project", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				return;

			// the import files: same folder and name, one of the optional extensions (any case)
			string strName = Path.GetFileNameWithoutExtension(strDataFile);
			// Path.GetExtension returns the extension with its leading dot, and that is the form
			// each entry is compared against.
			string[] astrExtensions = ImportFileInfoFactory.CreateImportFileInfo().GetOptionalExtensions();
			List<string> listFiles = new List<string>();
			// The data file always comes first in the array passed to CreateProject, ahead of any
			// matches.
			listFiles.Add(strDataFile);
			// GetFullPath lets a bare name such as "survey.dat" still yield a folder. For
			// "C:\d\Survey.dat" with ".txt" among the extensions, "C:\d\survey.TXT" matches but
			// "survey2.txt" does not.
			listFiles.AddRange(Directory.GetFiles(Path.GetDirectoryName(Path.GetFullPath(strDataFile))).Where(strFile =>
				string.Equals(Path.GetFileNameWithoutExtension(strFile), strName, StringComparison.OrdinalIgnoreCase) &&
				astrExtensions.Any(strExt => string.Equals(Path.GetExtension(strFile), strExt, StringComparison.OrdinalIgnoreCase))));

			try
			{
				this.Cursor = Cursors.WaitCursor;
				ShowProject(SOLLAZAProjectFactory.CreateProject(listFiles.ToArray(), false, null));
			}
			catch(Exception ex)
			{
				MessageBox.Show(this, ex.Message, "New Project", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				// Runs on success and on failure, so the wait cursor never stays up.
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Opens the project file, or activates it when it is open already.
		/// </summary>
		public void OpenProject(string strProjectFile)
		{
			FormProject formOpen = FindProjectForm(strProjectFile);
			if(formOpen != null)
			{
				formOpen.Activate();
				// Reopening a project that is already open still moves it to the top of the recent
				// list.
				AddRecentProject(strProjectFile);
				return;
			}
			if(!File.Exists(strProjectFile))
			{
				MessageBox.Show(this, "The project '" + strProjectFile + "' could not be found.", "Open Project", MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Drops the missing entry from the recent list by exact string match; the entries
				// written by AddRecentProject are full paths.
				SOLLAZAApplication.AppSettings.MostRecentlyUsed = SOLLAZAApplication.AppSettings.MostRecentlyUsed.Where(strFile => strFile != strProjectFile).ToArray();
				return;
			}

			try
			{
				this.Cursor = Cursors.WaitCursor;
				ShowProject(SOLLAZAProjectFactory.OpenProject(strProjectFile));
			}
			catch(Exception ex)
			{
				MessageBox.Show(this, ex.Message, "Open Project", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}

		private void ShowProject(IACAHBProject IProject)
		{
			FormProject form = new FormProject(IProject);
			form.MdiParent = this;
			form.Show();
			// The recent list records the file name the project reports, not the path that was
			// passed in.
			AddRecentProject(IProject.GetProjectFileName());
		}

		private FormProject FindProjectForm(string strProjectFile)
		{
			// Both sides are made full paths, so relative and absolute forms of the same file
			// match.
			string strFullName = Path.GetFullPath(strProjectFile);
			return this.MdiChildren.OfType<FormProject>().FirstOrDefault(form =>
				string.Equals(Path.GetFullPath(form.ProjectFileName), strFullName, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// Puts the project at the top of the recent projects.
		/// </summary>
		private void AddRecentProject(string strProjectFile)
		{
			string strFullName = Path.GetFullPath(strProjectFile);
			// Removes any earlier copy and puts the path first: [B, A, C] with A added becomes [A,
			// B, C]. This method never trims the list.
			SOLLAZAApplication.AppSettings.MostRecentlyUsed = new string[] { strFullName }.Concat(
				SOLLAZAApplication.AppSettings.MostRecentlyUsed.Where(strFile => strFile != strFullName)).ToArray();
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Does what the startup preference says.
		/// </summary>
		private void FormMain_Shown(object sender, EventArgs e)
		{
			// Any other startup option does nothing.
			switch(SOLLAZAApplication.AppSettings.StartupOption)
			{
				case StartupOption.OpenLastProject:
					string[] astrRecent = SOLLAZAApplication.AppSettings.MostRecentlyUsed;
					// Does nothing when the recent list is empty.
					if(astrRecent.Length > 0)
						OpenProject(astrRecent[0]);
					break;
				case StartupOption.ShowOpenProjectDialog:
					// The handlers are called directly, so startup goes through the same dialogs
					// as the menu.
					menuItemFileOpen_Click(this, EventArgs.Empty);
					break;
				case StartupOption.ShowNewProjectDialog:
					menuItemFileNew_Click(this, EventArgs.Empty);
					break;
			}
		}

		private void menuItemFileNew_Click(object sender, EventArgs e)
		{
			string strFile = AskForFile(SOLLAZAProjectInfo.DataFileFilter, "New Project: choose the respondent data file");
			if(strFile != null)
				NewProject(strFile);
		}

		private void menuItemFileOpen_Click(object sender, EventArgs e)
		{
			string strFile = AskForFile(SOLLAZAProjectInfo.FileFilter, "Open Project");
			if(strFile != null)
				OpenProject(strFile);
		}

		/// <summary>
		/// The file the user picks, starting in the project folder when one is set; null when cancelled.
		/// </summary>
		private string AskForFile(string strFilter, string strTitle)
		{
			OpenFileDialog dlgOpen = new OpenFileDialog();
			dlgOpen.Filter = strFilter;
			dlgOpen.Title = strTitle;
			// An empty folder setting leaves the dialog at its default folder.
			if(SOLLAZAApplication.AppSettings.ProjectFolder.Length > 0)
				dlgOpen.InitialDirectory = SOLLAZAApplication.AppSettings.ProjectFolder;
			// Restores the process's current directory when the dialog closes, so relative paths
			// are still resolved against the folder they were before.
			dlgOpen.RestoreDirectory = true;
			return dlgOpen.ShowDialog(this) == DialogResult.OK ? dlgOpen.FileName : null;
		}

		/// <summary>
		/// Lists the recent projects each time the submenu opens. A merged menu holds a copy of
		/// this item, so the items are rebuilt on the item that opens.
		/// </summary>
		private void menuItemFileRecent_Popup(object sender, EventArgs e)
		{
			// The sender is the item that opened, which may be the merged copy rather than
			// menuItemFileRecent.
			MenuItem menuRecent = (MenuItem)sender;
			menuRecent.MenuItems.Clear();
			string[] astrRecent = SOLLAZAApplication.AppSettings.MostRecentlyUsed;
			for(int i = 0; i < astrRecent.Length; i++)
			{
				string strProjectFile = astrRecent[i];
				// strProjectFile is declared inside the loop, so each delegate captures its own
				// path. "&1 C:\p\a.proj" gives the first item the accelerator 1.
				menuRecent.MenuItems.Add(string.Format("&{0} {1}", i + 1, strProjectFile), delegate { OpenProject(strProjectFile); });
			}
			// With no recent projects, a single disabled "(none)" entry is shown.
			if(astrRecent.Length == 0)
				menuRecent.MenuItems.Add("(none)").Enabled = false;
		}

		private void menuItemFileExit_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void menuItemToolsPreferences_Click(object sender, EventArgs e)
		{
			// The using block disposes the modal form once it closes.
			using(FormPreferences form = new FormPreferences())
				form.ShowDialog(this);
		}
		#endregion
	}
}
