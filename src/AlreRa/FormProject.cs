/*
 * Hosts one project as an MDI child and lets the user edit its notes, respondent and demographics
 * file paths, attributes, levels, coding methods and estimation settings, writing each change
 * straight into IProject. Every edit handler ORs the project setter's boolean result into bIsDirty
 * and sets bEventOccurred. A 2500 ms timer then re-queries the project for errors, fills
 * viewErrors, and enables or disables estimation. A second timer keeps the title showing the
 * project file name plus an unsaved marker. Load must run after the project-taking constructor,
 * because it fills every control from IProject. Save and SaveAs are the only places that reset
 * bIsDirty, and estimation first forces a save.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using SSI.Data.Conjoint;
using SSI.Application;
using SSI.Application.Licensing;
using SSI.Forms;
using SSI.Forms.Controls;

using AlreRa.ZallaDex;
using AlreRa.SOLLAZAProject;

using ZallaDex = AlreRa.ZallaDex;
using SOLLAZAProject = AlreRa.SOLLAZAProject;

namespace AlreRa
{
	/// <summary>
	/// MDI child window that edits one project. Every edit goes straight into IProject; bIsDirty
	/// tracks unsaved changes and bEventOccurred requests a fresh error check.
	/// </summary>
	public class FormProject : Form, IInterfaceRequest
	{
		#region Constructors
		/// <summary>
		/// Leaves IProject null. ProjectFileName and the error check allow that, but the other
		/// handlers call IProject directly.
		/// </summary>
		public FormProject()
		{   
			// Required for Windows Form Designer support
			InitializeComponent();
			IProject = null;
		}
		/// <summary>
		/// IProj must be non-null. GetDirtyStatus is called on it right away, and Load later reads
		/// it without any checks.
		/// </summary>
		public FormProject(AlreRa.SOLLAZAProject.IACAHBProject IProj)
		{   
			// Required for Windows Form Designer support
			InitializeComponent();
			IProject = IProj;

			// The form starts with the project's own dirty status rather than assuming a clean
			// project.
			bIsDirty = IProject.GetDirtyStatus();
		}
		#endregion

		#region Fields
		private System.Windows.Forms.TabControl tabcontrolProject;
      private System.Windows.Forms.MainMenu menuProject;
      private System.Windows.Forms.MenuItem menuItemFile;
      private System.Windows.Forms.MenuItem menuItemFileSave;
      private System.Windows.Forms.MenuItem menuItemFileSaveAs;
      private System.Windows.Forms.MenuItem menuItemFileClose;
      private System.Windows.Forms.MenuItem menuItemAnalysis;
      private System.Windows.Forms.MenuItem menuItemAnalysisEstimate;
      private System.Windows.Forms.MenuItem menuItemEdit;
      private StatusStripEx statusProject;
      private System.Windows.Forms.RichTextBox richTextBoxNotes;
		private System.Windows.Forms.TabPage tabPageAttributes;
		private System.Windows.Forms.ColumnHeader columnHeaderName;
		private System.Windows.Forms.ContextMenu contextMenuAttView;
		private System.Windows.Forms.TabPage tabPageData;
		private System.Windows.Forms.GroupBox groupBoxRespData;
		private System.Windows.Forms.TextBox textBoxDataFile;
		private System.Windows.Forms.Button btBrowseDataFile;
		private System.Windows.Forms.Label lblRespDataFile;
		private System.Windows.Forms.Button btOpenDataFile;
		private System.Windows.Forms.Button btDataStatistics;
		private System.Windows.Forms.Timer timerUpdate;
		private ZallaDex.CtrlListViewEx listViewAttributes;
		private System.Windows.Forms.MenuItem menuItemAddAttribute;
		private System.Windows.Forms.MenuItem menuItemRemoveAttribute;
		private System.Windows.Forms.MenuItem menuItemChangeCodingMethod;
		private System.Windows.Forms.MenuItem menuItemCodingPartWorth;
		private System.Windows.Forms.MenuItem menuItemCodingLinear;
		private System.Windows.Forms.MenuItem menuItemCodingUserSpecified;
		private System.Windows.Forms.MenuItem menuItemCodingExcluded;
		private System.Windows.Forms.GroupBox groupBoxLevelInfo;
		private ZallaDex.CtrlListViewEx listViewLevelInfo;
		private System.Windows.Forms.ColumnHeader columnHeaderLevelLabel;
		private System.Windows.Forms.ColumnHeader columnHeaderLevelValue;
		private System.Windows.Forms.ContextMenu contextMenuLevelView;
		private System.Windows.Forms.MenuItem menuItemAddLevel;
		private System.Windows.Forms.MenuItem menuItemRemoveLevel;
		private System.Windows.Forms.Label lblNoAttSelected;
		private System.Windows.Forms.Label lblUserSpecifiedAtt;
		private System.Windows.Forms.TabPage tabPageEstimationSettings;
		private System.Windows.Forms.TabPage tabPageAdvEstimationSettings;
      private ZallaDex.FileNameTextBoxExtender fileNameTextBoxExtender;
      private System.Windows.Forms.GroupBox groupBoxNotes;
      private System.Windows.Forms.GroupBox groupBoxEstimation;
      private System.Windows.Forms.Button btEstimate;
      private System.Windows.Forms.Label lblEstimationSummary;
      private System.Windows.Forms.Timer timerQueryError;
      private System.Windows.Forms.TabPage tabPageHome;
      private System.Windows.Forms.Panel panelAtts;
      private System.Windows.Forms.Splitter splitterAtts;
      private System.Windows.Forms.Label lblAttInfo;
      private System.Windows.Forms.MenuItem menuItemEditViewDataFile;
      private System.Windows.Forms.MenuItem menuItemEditAttLabel;
      private System.Windows.Forms.MenuItem menuItemEditLevelLabel;
      private System.Windows.Forms.MenuItem menuItemTools;
      private System.Windows.Forms.MenuItem menuItemToolsCalibrate;
      private System.Windows.Forms.MenuItem menuItemBuildAttributeTable;
      private System.Windows.Forms.MenuItem menuItemChangeAllCodings;
      private System.Windows.Forms.MenuItem menuItemAllPartWorth;
      private System.Windows.Forms.MenuItem menuItemAllLinear;
      private System.Windows.Forms.MenuItem menuItemAllUserSpecified;
      private System.Windows.Forms.MenuItem menuItemAllExcluded;
      private System.Windows.Forms.GroupBox groupBoxDemographicsFile;
      private System.Windows.Forms.Label lblDemographicsFile;
      private System.Windows.Forms.Button btDemographicsFile;
      private System.Windows.Forms.TextBox textBoxDemographicsFile;
      /// <summary>
      /// This control and ctrlAdvEstimationSettings get the project in Load. They report their own
      /// edits back through DirtyChanged rather than through this form's handlers.
      /// </summary>
      private CtrlEstimationSettings ctrlEstimationSettings;
      private CtrlAdvEstimationSettings ctrlAdvEstimationSettings;
      /// <summary>
      /// timerQueryError_Tick rebuilds this list from the project's error query whenever
      /// bEventOccurred is set.
      /// </summary>
      private ErrorChecklistView viewErrors;
		/// <summary>
		/// Every handler reads and writes the project through this reference. The two list views
		/// hold only display copies, whose row indices must match the project's attribute and level
		/// indices.
		/// </summary>
		private AlreRa.SOLLAZAProject.IACAHBProject IProject;
		/// <summary>
		/// This flag drives the " *" in the title and the save prompts in FormProject_Closing and
		/// btEstimate_Click. Edits only ever set it, and Save or SaveAs replace it.
		/// </summary>
		private bool bIsDirty;
		private bool bQueryLock;
		/// <summary>
		/// Holds the level value column's last nonzero width while the column is hidden for
		/// non-Linear codings. Load seeds it.
		/// </summary>
		private int iCachedLevelValueColumnWidth;
		/// <summary>
		/// Starts true so that the first error-timer tick after the form opens runs a check without
		/// waiting for an edit.
		/// </summary>
		private bool bEventOccurred = true;
		private System.ComponentModel.IContainer components;

		#endregion

		#region Properties
		/// <summary>
		/// Returns null when there is no project. The close and estimate prompts put this name into
		/// their message text.
		/// </summary>
		public string ProjectFileName
		{
			get
			{
				if(IProject == null)
					return null;
				return IProject.GetProjectFileName();
			}
		}
		#endregion

		#region Methods
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormProject));
         this.tabcontrolProject = new System.Windows.Forms.TabControl();
         this.tabPageHome = new System.Windows.Forms.TabPage();
         this.groupBoxEstimation = new System.Windows.Forms.GroupBox();
         this.viewErrors = new SSI.Forms.Controls.ErrorChecklistView();
         this.lblEstimationSummary = new System.Windows.Forms.Label();
         this.btEstimate = new System.Windows.Forms.Button();
         this.groupBoxNotes = new System.Windows.Forms.GroupBox();
         this.richTextBoxNotes = new System.Windows.Forms.RichTextBox();
         this.tabPageData = new System.Windows.Forms.TabPage();
         this.groupBoxDemographicsFile = new System.Windows.Forms.GroupBox();
         this.lblDemographicsFile = new System.Windows.Forms.Label();
         this.btDemographicsFile = new System.Windows.Forms.Button();
         this.textBoxDemographicsFile = new System.Windows.Forms.TextBox();
         this.groupBoxRespData = new System.Windows.Forms.GroupBox();
         this.lblRespDataFile = new System.Windows.Forms.Label();
         this.btBrowseDataFile = new System.Windows.Forms.Button();
         this.textBoxDataFile = new System.Windows.Forms.TextBox();
         this.btOpenDataFile = new System.Windows.Forms.Button();
         this.btDataStatistics = new System.Windows.Forms.Button();
         this.tabPageAttributes = new System.Windows.Forms.TabPage();
         this.lblAttInfo = new System.Windows.Forms.Label();
         this.panelAtts = new System.Windows.Forms.Panel();
         this.groupBoxLevelInfo = new System.Windows.Forms.GroupBox();
         this.listViewLevelInfo = new AlreRa.ZallaDex.CtrlListViewEx();
         this.columnHeaderLevelLabel = new System.Windows.Forms.ColumnHeader();
         this.columnHeaderLevelValue = new System.Windows.Forms.ColumnHeader();
         this.contextMenuLevelView = new System.Windows.Forms.ContextMenu();
         this.menuItemAddLevel = new System.Windows.Forms.MenuItem();
         this.menuItemRemoveLevel = new System.Windows.Forms.MenuItem();
         this.menuItemEditLevelLabel = new System.Windows.Forms.MenuItem();
         this.lblNoAttSelected = new System.Windows.Forms.Label();
         this.lblUserSpecifiedAtt = new System.Windows.Forms.Label();
         this.splitterAtts = new System.Windows.Forms.Splitter();
         this.listViewAttributes = new AlreRa.ZallaDex.CtrlListViewEx();
         this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
         this.contextMenuAttView = new System.Windows.Forms.ContextMenu();
         this.menuItemAddAttribute = new System.Windows.Forms.MenuItem();
         this.menuItemRemoveAttribute = new System.Windows.Forms.MenuItem();
         this.menuItemEditAttLabel = new System.Windows.Forms.MenuItem();
         this.menuItemChangeCodingMethod = new System.Windows.Forms.MenuItem();
         this.menuItemCodingPartWorth = new System.Windows.Forms.MenuItem();
         this.menuItemCodingLinear = new System.Windows.Forms.MenuItem();
         this.menuItemCodingUserSpecified = new System.Windows.Forms.MenuItem();
         this.menuItemCodingExcluded = new System.Windows.Forms.MenuItem();
         this.menuItemChangeAllCodings = new System.Windows.Forms.MenuItem();
         this.menuItemAllPartWorth = new System.Windows.Forms.MenuItem();
         this.menuItemAllLinear = new System.Windows.Forms.MenuItem();
         this.menuItemAllUserSpecified = new System.Windows.Forms.MenuItem();
         this.menuItemAllExcluded = new System.Windows.Forms.MenuItem();
         this.menuItemBuildAttributeTable = new System.Windows.Forms.MenuItem();
         this.tabPageEstimationSettings = new System.Windows.Forms.TabPage();
         this.ctrlEstimationSettings = new CtrlEstimationSettings();
         this.tabPageAdvEstimationSettings = new System.Windows.Forms.TabPage();
         this.ctrlAdvEstimationSettings = new CtrlAdvEstimationSettings();
         this.menuProject = new System.Windows.Forms.MainMenu(this.components);
         this.menuItemFile = new System.Windows.Forms.MenuItem();
         this.menuItemFileSave = new System.Windows.Forms.MenuItem();
         this.menuItemFileSaveAs = new System.Windows.Forms.MenuItem();
         this.menuItemFileClose = new System.Windows.Forms.MenuItem();
         this.menuItemEdit = new System.Windows.Forms.MenuItem();
         this.menuItemEditViewDataFile = new System.Windows.Forms.MenuItem();
         this.menuItemAnalysis = new System.Windows.Forms.MenuItem();
         this.menuItemAnalysisEstimate = new System.Windows.Forms.MenuItem();
         this.menuItemTools = new System.Windows.Forms.MenuItem();
         this.menuItemToolsCalibrate = new System.Windows.Forms.MenuItem();
         this.statusProject = new SSI.Forms.Controls.StatusStripEx();
         this.timerUpdate = new System.Windows.Forms.Timer(this.components);
         this.fileNameTextBoxExtender = new ZallaDex.FileNameTextBoxExtender(this.components);
         this.timerQueryError = new System.Windows.Forms.Timer(this.components);
         this.tabcontrolProject.SuspendLayout();
         this.tabPageHome.SuspendLayout();
         this.groupBoxEstimation.SuspendLayout();
         this.groupBoxNotes.SuspendLayout();
         this.tabPageData.SuspendLayout();
         this.groupBoxDemographicsFile.SuspendLayout();
         this.groupBoxRespData.SuspendLayout();
         this.tabPageAttributes.SuspendLayout();
         this.panelAtts.SuspendLayout();
         this.groupBoxLevelInfo.SuspendLayout();
         this.tabPageEstimationSettings.SuspendLayout();
         this.tabPageAdvEstimationSettings.SuspendLayout();
         this.SuspendLayout();
         // 
         // tabcontrolProject
         // 
         this.tabcontrolProject.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.tabcontrolProject.Controls.Add(this.tabPageHome);
         this.tabcontrolProject.Controls.Add(this.tabPageData);
         this.tabcontrolProject.Controls.Add(this.tabPageAttributes);
         this.tabcontrolProject.Controls.Add(this.tabPageEstimationSettings);
         this.tabcontrolProject.Controls.Add(this.tabPageAdvEstimationSettings);
         this.tabcontrolProject.Location = new System.Drawing.Point(0, 0);
         this.tabcontrolProject.Name = "tabcontrolProject";
         this.tabcontrolProject.SelectedIndex = 0;
         this.tabcontrolProject.ShowToolTips = true;
         this.tabcontrolProject.Size = new System.Drawing.Size(748, 454);
         this.tabcontrolProject.TabIndex = 0;
         // 
         // tabPageHome
         // 
         this.tabPageHome.Controls.Add(this.groupBoxEstimation);
         this.tabPageHome.Controls.Add(this.groupBoxNotes);
         this.tabPageHome.Location = new System.Drawing.Point(4, 22);
         this.tabPageHome.Name = "tabPageHome";
         this.tabPageHome.Size = new System.Drawing.Size(740, 428);
         this.tabPageHome.TabIndex = 0;
         this.tabPageHome.Text = "Home";
         // 
         // groupBoxEstimation
         // 
         this.groupBoxEstimation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.groupBoxEstimation.Controls.Add(this.viewErrors);
         this.groupBoxEstimation.Controls.Add(this.lblEstimationSummary);
         this.groupBoxEstimation.Controls.Add(this.btEstimate);
         this.groupBoxEstimation.Location = new System.Drawing.Point(4, 0);
         this.groupBoxEstimation.Name = "groupBoxEstimation";
         this.groupBoxEstimation.Size = new System.Drawing.Size(732, 184);
         this.groupBoxEstimation.TabIndex = 2;
         this.groupBoxEstimation.TabStop = false;
         this.groupBoxEstimation.Text = "Estimation";
         // 
         // viewErrors
         // 
         this.viewErrors.FullRowSelect = true;
         this.viewErrors.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
         this.viewErrors.Location = new System.Drawing.Point(8, 55);
         this.viewErrors.MultiSelect = false;
         this.viewErrors.Name = "viewErrors";
         this.viewErrors.Size = new System.Drawing.Size(716, 123);
         this.viewErrors.TabIndex = 5;
         this.viewErrors.UseCompatibleStateImageBehavior = false;
         this.viewErrors.View = System.Windows.Forms.View.Details;
         // 
         // lblEstimationSummary
         // 
         this.lblEstimationSummary.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.lblEstimationSummary.Location = new System.Drawing.Point(8, 20);
         this.lblEstimationSummary.Name = "lblEstimationSummary";
         this.lblEstimationSummary.Size = new System.Drawing.Size(524, 32);
         this.lblEstimationSummary.TabIndex = 4;
         this.lblEstimationSummary.Text = "The project is periodically checked for errors.  Any problems are displayed below" +
             ".  If no problems are found, you may begin estimation.";
         // 
         // btEstimate
         // 
         this.btEstimate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
         this.btEstimate.Enabled = false;
         this.btEstimate.Location = new System.Drawing.Point(548, 20);
         this.btEstimate.Name = "btEstimate";
         this.btEstimate.Size = new System.Drawing.Size(176, 23);
         this.btEstimate.TabIndex = 2;
         this.btEstimate.Text = "Estimate Parameters Now...";
         this.btEstimate.Click += new System.EventHandler(this.btEstimate_Click);
         // 
         // groupBoxNotes
         // 
         this.groupBoxNotes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.groupBoxNotes.Controls.Add(this.richTextBoxNotes);
         this.groupBoxNotes.Location = new System.Drawing.Point(4, 188);
         this.groupBoxNotes.Name = "groupBoxNotes";
         this.groupBoxNotes.Size = new System.Drawing.Size(732, 239);
         this.groupBoxNotes.TabIndex = 1;
         this.groupBoxNotes.TabStop = false;
         this.groupBoxNotes.Text = "Project Notes";
         // 
         // richTextBoxNotes
         // 
         this.richTextBoxNotes.AcceptsTab = true;
         this.richTextBoxNotes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.richTextBoxNotes.Location = new System.Drawing.Point(8, 16);
         this.richTextBoxNotes.Name = "richTextBoxNotes";
         this.richTextBoxNotes.Size = new System.Drawing.Size(716, 215);
         this.richTextBoxNotes.TabIndex = 0;
         this.richTextBoxNotes.Text = "";
         this.richTextBoxNotes.TextChanged += new System.EventHandler(this.richTextBoxNotes_TextChanged);
         // 
         // tabPageData
         // 
         this.tabPageData.Controls.Add(this.groupBoxDemographicsFile);
         this.tabPageData.Controls.Add(this.groupBoxRespData);
         this.tabPageData.Location = new System.Drawing.Point(4, 22);
         this.tabPageData.Name = "tabPageData";
         this.tabPageData.Size = new System.Drawing.Size(740, 428);
         this.tabPageData.TabIndex = 2;
         this.tabPageData.Text = "Data File";
         // 
         // groupBoxDemographicsFile
         // 
         this.groupBoxDemographicsFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.groupBoxDemographicsFile.Controls.Add(this.lblDemographicsFile);
         this.groupBoxDemographicsFile.Controls.Add(this.btDemographicsFile);
         this.groupBoxDemographicsFile.Controls.Add(this.textBoxDemographicsFile);
         this.groupBoxDemographicsFile.Location = new System.Drawing.Point(4, 116);
         this.groupBoxDemographicsFile.Name = "groupBoxDemographicsFile";
         this.groupBoxDemographicsFile.Size = new System.Drawing.Size(732, 80);
         this.groupBoxDemographicsFile.TabIndex = 1;
         this.groupBoxDemographicsFile.TabStop = false;
         this.groupBoxDemographicsFile.Text = "Demographics File (*.csv; optional)";
         // 
         // lblDemographicsFile
         // 
         this.lblDemographicsFile.Location = new System.Drawing.Point(8, 16);
         this.lblDemographicsFile.Name = "lblDemographicsFile";
         this.lblDemographicsFile.Size = new System.Drawing.Size(432, 32);
         this.lblDemographicsFile.TabIndex = 0;
         this.lblDemographicsFile.Text = "Demographic information for use with respondent filters can be placed in a comma" +
             "-separated file specified below.";
         // 
         // btDemographicsFile
         // 
         this.btDemographicsFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
         this.btDemographicsFile.Location = new System.Drawing.Point(644, 48);
         this.btDemographicsFile.Name = "btDemographicsFile";
         this.btDemographicsFile.Size = new System.Drawing.Size(80, 20);
         this.btDemographicsFile.TabIndex = 2;
         this.btDemographicsFile.Text = "Browse...";
         this.btDemographicsFile.Click += new System.EventHandler(this.btDemographicsFile_Click);
         // 
         // textBoxDemographicsFile
         // 
         this.textBoxDemographicsFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.fileNameTextBoxExtender.SetEnabled(this.textBoxDemographicsFile, true);
         this.fileNameTextBoxExtender.SetErrorColor(this.textBoxDemographicsFile, System.Drawing.Color.Red);
         this.fileNameTextBoxExtender.SetExtensions(this.textBoxDemographicsFile, ".csv");
         this.textBoxDemographicsFile.Location = new System.Drawing.Point(8, 48);
         this.textBoxDemographicsFile.Name = "textBoxDemographicsFile";
         this.textBoxDemographicsFile.Size = new System.Drawing.Size(628, 20);
         this.textBoxDemographicsFile.TabIndex = 1;
         this.textBoxDemographicsFile.TextChanged += new System.EventHandler(this.textBoxDemographicsFile_TextChanged);
         // 
         // groupBoxRespData
         // 
         this.groupBoxRespData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.groupBoxRespData.Controls.Add(this.lblRespDataFile);
         this.groupBoxRespData.Controls.Add(this.btBrowseDataFile);
         this.groupBoxRespData.Controls.Add(this.textBoxDataFile);
         this.groupBoxRespData.Controls.Add(this.btOpenDataFile);
         this.groupBoxRespData.Controls.Add(this.btDataStatistics);
         this.groupBoxRespData.Location = new System.Drawing.Point(4, 0);
         this.groupBoxRespData.Name = "groupBoxRespData";
         this.groupBoxRespData.Size = new System.Drawing.Size(732, 112);
         this.groupBoxRespData.TabIndex = 0;
         this.groupBoxRespData.TabStop = false;
         this.groupBoxRespData.Text = "Respondent Data File (*.acd)";
         // 
         // lblRespDataFile
         // 
         this.lblRespDataFile.Location = new System.Drawing.Point(8, 16);
         this.lblRespDataFile.Name = "lblRespDataFile";
         this.lblRespDataFile.Size = new System.Drawing.Size(432, 32);
         this.lblRespDataFile.TabIndex = 0;
         this.lblRespDataFile.Text = "The respondent data file can be any file in the ACD format.  See the documentation" +
             " for more information about these formats.";
         // 
         // btBrowseDataFile
         // 
         this.btBrowseDataFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
         this.btBrowseDataFile.Location = new System.Drawing.Point(644, 48);
         this.btBrowseDataFile.Name = "btBrowseDataFile";
         this.btBrowseDataFile.Size = new System.Drawing.Size(80, 20);
         this.btBrowseDataFile.TabIndex = 2;
         this.btBrowseDataFile.Text = "Browse...";
         this.btBrowseDataFile.Click += new System.EventHandler(this.btBrowseDataFile_Click);
         // 
         // textBoxDataFile
         // 
         this.textBoxDataFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.fileNameTextBoxExtender.SetEnabled(this.textBoxDataFile, true);
         this.fileNameTextBoxExtender.SetErrorColor(this.textBoxDataFile, System.Drawing.Color.Red);
         this.fileNameTextBoxExtender.SetExtensions(this.textBoxDataFile, ".acd");
         this.textBoxDataFile.Location = new System.Drawing.Point(8, 48);
         this.textBoxDataFile.Name = "textBoxDataFile";
         this.textBoxDataFile.Size = new System.Drawing.Size(628, 20);
         this.textBoxDataFile.TabIndex = 1;
         this.textBoxDataFile.TextChanged += new System.EventHandler(this.textBoxDataFile_TextChanged);
         // 
         // btOpenDataFile
         // 
         this.btOpenDataFile.Location = new System.Drawing.Point(200, 76);
         this.btOpenDataFile.Name = "btOpenDataFile";
         this.btOpenDataFile.Size = new System.Drawing.Size(176, 23);
         this.btOpenDataFile.TabIndex = 4;
         this.btOpenDataFile.Text = "View/Edit Data File...";
         this.btOpenDataFile.Visible = false;
         this.btOpenDataFile.Click += new System.EventHandler(this.btOpenDataFile_Click);
         // 
         // btDataStatistics
         // 
         this.btDataStatistics.Location = new System.Drawing.Point(16, 76);
         this.btDataStatistics.Name = "btDataStatistics";
         this.btDataStatistics.Size = new System.Drawing.Size(176, 23);
         this.btDataStatistics.TabIndex = 3;
         this.btDataStatistics.Text = "View Data File Summary...";
         this.btDataStatistics.Click += new System.EventHandler(this.btDataStatistics_Click);
         // 
         // tabPageAttributes
         // 
         this.tabPageAttributes.Controls.Add(this.lblAttInfo);
         this.tabPageAttributes.Controls.Add(this.panelAtts);
         this.tabPageAttributes.Location = new System.Drawing.Point(4, 22);
         this.tabPageAttributes.Name = "tabPageAttributes";
         this.tabPageAttributes.Size = new System.Drawing.Size(740, 428);
         this.tabPageAttributes.TabIndex = 1;
         this.tabPageAttributes.Text = "Attribute Information";
         // 
         // lblAttInfo
         // 
         this.lblAttInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.lblAttInfo.Location = new System.Drawing.Point(4, 4);
         this.lblAttInfo.Name = "lblAttInfo";
         this.lblAttInfo.Size = new System.Drawing.Size(728, 28);
         this.lblAttInfo.TabIndex = 6;
         this.lblAttInfo.Text = "A list of attributes appears below.  When an attribute is selected, level informat" +
             "ion for that attribute is displayed to the right.  Right-click an attribute or l" +
             "evel for options.";
         // 
         // panelAtts
         // 
         this.panelAtts.Controls.Add(this.groupBoxLevelInfo);
         this.panelAtts.Controls.Add(this.splitterAtts);
         this.panelAtts.Controls.Add(this.listViewAttributes);
         this.panelAtts.Location = new System.Drawing.Point(4, 36);
         this.panelAtts.Name = "panelAtts";
         this.panelAtts.Size = new System.Drawing.Size(732, 412);
         this.panelAtts.TabIndex = 5;
         // 
         // groupBoxLevelInfo
         // 
         this.groupBoxLevelInfo.Controls.Add(this.listViewLevelInfo);
         this.groupBoxLevelInfo.Controls.Add(this.lblNoAttSelected);
         this.groupBoxLevelInfo.Controls.Add(this.lblUserSpecifiedAtt);
         this.groupBoxLevelInfo.Dock = System.Windows.Forms.DockStyle.Fill;
         this.groupBoxLevelInfo.Location = new System.Drawing.Point(296, 0);
         this.groupBoxLevelInfo.Name = "groupBoxLevelInfo";
         this.groupBoxLevelInfo.Size = new System.Drawing.Size(436, 412);
         this.groupBoxLevelInfo.TabIndex = 2;
         this.groupBoxLevelInfo.TabStop = false;
         this.groupBoxLevelInfo.Text = "Level Information";
         // 
         // listViewLevelInfo
         // 
         this.listViewLevelInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.listViewLevelInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                             this.columnHeaderLevelLabel,
                                                                                             this.columnHeaderLevelValue});
         this.listViewLevelInfo.ContextMenu = this.contextMenuLevelView;
         this.listViewLevelInfo.FullRowSelect = true;
         this.listViewLevelInfo.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
         this.listViewLevelInfo.HideSelection = false;
         this.listViewLevelInfo.LabelEdit = true;
         this.listViewLevelInfo.LabelWrap = false;
         this.listViewLevelInfo.Location = new System.Drawing.Point(8, 16);
         this.listViewLevelInfo.MultiSelect = false;
         this.listViewLevelInfo.Name = "listViewLevelInfo";
         this.listViewLevelInfo.Size = new System.Drawing.Size(419, 387);
         this.listViewLevelInfo.TabIndex = 0;
         this.listViewLevelInfo.UseCompatibleStateImageBehavior = false;
         this.listViewLevelInfo.View = System.Windows.Forms.View.Details;
         this.listViewLevelInfo.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listViewLevelInfo_AfterLabelEdit);
         this.listViewLevelInfo.SelectedIndexChanged += new System.EventHandler(this.listViewLevelInfo_SelectedIndexChanged);
         // 
         // columnHeaderLevelLabel
         // 
         this.columnHeaderLevelLabel.Text = "Label";
         this.columnHeaderLevelLabel.Width = 300;
         // 
         // columnHeaderLevelValue
         // 
         this.columnHeaderLevelValue.Text = "Value";
         this.columnHeaderLevelValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
         this.columnHeaderLevelValue.Width = 100;
         // 
         // contextMenuLevelView
         // 
         this.contextMenuLevelView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                              this.menuItemAddLevel,
                                                                                              this.menuItemRemoveLevel,
                                                                                              this.menuItemEditLevelLabel});
         // 
         // menuItemAddLevel
         // 
         this.menuItemAddLevel.Index = 0;
         this.menuItemAddLevel.Text = "Add New Level";
         this.menuItemAddLevel.Visible = false;
         this.menuItemAddLevel.Click += new System.EventHandler(this.menuItemAddLevel_Click);
         // 
         // menuItemRemoveLevel
         // 
         this.menuItemRemoveLevel.Index = 1;
         this.menuItemRemoveLevel.Text = "Remove Level";
         this.menuItemRemoveLevel.Visible = false;
         this.menuItemRemoveLevel.Click += new System.EventHandler(this.menuItemRemoveLevel_Click);
         // 
         // menuItemEditLevelLabel
         // 
         this.menuItemEditLevelLabel.Index = 2;
         this.menuItemEditLevelLabel.Text = "Edit Level Label";
         this.menuItemEditLevelLabel.Click += new System.EventHandler(this.menuItemEditLevelLabel_Click);
         // 
         // lblNoAttSelected
         // 
         this.lblNoAttSelected.Location = new System.Drawing.Point(8, 16);
         this.lblNoAttSelected.Name = "lblNoAttSelected";
         this.lblNoAttSelected.Size = new System.Drawing.Size(360, 32);
         this.lblNoAttSelected.TabIndex = 1;
         this.lblNoAttSelected.Text = "There is no attribute selected.";
         // 
         // lblUserSpecifiedAtt
         // 
         this.lblUserSpecifiedAtt.Location = new System.Drawing.Point(8, 16);
         this.lblUserSpecifiedAtt.Name = "lblUserSpecifiedAtt";
         this.lblUserSpecifiedAtt.Size = new System.Drawing.Size(376, 124);
         this.lblUserSpecifiedAtt.TabIndex = 2;
         this.lblUserSpecifiedAtt.Text = "Level values will be taken directly from what is coded in the data file.  A single" +
             " coefficient will be estimated based on zero-centered values in the data file.";
         // 
         // splitterAtts
         // 
         this.splitterAtts.Location = new System.Drawing.Point(292, 0);
         this.splitterAtts.Name = "splitterAtts";
         this.splitterAtts.Size = new System.Drawing.Size(4, 412);
         this.splitterAtts.TabIndex = 1;
         this.splitterAtts.TabStop = false;
         // 
         // listViewAttributes
         // 
         this.listViewAttributes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                              this.columnHeaderName});
         this.listViewAttributes.ContextMenu = this.contextMenuAttView;
         this.listViewAttributes.Dock = System.Windows.Forms.DockStyle.Left;
         this.listViewAttributes.FullRowSelect = true;
         this.listViewAttributes.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
         this.listViewAttributes.HideSelection = false;
         this.listViewAttributes.LabelEdit = true;
         this.listViewAttributes.LabelWrap = false;
         this.listViewAttributes.Location = new System.Drawing.Point(0, 0);
         this.listViewAttributes.MultiSelect = false;
         this.listViewAttributes.Name = "listViewAttributes";
         this.listViewAttributes.Size = new System.Drawing.Size(292, 412);
         this.listViewAttributes.TabIndex = 0;
         this.listViewAttributes.UseCompatibleStateImageBehavior = false;
         this.listViewAttributes.View = System.Windows.Forms.View.Details;
         this.listViewAttributes.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listViewAttributes_AfterLabelEdit);
         this.listViewAttributes.SelectedIndexChanged += new System.EventHandler(this.listViewAttributes_SelectedIndexChanged);
         // 
         // columnHeaderName
         // 
         this.columnHeaderName.Text = "Name";
         this.columnHeaderName.Width = 268;
         // 
         // contextMenuAttView
         // 
         this.contextMenuAttView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                            this.menuItemAddAttribute,
                                                                                            this.menuItemRemoveAttribute,
                                                                                            this.menuItemEditAttLabel,
                                                                                            this.menuItemChangeCodingMethod,
                                                                                            this.menuItemChangeAllCodings,
                                                                                            this.menuItemBuildAttributeTable});
         // 
         // menuItemAddAttribute
         // 
         this.menuItemAddAttribute.Index = 0;
         this.menuItemAddAttribute.Text = "Add New Attribute";
         this.menuItemAddAttribute.Visible = false;
         this.menuItemAddAttribute.Click += new System.EventHandler(this.menuItemAddAttribute_Click);
         // 
         // menuItemRemoveAttribute
         // 
         this.menuItemRemoveAttribute.Index = 1;
         this.menuItemRemoveAttribute.Text = "Remove Attribute";
         this.menuItemRemoveAttribute.Visible = false;
         this.menuItemRemoveAttribute.Click += new System.EventHandler(this.menuItemRemoveAttribute_Click);
         // 
         // menuItemEditAttLabel
         // 
         this.menuItemEditAttLabel.Index = 2;
         this.menuItemEditAttLabel.Text = "Edit Attribute Label";
         this.menuItemEditAttLabel.Click += new System.EventHandler(this.menuItemEditAttLabel_Click);
         // 
         // menuItemChangeCodingMethod
         // 
         this.menuItemChangeCodingMethod.Index = 3;
         this.menuItemChangeCodingMethod.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                                    this.menuItemCodingPartWorth,
                                                                                                    this.menuItemCodingLinear,
                                                                                                    this.menuItemCodingUserSpecified,
                                                                                                    this.menuItemCodingExcluded});
         this.menuItemChangeCodingMethod.Text = "Change Coding Method";
         this.menuItemChangeCodingMethod.Visible = false;
         // 
         // menuItemCodingPartWorth
         // 
         this.menuItemCodingPartWorth.Checked = true;
         this.menuItemCodingPartWorth.Index = 0;
         this.menuItemCodingPartWorth.Text = "Part Worth";
         this.menuItemCodingPartWorth.Click += new System.EventHandler(this.menuItemCodingPartWorth_Click);
         // 
         // menuItemCodingLinear
         // 
         this.menuItemCodingLinear.Index = 1;
         this.menuItemCodingLinear.Text = "Linear";
         this.menuItemCodingLinear.Click += new System.EventHandler(this.menuItemCodingLinear_Click);
         // 
         // menuItemCodingUserSpecified
         // 
         this.menuItemCodingUserSpecified.Index = 2;
         this.menuItemCodingUserSpecified.Text = "User-specified";
         this.menuItemCodingUserSpecified.Click += new System.EventHandler(this.menuItemCodingUserSpecified_Click);
         // 
         // menuItemCodingExcluded
         // 
         this.menuItemCodingExcluded.Index = 3;
         this.menuItemCodingExcluded.Text = "Excluded";
         this.menuItemCodingExcluded.Click += new System.EventHandler(this.menuItemCodingExcluded_Click);
         // 
         // menuItemChangeAllCodings
         // 
         this.menuItemChangeAllCodings.Index = 4;
         this.menuItemChangeAllCodings.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                                  this.menuItemAllPartWorth,
                                                                                                  this.menuItemAllLinear,
                                                                                                  this.menuItemAllUserSpecified,
                                                                                                  this.menuItemAllExcluded});
         this.menuItemChangeAllCodings.Text = "Change All Coding Methods";
         this.menuItemChangeAllCodings.Visible = false;
         // 
         // menuItemAllPartWorth
         // 
         this.menuItemAllPartWorth.Index = 0;
         this.menuItemAllPartWorth.Text = "Part Worth";
         this.menuItemAllPartWorth.Click += new System.EventHandler(this.menuItemAllPartWorth_Click);
         // 
         // menuItemAllLinear
         // 
         this.menuItemAllLinear.Index = 1;
         this.menuItemAllLinear.Text = "Linear";
         this.menuItemAllLinear.Click += new System.EventHandler(this.menuItemAllLinear_Click);
         // 
         // menuItemAllUserSpecified
         // 
         this.menuItemAllUserSpecified.Index = 2;
         this.menuItemAllUserSpecified.Text = "User-specified";
         this.menuItemAllUserSpecified.Click += new System.EventHandler(this.menuItemAllUserSpecified_Click);
         // 
         // menuItemAllExcluded
         // 
         this.menuItemAllExcluded.Index = 3;
         this.menuItemAllExcluded.Text = "Excluded";
         this.menuItemAllExcluded.Click += new System.EventHandler(this.menuItemAllExcluded_Click);
         // 
         // menuItemBuildAttributeTable
         // 
         this.menuItemBuildAttributeTable.Index = 5;
         this.menuItemBuildAttributeTable.Text = "Get attribute information from data file";
         this.menuItemBuildAttributeTable.Click += new System.EventHandler(this.menuItemBuildAttributeTable_Click);
         // 
         // tabPageEstimationSettings
         // 
         this.tabPageEstimationSettings.AutoScroll = true;
         this.tabPageEstimationSettings.Controls.Add(this.ctrlEstimationSettings);
         this.tabPageEstimationSettings.Location = new System.Drawing.Point(4, 22);
         this.tabPageEstimationSettings.Name = "tabPageEstimationSettings";
         this.tabPageEstimationSettings.Size = new System.Drawing.Size(740, 428);
         this.tabPageEstimationSettings.TabIndex = 4;
         this.tabPageEstimationSettings.Text = "Estimation Settings";
         // 
         // ctrlEstimationSettings
         // 
         this.ctrlEstimationSettings.BackColor = System.Drawing.SystemColors.Control;
         this.ctrlEstimationSettings.Location = new System.Drawing.Point(4, 0);
         this.ctrlEstimationSettings.Name = "ctrlEstimationSettings";
         this.ctrlEstimationSettings.Size = new System.Drawing.Size(352, 356);
         this.ctrlEstimationSettings.TabIndex = 0;
         // 
         // tabPageAdvEstimationSettings
         // 
         this.tabPageAdvEstimationSettings.Controls.Add(this.ctrlAdvEstimationSettings);
         this.tabPageAdvEstimationSettings.Location = new System.Drawing.Point(4, 22);
         this.tabPageAdvEstimationSettings.Name = "tabPageAdvEstimationSettings";
         this.tabPageAdvEstimationSettings.Size = new System.Drawing.Size(740, 428);
         this.tabPageAdvEstimationSettings.TabIndex = 5;
         this.tabPageAdvEstimationSettings.Text = "Advanced Estimation Settings";
         // 
         // ctrlAdvEstimationSettings
         // 
         this.ctrlAdvEstimationSettings.Location = new System.Drawing.Point(4, 0);
         this.ctrlAdvEstimationSettings.Name = "ctrlAdvEstimationSettings";
         this.ctrlAdvEstimationSettings.Size = new System.Drawing.Size(352, 264);
         this.ctrlAdvEstimationSettings.TabIndex = 0;
         // 
         // menuProject
         // 
         this.menuProject.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                    this.menuItemFile,
                                                                                    this.menuItemEdit,
                                                                                    this.menuItemAnalysis,
                                                                                    this.menuItemTools});
         // 
         // menuItemFile
         // 
         this.menuItemFile.Index = 0;
         this.menuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                      this.menuItemFileSave,
                                                                                      this.menuItemFileSaveAs,
                                                                                      this.menuItemFileClose});
         this.menuItemFile.MergeType = System.Windows.Forms.MenuMerge.MergeItems;
         this.menuItemFile.Text = "&File";
         // 
         // menuItemFileSave
         // 
         this.menuItemFileSave.Index = 0;
         this.menuItemFileSave.MergeOrder = 1;
         this.menuItemFileSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
         this.menuItemFileSave.Text = "&Save";
         this.menuItemFileSave.Click += new System.EventHandler(this.menuItemFileSave_Click);
         // 
         // menuItemFileSaveAs
         // 
         this.menuItemFileSaveAs.Index = 1;
         this.menuItemFileSaveAs.MergeOrder = 1;
         this.menuItemFileSaveAs.Text = "Save &As...";
         this.menuItemFileSaveAs.Click += new System.EventHandler(this.menuItemFileSaveAs_Click);
         // 
         // menuItemFileClose
         // 
         this.menuItemFileClose.Index = 2;
         this.menuItemFileClose.MergeOrder = 1;
         this.menuItemFileClose.Text = "&Close";
         this.menuItemFileClose.Click += new System.EventHandler(this.menuItemFileClose_Click);
         // 
         // menuItemEdit
         // 
         this.menuItemEdit.Index = 1;
         this.menuItemEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                      this.menuItemEditViewDataFile});
         this.menuItemEdit.MergeOrder = 1;
         this.menuItemEdit.MergeType = System.Windows.Forms.MenuMerge.MergeItems;
         this.menuItemEdit.Text = "&Edit";
         // 
         // menuItemEditViewDataFile
         // 
         this.menuItemEditViewDataFile.Index = 0;
         this.menuItemEditViewDataFile.Text = "&View Data File...";
         this.menuItemEditViewDataFile.Click += new System.EventHandler(this.menuItemEditViewDataFile_Click);
         // 
         // menuItemAnalysis
         // 
         this.menuItemAnalysis.Index = 2;
         this.menuItemAnalysis.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                          this.menuItemAnalysisEstimate});
         this.menuItemAnalysis.MergeOrder = 2;
         this.menuItemAnalysis.MergeType = System.Windows.Forms.MenuMerge.MergeItems;
         this.menuItemAnalysis.Text = "&Analysis";
         // 
         // menuItemAnalysisEstimate
         // 
         this.menuItemAnalysisEstimate.Index = 0;
         this.menuItemAnalysisEstimate.Shortcut = System.Windows.Forms.Shortcut.CtrlE;
         this.menuItemAnalysisEstimate.Text = "&Estimate";
         this.menuItemAnalysisEstimate.Click += new System.EventHandler(this.menuItemAnalysisEstimate_Click);
         // 
         // menuItemTools
         // 
         this.menuItemTools.Index = 3;
         this.menuItemTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                       this.menuItemToolsCalibrate});
         this.menuItemTools.MergeOrder = 3;
         this.menuItemTools.MergeType = System.Windows.Forms.MenuMerge.MergeItems;
         this.menuItemTools.Text = "&Tools";
         // 
         // menuItemToolsCalibrate
         // 
         this.menuItemToolsCalibrate.Index = 0;
         this.menuItemToolsCalibrate.Text = "&Calibrate Utilities...";
         this.menuItemToolsCalibrate.Click += new System.EventHandler(this.menuItemToolsCalibrate_Click);
         // 
         // statusProject
         // 
         this.statusProject.Location = new System.Drawing.Point(0, 454);
         this.statusProject.Name = "statusProject";
         this.statusProject.Size = new System.Drawing.Size(744, 22);
         this.statusProject.TabIndex = 1;
         this.statusProject.Text = "";
         // 
         // timerUpdate
         // 
         this.timerUpdate.Enabled = true;
         this.timerUpdate.Tick += new System.EventHandler(this.timerUpdate_Tick);
         // 
         // timerQueryError
         // 
         this.timerQueryError.Enabled = true;
         this.timerQueryError.Interval = 2500;
         this.timerQueryError.Tick += new System.EventHandler(this.timerQueryError_Tick);
         // 
         // FormProject
         // 
         this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
         this.ClientSize = new System.Drawing.Size(744, 476);
         this.Controls.Add(this.tabcontrolProject);
         this.Controls.Add(this.statusProject);
         this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
         this.KeyPreview = true;
         this.Menu = this.menuProject;
         this.Name = "FormProject";
         this.ShowInTaskbar = false;
         this.Text = "Project.sollaza";
         this.Closing += new System.ComponentModel.CancelEventHandler(this.FormProject_Closing);
         this.Load += new System.EventHandler(this.FormProject_Load);
         this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FormProject_KeyUp);
         this.tabcontrolProject.ResumeLayout(false);
         this.tabPageHome.ResumeLayout(false);
         this.groupBoxEstimation.ResumeLayout(false);
         this.groupBoxNotes.ResumeLayout(false);
         this.tabPageData.ResumeLayout(false);
         this.groupBoxDemographicsFile.ResumeLayout(false);
         this.groupBoxDemographicsFile.PerformLayout();
         this.groupBoxRespData.ResumeLayout(false);
         this.groupBoxRespData.PerformLayout();
         this.tabPageAttributes.ResumeLayout(false);
         this.panelAtts.ResumeLayout(false);
         this.groupBoxLevelInfo.ResumeLayout(false);
         this.tabPageEstimationSettings.ResumeLayout(false);
         this.tabPageAdvEstimationSettings.ResumeLayout(false);
         this.ResumeLayout(false);
         this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					// components owns the menu, both timers and the file-name extender. Disposing
					// it also stops the timers, so their ticks no longer reach IProject.
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

      /// <summary>
      /// Uses the default Timer interval of 100 ms. The title is rebuilt each tick, with " *" added
      /// while there are unsaved changes.
      /// </summary>
      private void timerUpdate_Tick(object sender, System.EventArgs e)
      {
			string strText = IProject.GetProjectFileName();
			if(bIsDirty == true)
				strText += " *";
			this.Text = strText;
		}

		private void FormProject_Load(object sender, System.EventArgs e)
		{   
			// just in case these get changed during form construction
			bool bOldIsDirty = bIsDirty;

			// Setting Rtf and the file text boxes below fires their TextChanged handlers. Those
			// call the project setters and can OR into bIsDirty, which is why the value saved
			// above is restored at the end.
			richTextBoxNotes.Rtf = IProject.GetNotes();
			
			// Each row's first text is the attribute label and its second sub-item is the coding
			// string. The coding handlers later overwrite that second sub-item through
			// SubItems[1].
			int iAttributeCount = IProject.GetAttributeCount();
			for(int iAtt = 0; iAtt < iAttributeCount; iAtt++)
			{
				listViewAttributes.Items.Add(
					new ListViewItem(
						new string[] {
										IProject.GetAttributeLabel(iAtt), 
										IProject.GetAttributeCodingMethodString(iAtt)
						}));
			}

			// Cached for SetLevelValueColumnWidth. 100 is the fallback if the designer width is 0,
			// so that Linear coding can still show the column.
			iCachedLevelValueColumnWidth = columnHeaderLevelValue.Width;
			if(iCachedLevelValueColumnWidth == 0)
				iCachedLevelValueColumnWidth = 100;

			// Setting these two boxes runs their TextChanged handlers. Those also set the enabled
			// state of the summary button and the build-attributes menu item from the extender's
			// check of the data path.
			textBoxDataFile.Text = IProject.GetDataFile();
			textBoxDemographicsFile.Text = IProject.GetDemographicsFile();

			// Each settings control is given the project before its DirtyChanged handler is
			// attached. Anything it raises during that assignment therefore never reaches
			// bIsDirty.
			ctrlEstimationSettings.Project = IProject;
			ctrlEstimationSettings.DirtyChanged += new DirtyEventHandler(this.EstimationSettings_DirtyChanged);

			ctrlAdvEstimationSettings.Project = IProject;
			ctrlAdvEstimationSettings.DirtyChanged += new DirtyEventHandler(this.EstimationSettings_DirtyChanged);

			// make sure the controls are enabled/disabled properly
			listViewAttributes_SelectedIndexChanged(this, EventArgs.Empty);
			
			// restore
			bIsDirty = bOldIsDirty;
		}
		/// <summary>
		/// Close raises FormProject_Closing, which prompts for unsaved changes and can cancel the
		/// close.
		/// </summary>
		private void menuItemFileClose_Click(object sender, System.EventArgs e)
      {
			this.Close();
      }

		private void FormProject_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Yes saves before closing and Cancel keeps the form open. No closes without saving.
			if(bIsDirty == true)
			{
				DialogResult result = MessageBox.Show(
					"The project '" + ProjectFileName + "' has changed.  Would you like to save your changes?", 
					"Save Project", 
					MessageBoxButtons.YesNoCancel, 
					MessageBoxIcon.Question);
				if(result == DialogResult.Yes)
				{
					try
					{
						// Passing this as sender makes a failed save rethrow into the catch below
						// instead of showing its own message box.
						menuItemFileSave_Click(this, EventArgs.Empty);
					}
					catch(Exception ex)
					{
						MessageBox.Show(
							ex.Message, 
							ex.Source, 
							MessageBoxButtons.OK, 
							MessageBoxIcon.Asterisk);

						// A save that throws keeps the form open, so the changes are not lost.
						e.Cancel = true;
					}
				}
				else if(result == DialogResult.Cancel)
				{
					e.Cancel = true;
				}
			}
		}

		/// <summary>
		/// Reached from the File menu, from Ctrl+S, and from Closing and btEstimate_Click. Only the
		/// menu paths show a failed save's message here.
		/// </summary>
		private void menuItemFileSave_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Save's return value replaces bIsDirty outright, unlike the edit handlers, which
				// only OR into it. bEventOccurred makes the next tick re-check errors against the
				// saved state.
				bIsDirty = this.IProject.Save();
				this.bEventOccurred = true;
			}
			catch(Exception ex)
			{
				// Closing and Estimate call this themselves and handle a failed save.
				if(sender == this)
					throw;
				MessageBox.Show(
					ex.Message, 
					ex.Source, 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Asterisk);
			}
		}

		private void menuItemFileSaveAs_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog dlgSave = new SaveFileDialog();

			// set up dialog
			dlgSave.Filter = SOLLAZAProject.SOLLAZAProjectInfo.FileFilter;
			// With AddExtension and DefaultExt set, a name typed without an extension gets the
			// project file extension added.
			dlgSave.AddExtension = true;
			dlgSave.DefaultExt = SOLLAZAProject.SOLLAZAProjectInfo.FileExtension;
			dlgSave.InitialDirectory = this.IProject.GetProjectPath();

			dlgSave.RestoreDirectory = true;
			dlgSave.Title = "Save As";
			

			// show dialog and change if they choose a filename
			if(dlgSave.ShowDialog() == DialogResult.OK)
			{
				// SaveAs's return value replaces bIsDirty. A cancelled dialog changes nothing.
				bIsDirty = this.IProject.SaveAs(dlgSave.FileName);
				this.bEventOccurred = true;
			}
		}

		private void EstimationSettings_DirtyChanged(object sender, DirtyEventArgs e)
		{
			// Uses OR so a settings control that reports clean cannot clear dirtiness caused by
			// other edits. Only a save resets the flag.
			bIsDirty |= e.IsDirty;
			bEventOccurred = true;
		}

		#region IInterfaceRequest Members
      /// <summary>
      /// This form is passed to SOLLAZAProject.Estimate as one of its arguments. These overloads
      /// show their dialogs owned by this form, so they stay in front of the MDI window.
      /// </summary>
      public DialogResult Request(string strText, string strCaption, MessageBoxButtons buttons, MessageBoxIcon icon)
      {
         return MessageBox.Show(
				this, 
				strText, 
				strCaption, 
				buttons, 
				icon);
      }
      /// <summary>
      /// The report text is shown in a modal BuildReportForm using the font stored under the
      /// DataEditorFont application setting. The dialog's result is returned as is.
      /// </summary>
      public DialogResult Request(string strType, object objData, MessageBoxButtons buttons, MessageBoxIcon icon)
      {
         // objData is expected to be a StringBuilder; any other type leaves builderText null.
         StringBuilder builderText = objData as StringBuilder;

         BuildReportForm reportForm = new BuildReportForm();
         reportForm.Initialize(builderText.ToString(), (Font)AlreRa.SOLLAZAApplication.AppSettings.GetSetting("DataEditorFont"), buttons, icon);

         return reportForm.ShowDialog(this);
      }
      /// <summary>
      /// The options are passed to the choice form in the order given. The int returned is whatever
      /// the form's Choice holds once it closes.
      /// </summary>
      public int Request(string strText, string strCaption, params string[] astrChoiceOptions)
      {
         SSI.Forms.ChoiceForm formChoice= new SSI.Forms.ChoiceForm();

         formChoice.Caption = strCaption;
         formChoice.Description = strText;
         formChoice.Options = astrChoiceOptions;

         // Choice is read after the modal dialog closes.
         formChoice.ShowDialog(this);
         return formChoice.Choice;
      }
      #endregion

      /// <summary>
      /// Refreshes the error list only after an edit has set bEventOccurred, so an unchanged
      /// project is not re-queried every 2500 ms. bQueryLock makes a tick that arrives while a
      /// check is still running return at once. That can happen if anything inside the check pumps
      /// messages.
      /// </summary>
      private void timerQueryError_Tick(object sender, System.EventArgs e)
      {
         if(bQueryLock == true)
            return;
         bQueryLock = true;
         try
         {
            if(bEventOccurred == true)
            {
					if(this.IProject != null)
					{
						this.statusProject.SetMessage("Checking for errors, please wait...");
						// The project's result is wrapped once, and the same list is both filtered
						// by type here and handed to viewErrors below.
						SSI.Application.ErrorQueryList errorList = new SSI.Application.ErrorQueryList(this.IProject.QueryErrors(null));
						// Example: a query with two warnings and no errors gives false here. The
						// status then reads "2 errors and/or warnings were found." while
						// estimation stays enabled.
						bool bHasEstimationErrors = (errorList.Where(x => x.Type == QueryErrorInfo.ErrorType.Error).Count() > 0);
						
						// The selected row index is read before ErrorList is replaced, because the
						// assignment rebuilds the items. It is put back only if that index still
						// exists in the new list.
						int iSelectedIndex = -1;
						if(viewErrors.SelectedIndices != null &&
								viewErrors.SelectedIndices.Count > 0)
							iSelectedIndex = viewErrors.SelectedIndices[0];

						viewErrors.ErrorList = errorList;
						
						if(iSelectedIndex > -1 &&
								 iSelectedIndex < viewErrors.Items.Count)
							viewErrors.Items[iSelectedIndex].Selected = true;

						if(errorList.Count > 0)
							this.statusProject.SetMessage(
								string.Format("{0} errors and/or warnings were found.", errorList.Count));
						else
							this.statusProject.RestoreDefaultMessage();

						if(iSelectedIndex > -1 &&
								 iSelectedIndex < viewErrors.Items.Count)
							viewErrors.Items[iSelectedIndex].Selected = true;

						// Only entries of type Error block estimation. Warnings are counted in the
						// status message but leave the button and the Estimate menu item enabled.
						this.btEstimate.Enabled = !bHasEstimationErrors;
						this.menuItemAnalysisEstimate.Enabled = !bHasEstimationErrors;
					}
					// This is cleared even when IProject is null, so a form without a project
					// stops re-checking until the next edit.
					bEventOccurred = false;
				}
			}
			finally
			{ bQueryLock = false; }
      }

      private void btEstimate_Click(object sender, System.EventArgs e)
      {
			// Estimation is given the project file name rather than the in-memory project, so
			// unsaved edits must be written first. Answering No abandons the estimate.
			if(bIsDirty == true)
			{
				DialogResult result = MessageBox.Show(
					"The project '" + ProjectFileName + "' has changed.  You must save your changes before continuing.  Would you like to save your changes and continue?", 
					"Save Project", 
					MessageBoxButtons.YesNo, 
					MessageBoxIcon.Question);
				if(result == DialogResult.Yes)
				{
					try
					{
						menuItemFileSave_Click(this, EventArgs.Empty);
					}
					catch(Exception ex)
					{
						MessageBox.Show(
							ex.Message, 
							ex.Source, 
							MessageBoxButtons.OK, 
							MessageBoxIcon.Asterisk);
						return;
					}
				}
				else
					return;
			}

			// The wait cursor applies to this form, and the finally block restores it.
			this.Cursor = Cursors.WaitCursor;
			// Disables the MDI parent while Estimate runs on this thread, and re-enables it
			// afterwards. This needs MdiParent to be non-null.
			this.MdiParent.Enabled = false;
			try
			{
				// Runs synchronously on the UI thread. Among its arguments it receives this form's
				// window handle, the status strip, this form as the request interface, and the
				// application license and settings.
				AlreRa.SOLLAZAProject.SOLLAZAProject.Estimate(
					this.IProject.GetProjectFileName(),
					new SOLLAZAProjectLock() as ZallaDex.IRequireUnlock,
					AlreRa.SOLLAZAApplication.LicenseInfo,
					false,
					new CoUtilGraphLib.UtilityGraphClass(),
					this.Handle,
					this.statusProject,
					this,
					AlreRa.SOLLAZAApplication.AppSettings);
			}
			finally
			{
				// The finally block re-enables the parent even if Estimate throws. The exception
				// still propagates out of this handler.
				this.MdiParent.Enabled = true;
				this.Cursor = Cursors.Default;
			}
      }

      private void richTextBoxNotes_TextChanged(object sender, System.EventArgs e)
      {
			// Each project setter returns whether it changed something. OR keeps the form dirty
			// until a save, and bEventOccurred schedules an error check.
			bIsDirty |= this.IProject.SetNotes(richTextBoxNotes.Rtf);
			bEventOccurred = true;
      }

      /// <summary>
      /// Shares the button's save-then-estimate path. The error timer enables and disables this
      /// item and the button together.
      /// </summary>
      private void menuItemAnalysisEstimate_Click(object sender, System.EventArgs e)
      {
			btEstimate_Click(sender, e);
      }

      /// <summary>
      /// Exactly one of the four coding items ends up checked. A value outside these four would
      /// leave all of them unchecked.
      /// </summary>
      private void SetCodingMenuCheck(AttributeCodingMethod coding)
      {
         menuItemCodingPartWorth.Checked = coding == AttributeCodingMethod.PartWorth;
         menuItemCodingLinear.Checked = coding == AttributeCodingMethod.Linear;
         menuItemCodingUserSpecified.Checked = coding == AttributeCodingMethod.UserSpecified;
			menuItemCodingExcluded.Checked = coding == AttributeCodingMethod.Excluded;
      }

		/// <summary>
		/// The value column is shown only for Linear coding. It is hidden by setting its width to
		/// 0, and the previous width is cached so it can be restored. Example: width 100, switch to
		/// PartWorth: cache 100, width 0; switch back to Linear: width 100.
		/// </summary>
		private void SetLevelValueColumnWidth(AttributeCodingMethod coding)
		{
			if(coding == AttributeCodingMethod.Linear)
			{
				if(columnHeaderLevelValue.Width == 0 
					&& iCachedLevelValueColumnWidth > 0)
					columnHeaderLevelValue.Width = iCachedLevelValueColumnWidth;
			}
			else
			{
				// Hiding only when the width is above zero keeps a second non-Linear switch from
				// overwriting the cached width with 0.
				if(columnHeaderLevelValue.Width > 0)
				{
					iCachedLevelValueColumnWidth = columnHeaderLevelValue.Width;
					columnHeaderLevelValue.Width = 0;
				}
			}
		}

      /// <summary>
      /// List rows map by index to project attribute indices, so every add, remove and rebuild must
      /// keep both in the same order. Only the first selected index is used, since MultiSelect is
      /// off.
      /// </summary>
      private void listViewAttributes_SelectedIndexChanged(object sender, System.EventArgs e)
      {
			statusProject.SetMessage("Loading attribute information, please wait...");
			this.Cursor = Cursors.WaitCursor;

         bool bSelected = listViewAttributes.SelectedIndices.Count > 0;

         menuItemRemoveAttribute.Enabled = bSelected;
			menuItemEditAttLabel.Enabled = bSelected;
         menuItemChangeCodingMethod.Enabled = bSelected;
			// Change All is tied to a selection as well, even though its handlers act on every
			// attribute.
			menuItemChangeAllCodings.Enabled = bSelected;

         if(bSelected == true)
         {
				lblNoAttSelected.Visible = false;

            // The level list is cleared first so that the previously selected attribute's levels
            // are not left above the new ones.
            listViewLevelInfo.Items.Clear();

				// update level information
				int iAtt = listViewAttributes.SelectedIndices[0];
				// Level values are shown with double.ToString, so their format follows the current
				// culture.
				int iLevelCount = IProject.GetAttributeLevelCount(iAtt);
				for(int iLevel = 0; iLevel < iLevelCount; iLevel++)
				{
					listViewLevelInfo.Items.Add(
						new ListViewItem(
						new string[]{
										IProject.GetAttributeLevelLabel(iAtt, iLevel),
										IProject.GetAttributeLevelValue(iAtt, iLevel).ToString()}));
				}

				AttributeCodingMethod coding = this.IProject.GetAttributeCodingMethod(iAtt);
				SetCodingMenuCheck(coding);

				// The coding decides what the level panel shows. PartWorth and Linear show
				// editable levels. UserSpecified replaces the list with an explanatory label.
				// Excluded shows the levels but disables them.
				switch(coding)
				{
					case AttributeCodingMethod.PartWorth:
					case AttributeCodingMethod.Linear:
						groupBoxLevelInfo.Enabled = true;
						listViewLevelInfo.Enabled = true;
						listViewLevelInfo.Visible = true;
						lblUserSpecifiedAtt.Visible = false;
						break;
					case AttributeCodingMethod.UserSpecified:
						groupBoxLevelInfo.Enabled = true;
						listViewLevelInfo.Visible = false;
						lblUserSpecifiedAtt.Visible = true;
						break;
					case AttributeCodingMethod.Excluded:
						groupBoxLevelInfo.Enabled = false;
						listViewLevelInfo.Enabled = false;
						listViewLevelInfo.Visible = true;
						lblUserSpecifiedAtt.Visible = false;
						break;
				}

				// Runs after the panel switch, so the value column is visible only when the newly
				// selected attribute is Linear.
				SetLevelValueColumnWidth(coding);
         }
         else
         {
            // With no attribute selected, the level panel is disabled and only the "no attribute"
            // label stays visible.
            groupBoxLevelInfo.Enabled = false;
				listViewLevelInfo.Visible = false;
				lblNoAttSelected.Visible = true;
				lblUserSpecifiedAtt.Visible = false;
         }

			this.Cursor = Cursors.Default;
			statusProject.RestoreDefaultMessage();
      }

      private void listViewAttributes_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
      {   
         // e.Label is null when the edit ends without a change. Blank or whitespace-only labels
         // are rejected by cancelling the edit. An accepted label is stored as typed, without
         // trimming.
         if(e.Label != null && 
				e.Label.Trim() != null && 
				e.Label.Trim().Length > 0)
         {   
            // e.Item is the edited row's index, which is used directly as the project's attribute
            // index.
            bIsDirty |= IProject.SetAttributeLabel(e.Item, e.Label);
				bEventOccurred = true;
         }
         else
            e.CancelEdit = true;
      }

      private void menuItemAddAttribute_Click(object sender, System.EventArgs e)
      {
         // The default label numbers from the current row count. Example: 3 rows give
         // "Attribute4". New attributes always start as PartWorth, WorstToBest.
         string strAttLabel = 
            string.Format("Attribute{0}",
            listViewAttributes.Items.Count + 1);

         // The row is added after AddAttribute whatever that call returns. Its coding text comes
         // from the overload that takes the coding method itself.
         bIsDirty |= IProject.AddAttribute(
            strAttLabel,
            AttributeCodingMethod.PartWorth,
				AttributeRankOrder.WorstToBest);
			bEventOccurred = true;

			listViewAttributes.Items.Add(
				new ListViewItem(
					new string[]{
									 strAttLabel, 
									 IProject.GetAttributeCodingMethodString(AttributeCodingMethod.PartWorth)}));
      }

      private void menuItemRemoveAttribute_Click(object sender, System.EventArgs e)
      {
			DialogResult result = MessageBox.Show(
				"Are you sure you want to remove the selected attribute?", "Remove Attribute", 
				MessageBoxButtons.YesNo, 
				MessageBoxIcon.Question);

			// Reading SelectedIndices[0] depends on this item being enabled only while a row is
			// selected, which listViewAttributes_SelectedIndexChanged ensures.
			if(result == DialogResult.No)
				return;

			// The project entry is removed before the list row at the same index, which keeps the
			// index mapping between them aligned.
			int iSelectedAtt = listViewAttributes.SelectedIndices[0];
			bIsDirty |= IProject.RemoveAttribute(iSelectedAtt);
			bEventOccurred = true;

			listViewAttributes.Items.RemoveAt(iSelectedAtt);
      }

      /// <summary>
      /// BeginEdit only opens the in-place editor. The new text is checked and stored in
      /// listViewAttributes_AfterLabelEdit.
      /// </summary>
      private void menuItemEditAttLabel_Click(object sender, System.EventArgs e)
      {         
			if(listViewAttributes.SelectedIndices.Count > 0)
				listViewAttributes.SelectedItems[0].BeginEdit();
      }

      private void menuItemCodingPartWorth_Click(object sender, System.EventArgs e)
      {
         // The menu check and column width are updated even when no attribute is selected. Only
         // the project change needs a selection.
         SetCodingMenuCheck(AttributeCodingMethod.PartWorth);
			SetLevelValueColumnWidth(AttributeCodingMethod.PartWorth);

         if(listViewAttributes.SelectedIndices.Count > 0)
         {
            bIsDirty |= IProject.SetAttributeCodingMethod(listViewAttributes.SelectedIndices[0], AttributeCodingMethod.PartWorth); 
				bEventOccurred = true;

            // The row's coding text is read back from the project rather than written as a
            // constant, so it shows whatever the project stored.
            listViewAttributes.Items[listViewAttributes.SelectedIndices[0]].SubItems[1].Text 
               = IProject.GetAttributeCodingMethodString(listViewAttributes.SelectedIndices[0]);

            // These settings match the PartWorth case in listViewAttributes_SelectedIndexChanged.
            groupBoxLevelInfo.Enabled = true;
				listViewLevelInfo.Enabled = true;
				listViewLevelInfo.Visible = true;
				lblUserSpecifiedAtt.Visible = false;
         }
      }

      private void menuItemCodingLinear_Click(object sender, System.EventArgs e)
      {
         SetCodingMenuCheck(AttributeCodingMethod.Linear);
			// Switching to Linear brings the value column back at its cached width.
			SetLevelValueColumnWidth(AttributeCodingMethod.Linear);

         if(listViewAttributes.SelectedIndices.Count > 0)
         {   
            bIsDirty |= IProject.SetAttributeCodingMethod(listViewAttributes.SelectedIndices[0], AttributeCodingMethod.Linear); 
				bEventOccurred = true;

				listViewAttributes.Items[listViewAttributes.SelectedIndices[0]].SubItems[1].Text
               = IProject.GetAttributeCodingMethodString(listViewAttributes.SelectedIndices[0]);

            // These settings match the Linear case in listViewAttributes_SelectedIndexChanged.
            groupBoxLevelInfo.Enabled = true;
				listViewLevelInfo.Enabled = true;
				listViewLevelInfo.Visible = true;
				lblUserSpecifiedAtt.Visible = false;
         }
      }

		private void menuItemCodingUserSpecified_Click(object sender, EventArgs e)
		{
			SetCodingMenuCheck(AttributeCodingMethod.UserSpecified);
			// The value column is hidden because UserSpecified is not Linear, and its width is
			// cached if it was visible.
			SetLevelValueColumnWidth(AttributeCodingMethod.UserSpecified);

			if(listViewAttributes.SelectedIndices.Count > 0)
			{   
				bIsDirty |= IProject.SetAttributeCodingMethod(listViewAttributes.SelectedIndices[0], AttributeCodingMethod.UserSpecified); 
				bEventOccurred = true;

				listViewAttributes.Items[listViewAttributes.SelectedIndices[0]].SubItems[1].Text 
					= IProject.GetAttributeCodingMethodString(listViewAttributes.SelectedIndices[0]);

				groupBoxLevelInfo.Enabled = true;
				// UserSpecified takes level values from the data file, so the level list is hidden
				// rather than disabled.
				listViewLevelInfo.Visible = false;
				lblUserSpecifiedAtt.Visible = true;
			}

		}

		private void menuItemCodingExcluded_Click(object sender, EventArgs e)
		{
			SetCodingMenuCheck(AttributeCodingMethod.Excluded);
			SetLevelValueColumnWidth(AttributeCodingMethod.Excluded);

			if(listViewAttributes.SelectedIndices.Count > 0)
			{   
				bIsDirty |= IProject.SetAttributeCodingMethod(listViewAttributes.SelectedIndices[0], AttributeCodingMethod.Excluded); 
				bEventOccurred = true;

				listViewAttributes.Items[listViewAttributes.SelectedIndices[0]].SubItems[1].Text 
					= IProject.GetAttributeCodingMethodString(listViewAttributes.SelectedIndices[0]);

				// These settings match the Excluded case in
				// listViewAttributes_SelectedIndexChanged. The levels stay visible but cannot be
				// edited.
				groupBoxLevelInfo.Enabled = false;
				listViewLevelInfo.Enabled = false;
				listViewLevelInfo.Visible = true;
				lblUserSpecifiedAtt.Visible = false;
			}
		}

		/// <summary>
		/// Only Remove and Edit Level Label follow the level selection. Add New Level is not
		/// toggled here.
		/// </summary>
		private void listViewLevelInfo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			bool bSelected = listViewLevelInfo.SelectedIndices.Count > 0;

			menuItemRemoveLevel.Enabled = bSelected;
			menuItemEditLevelLabel.Enabled = bSelected;
		}

		private void listViewLevelInfo_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{         
			// Uses the same blank-label check as attribute labels. Here e.Item is the level's
			// index within the selected attribute.
			if(e.Label != null && e.Label.Trim() != null && e.Label.Trim().Length > 0)
			{
				// The level belongs to the selected attribute, so this relies on an attribute
				// still being selected while the level label is edited.
				bIsDirty |= IProject.SetAttributeLevelLabel(listViewAttributes.SelectedIndices[0], e.Item, e.Label);
				bEventOccurred = true;
			}
			else
				e.CancelEdit = true;
		}

		private void menuItemAddLevel_Click(object sender, System.EventArgs e)
		{
			string strNewLabel = 
				string.Format("Level{0}",
					listViewLevelInfo.Items.Count + 1);
			// The new level's label and value both come from the row count. Example: 2 existing
			// levels give "Level3" with value 3.
			double dNewValue = listViewLevelInfo.Items.Count + 1;
			
			// Needs an attribute to be selected, because the level is added to the attribute at
			// SelectedIndices[0].
			bIsDirty |= IProject.AddAttributeLevel(listViewAttributes.SelectedIndices[0], strNewLabel, dNewValue);
			bEventOccurred = true;
			listViewLevelInfo.Items.Add(new ListViewItem(new string[] { strNewLabel, dNewValue.ToString() }));
		}

		private void menuItemRemoveLevel_Click(object sender, System.EventArgs e)
		{
			DialogResult result = MessageBox.Show("Are you sure you want to remove the selected level?", "Remove Level", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if(result == DialogResult.No)
				return;

			// The project level is removed before the row at the same index, which keeps both
			// lists aligned.
			int iSelectedLevel = listViewLevelInfo.SelectedIndices[0];
			bIsDirty |= IProject.RemoveAttributeLevel(listViewAttributes.SelectedIndices[0], iSelectedLevel);
			bEventOccurred = true;
			listViewLevelInfo.Items.RemoveAt(iSelectedLevel);
		}

		private void menuItemEditLevelLabel_Click(object sender, System.EventArgs e)
		{         
			if(listViewLevelInfo.SelectedIndices.Count > 0)
               listViewLevelInfo.SelectedItems[0].BeginEdit();
		}

      private void menuItemBuildAttributeTable_Click(object sender, System.EventArgs e)
      {
			// Confirmation is asked only when attributes already exist. An empty list is filled
			// without asking.
			if(listViewAttributes.Items.Count > 0 && 
				MessageBox.Show(
					"There are attributes currently defined in the project.  " + 
					"This will replace existing attributes, levels, and remove all interactions.  Do you want to continue?", 
					"Replace list?", 
					MessageBoxButtons.YesNo, 
					MessageBoxIcon.Question) == DialogResult.No)
				return;

			statusProject.SetMessage("Reading attribute information from data file, please wait...");
			this.Cursor = Cursors.WaitCursor;

			// This menu item is enabled only while the data-file text box holds a path the
			// extender accepts, as set in textBoxDataFile_TextChanged.
			bIsDirty |= this.IProject.BuildAttributeTableFromDataFile();
			bEventOccurred = true;

			// The list is rebuilt from the project after the rebuild, so any previous selection is
			// gone. The call at the end then resets the level panel to the no-selection state.
			listViewAttributes.Items.Clear();

			int iAttCount = this.IProject.GetAttributeCount();
			for(int iAttIndex = 0; iAttIndex < iAttCount; iAttIndex++)
				listViewAttributes.Items.Add(
					new ListViewItem(
						new string[] {
										this.IProject.GetAttributeLabel(iAttIndex), 
										this.IProject.GetAttributeCodingMethodString(iAttIndex)
						}));

			this.Cursor = Cursors.Default;
			statusProject.RestoreDefaultMessage();

			listViewAttributes_SelectedIndexChanged(this, EventArgs.Empty);
      }

      private void menuItemAllPartWorth_Click(object sender, System.EventArgs e)
      {
         SetCodingMenuCheck(AttributeCodingMethod.PartWorth);
			SetLevelValueColumnWidth(AttributeCodingMethod.PartWorth);

			// The loop indexes list rows by project attribute index, so it assumes the list holds
			// exactly one row per attribute.
			int iNumAttributes = IProject.GetAttributeCount();
			// With zero attributes the loop does nothing, but the menu check and the column width
			// above still change.
			for(int iAtt = 0; iAtt < iNumAttributes; iAtt++)
			{
				bIsDirty |= IProject.SetAttributeCodingMethod(iAtt, AttributeCodingMethod.PartWorth);
				bEventOccurred = true;

				listViewAttributes.Items[iAtt].SubItems[1].Text = IProject.GetAttributeCodingMethodString(iAtt);

				groupBoxLevelInfo.Enabled = true;
				listViewLevelInfo.Enabled = true;
				listViewLevelInfo.Visible = true;
				lblUserSpecifiedAtt.Visible = false;
			}
      }

      private void menuItemAllLinear_Click(object sender, System.EventArgs e)
      {
         SetCodingMenuCheck(AttributeCodingMethod.Linear);
			SetLevelValueColumnWidth(AttributeCodingMethod.Linear);

			int iNumAttributes = IProject.GetAttributeCount();
			for(int iAtt = 0; iAtt < iNumAttributes; iAtt++)
			{
				// Each attribute's row text is refreshed from the project, and the level panel
				// ends in the Linear state.
				bIsDirty |= IProject.SetAttributeCodingMethod(iAtt, AttributeCodingMethod.Linear);
				bEventOccurred = true;

				listViewAttributes.Items[iAtt].SubItems[1].Text = IProject.GetAttributeCodingMethodString(iAtt);

				groupBoxLevelInfo.Enabled = true;
				listViewLevelInfo.Enabled = true;
				listViewLevelInfo.Visible = true;
				lblUserSpecifiedAtt.Visible = false;
			}
      }

		private void menuItemAllUserSpecified_Click(object sender, EventArgs e)
		{
			SetCodingMenuCheck(AttributeCodingMethod.UserSpecified);
			SetLevelValueColumnWidth(AttributeCodingMethod.UserSpecified);

			int iNumAttributes = IProject.GetAttributeCount();
			for(int iAtt = 0; iAtt < iNumAttributes; iAtt++)
			{
				// Every row then shows the UserSpecified string, and the level list is replaced by
				// the explanatory label.
				bIsDirty |= IProject.SetAttributeCodingMethod(iAtt, AttributeCodingMethod.UserSpecified);
				bEventOccurred = true;

				listViewAttributes.Items[iAtt].SubItems[1].Text = IProject.GetAttributeCodingMethodString(iAtt);

				groupBoxLevelInfo.Enabled = true;
				listViewLevelInfo.Visible = false;
				lblUserSpecifiedAtt.Visible = true;
			}
		}

		private void menuItemAllExcluded_Click(object sender, EventArgs e)
		{
			SetCodingMenuCheck(AttributeCodingMethod.Excluded);
			SetLevelValueColumnWidth(AttributeCodingMethod.Excluded);

			int iNumAttributes = IProject.GetAttributeCount();
			for(int iAtt = 0; iAtt < iNumAttributes; iAtt++)
			{
				// Every row then shows the Excluded string, and the level panel is disabled with
				// its list still visible.
				bIsDirty |= IProject.SetAttributeCodingMethod(iAtt, AttributeCodingMethod.Excluded);
				bEventOccurred = true;

				listViewAttributes.Items[iAtt].SubItems[1].Text = IProject.GetAttributeCodingMethodString(iAtt);

				groupBoxLevelInfo.Enabled = false;
				listViewLevelInfo.Enabled = false;
				listViewLevelInfo.Visible = true;
				lblUserSpecifiedAtt.Visible = false;
			}
		}

		private void textBoxDataFile_TextChanged(object sender, System.EventArgs e)
      {
			// TextChanged fires on every keystroke, so SetDataFile also receives each partial
			// path. Only changes the project reports mark the form dirty.
			bIsDirty |= IProject.SetDataFile(textBoxDataFile.Text);
			bEventOccurred = true;

			// Both actions stay disabled unless the extender accepts the path; this text box is
			// registered for ".acd".
			btDataStatistics.Enabled = fileNameTextBoxExtender.IsValid(textBoxDataFile);
         menuItemBuildAttributeTable.Enabled = fileNameTextBoxExtender.IsValid(textBoxDataFile);
      }

      private void btBrowseDataFile_Click(object sender, System.EventArgs e)
      {
			OpenFileDialog dlgBrowse = new OpenFileDialog();

			// set up dialog
			dlgBrowse.Filter = SOLLAZAProject.SOLLAZAProjectInfo.DataFileFilter;
			dlgBrowse.InitialDirectory = IProject.GetProjectPath();
			dlgBrowse.RestoreDirectory = true;

         // show dialog and change if they choose a filename
			if(dlgBrowse.ShowDialog() == DialogResult.OK)
				textBoxDataFile.Text = dlgBrowse.FileName;
      }

      private void menuItemEditViewDataFile_Click(object sender, System.EventArgs e)
      {
         // The Edit menu shares the open-editor path with btOpenDataFile, whose button is hidden
         // in the designer.
         btOpenDataFile_Click(sender, e);
      }

      private void btOpenDataFile_Click(object sender, System.EventArgs e)
      {
			// Checks the path in the text box, which textBoxDataFile_TextChanged keeps equal to
			// the project's data file.
			if(System.IO.File.Exists(textBoxDataFile.Text) == true)
			{  
				System.IO.FileInfo fi = new System.IO.FileInfo(textBoxDataFile.Text);
				// 20 MB is 20 * 1,048,576 = 20,971,520 bytes. Larger files open only after the
				// user confirms.
				const int iMegabyte = 1024 * 1024;
				if(fi.Length > (iMegabyte * 20) &&
					System.Windows.Forms.MessageBox.Show(
						"The data file exceeds 20 MB in size.  While the data editor can open the file, you may experience decreased performance versus viewing it in a word processor program.  Would you like to continue?",
						"Large Data File",
						System.Windows.Forms.MessageBoxButtons.YesNo,
						System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
					return;

				this.Cursor = Cursors.WaitCursor;
				this.statusProject.SetMessage("Loading data file, please wait...");

				// The editor opens modeless as a sibling MDI child, so this form stays usable
				// while it is open.
				FormFileEditor formEditor = new FormFileEditor();
				formEditor.DataFile = textBoxDataFile.Text;
				// MdiParent is cast to FormMain, so this form must be hosted in a FormMain.
				formEditor.DataFont = ((FormMain)MdiParent).GetDataEditorFont();
				formEditor.MdiParent = this.MdiParent;
				formEditor.Show();

				this.statusProject.RestoreDefaultMessage();
				this.Cursor = Cursors.Default;
			}
			else
				MessageBox.Show(
					"The data file could not be found.  Please make sure you have specified the file correctly.", 
					"File Not Found", 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Asterisk);
      }

		private void btDataStatistics_Click(object sender, System.EventArgs e)
		{
			if(System.IO.File.Exists(textBoxDataFile.Text) == true)
			{
				this.Cursor = Cursors.WaitCursor;
				this.statusProject.SetMessage("Summarizing data file, please wait...");
				
				TextReportForm stats = new TextReportForm();
				stats.Title = string.Format("Summary of '{0}'", this.IProject.GetDataFile());
				// The summary is produced with the status strip passed in, and the window title
				// uses the project's stored data file path.
				stats.Text = this.IProject.GetDataFileSummary(statusProject);
				stats.ReportFont = ((FormMain)MdiParent).GetDataEditorFont();
				stats.MdiParent = this.MdiParent;
				stats.Show();

				this.statusProject.RestoreDefaultMessage();
				this.Cursor = Cursors.Default;
			}
			else
				MessageBox.Show(
					"The data file could not be found.  Please make sure you have specified the file correctly.", 
					"File Not Found", 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Asterisk);
		}

      private void textBoxDemographicsFile_TextChanged(object sender, System.EventArgs e)
      {
			// Unlike the data file, this path has no controls whose enabled state depends on it.
			bIsDirty |= IProject.SetDemographicsFile(textBoxDemographicsFile.Text);
			bEventOccurred = true;
      }

      private void btDemographicsFile_Click(object sender, System.EventArgs e)
      {
			OpenFileDialog dlgBrowse = new OpenFileDialog();

			// set up dialog
			dlgBrowse.Filter = SOLLAZAProject.SOLLAZAProjectInfo.DemographicsFileFilter;
			dlgBrowse.InitialDirectory = IProject.GetProjectPath();
			dlgBrowse.RestoreDirectory = true;
         
			// show dialog and change if they choose a filename
			if(dlgBrowse.ShowDialog() == DialogResult.OK)
				textBoxDemographicsFile.Text = dlgBrowse.FileName;
      }

      private void menuItemToolsCalibrate_Click(object sender, System.EventArgs e)
      {
			// The calibration form gets this project and this form's MDI parent, and is shown
			// modally without an owner argument.
			FormUtilityCalibrate formCalibrate = new FormUtilityCalibrate();
			formCalibrate.Project = this.IProject;
			formCalibrate.ReportMdiParent = this.MdiParent;
			formCalibrate.ShowDialog();
      }

      private void FormProject_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
      {
			// KeyPreview is on, so F1 reaches this handler even when a child control has the
			// focus.
			if(e.KeyCode == Keys.F1)
			{
				// The selected tab page's Name is the help topic key, so renaming a tab page
				// changes which topic opens.
				SOLLAZAApplication.ShowHelpTopic(this, tabcontrolProject.SelectedTab.Name);
				// Marking the key handled keeps the focused control from also acting on F1.
				e.Handled = true;
			}
      }
      #endregion
	}
}
