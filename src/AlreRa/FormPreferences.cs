/*
 * A modal preferences dialog that copies application settings into its controls when the form
 * loads and copies them back when OK is pressed. Private wrapper properties turn each control into
 * a typed value, and Load and btOK_Click both go through them, so each setting has one read path
 * and one write path. The three manual memory sizes have no control of their own: they live in
 * fields, come from parallel name and size arrays, can be changed in a child dialog, and are
 * written back together. The constructor must fill the startup combo before Load runs, and F1
 * opens help from anywhere in the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Text;

using SSI;
using SSI.Forms;
using SSI.Forms.Controls;
using SSI.Application;
using SSI.Application.ExtensionMethods;
using AlreRa.ZallaDex;

namespace AlreRa
{
	/// <summary>
	/// Modal dialog that loads AppSettings into its controls on Load and writes them back only on
	/// OK. Cancel writes nothing.
	/// </summary>
	public class FormPreferences : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.GroupBox groupBoxProjectFolder;
		private System.Windows.Forms.Label lblProjectFolder;
		private System.Windows.Forms.TextBox textBoxProjectFolder;
		private System.Windows.Forms.GroupBox groupBoxTextEditor;
		private System.Windows.Forms.GroupBox groupBoxOutputFiles;
		private System.Windows.Forms.Label lblOutputFiles;
		/// <summary>
		/// Each output-file checkbox stands for one extension string, and Load and btOK_Click must
		/// use the same string for a given box.
		/// </summary>
		private System.Windows.Forms.CheckBox ckCSV;
		private System.Windows.Forms.CheckBox ckCOV;
		private System.Windows.Forms.CheckBox ckHBU;
		private System.Windows.Forms.CheckBox ckHBV;
		private System.Windows.Forms.CheckBox ckRES;
		private System.Windows.Forms.CheckBox ckLOG;
		private System.Windows.Forms.GroupBox groupBoxMemFileSize;
		private System.Windows.Forms.GroupBox groupStartup;
		private System.Windows.Forms.CheckBox ckAutoMemManagement;
		private System.Windows.Forms.Button btManMemMangement;
		private System.Windows.Forms.Button btBrowseProjectFolder;
		private System.Windows.Forms.GroupBox groupBoxGraph;
		private System.Windows.Forms.RadioButton rdGraphNormal;
		private System.Windows.Forms.RadioButton rdGraphExpAverages;
        private SSI.Forms.Controls.VersionUpdateOptionView viewUpdateCheckOption;
        private Label lblStartupOption;
        private ComboBox cbStartupOption;
        private GroupBox groupLocale;
        /// <summary>
        /// The designer sets CurrentCulture to null, and Load then replaces it with the saved
        /// culture.
        /// </summary>
        private CSVCulturePicker pickLocale;
        private Label lblCSVData;
        private FontSelectionView viewFontSelector;
        private CheckBox ckXML;
        /// <summary>
        /// Manual memory sizes are held here between Load and OK, because no control shows them.
        /// </summary>
        private int iDataFileSize;
        /// <summary>
        /// These back CurBetasFileSize and CumBetasFileSize. btManMemMangement_Click reads and
        /// writes all three fields directly rather than through the properties.
        /// </summary>
        private int iCurFileSize;
		private int iCumFileSize;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Both directions trim, so surrounding spaces never reach AppSettings. The setter needs a
        /// non-null value.
        /// </summary>
        private string ProjectFolder { get { return textBoxProjectFolder.Text.Trim(); } set { textBoxProjectFolder.Text = value.Trim(); } }
        private Font DataEditorFont { get { return viewFontSelector.Font; } set { viewFontSelector.Font = value; } }
        /// <summary>
        /// Each of these seven flags is simply the checked state of one box, and the Load and OK
        /// handlers give it its meaning through an extension key.
        /// </summary>
        private bool HBU { get { return ckHBU.Checked; } set { ckHBU.Checked = value; } }
        private bool CSV { get { return ckCSV.Checked; } set { ckCSV.Checked = value; } }
        private bool HBV { get { return ckHBV.Checked; } set { ckHBV.Checked = value; } }
        private bool COV { get { return ckCOV.Checked; } set { ckCOV.Checked = value; } }
        private bool LOG { get { return ckLOG.Checked; } set { ckLOG.Checked = value; } }
        private bool RES { get { return ckRES.Checked; } set { ckRES.Checked = value; } }
        private bool XML { get { return ckXML.Checked; } set { ckXML.Checked = value; } }
        private MemoryManagementScheme MemScheme 
        {
            // An unchecked box means Manual, so the getter can only return Automatic or Manual.
            get { return ckAutoMemManagement.Checked ? MemoryManagementScheme.Automatic : MemoryManagementScheme.Manual; } 
            set
            {
                // Button state is set here as well as in CheckedChanged. When the box already
                // holds the value being assigned, no CheckedChanged fires, and the button would
                // keep a stale state.
                ckAutoMemManagement.Checked = value == MemoryManagementScheme.Automatic;
                btManMemMangement.Enabled = !ckAutoMemManagement.Checked;
            }
        }

		/// <summary>
		/// The size properties pass values straight to their fields with no range check, so any int
		/// is kept as given.
		/// </summary>
		private int DataFileSize
		{
			get{ return iDataFileSize;}
			set{iDataFileSize = value;}
		}
		private int CurBetasFileSize
		{
			get{return iCurFileSize;}
			set{iCurFileSize = value;}
		}
		private int CumBetasFileSize
		{
			get{return iCumFileSize;}
			set{iCumFileSize = value;}
		}

        /// <summary>
        /// The cast assumes the combo was filled with StartupOption values in the constructor and
        /// that an item is selected.
        /// </summary>
        private StartupOption StartupOption { get { return (StartupOption)cbStartupOption.SelectedValue; } set { cbStartupOption.SelectedValue = value; } }
        
        /// <summary>
        /// The setting is held by the VersionUpdateOptionView control, so this property only relays
        /// it.
        /// </summary>
        private WebUpdateCheckOptions UpdateCheckOption 
        {
			get{return viewUpdateCheckOption.Option;}
			set{viewUpdateCheckOption.Option = value;}
		}

        /// <summary>
        /// The designer checks neither radio button. So if the setter gets a value other than these
        /// two, both stay unchecked and the getter reports Normal.
        /// </summary>
        private ZallaDex.GraphData GraphData 
        { 
            get 
            {
                // The radio buttons share groupBoxGraph, so at most one of them can be checked,
                // and checking order does not affect the result.
                if (rdGraphNormal.Checked) 
                    return ZallaDex.GraphData.Normal;
                if (rdGraphExpAverages.Checked) 
                    return ZallaDex.GraphData.ExponentialAverages;
                // Should not get here
                return ZallaDex.GraphData.Normal;
            } 
            set 
            {
                if (value == ZallaDex.GraphData.Normal) 
                    rdGraphNormal.Checked = true;
                else if (value == ZallaDex.GraphData.ExponentialAverages) 
                    rdGraphExpAverages.Checked = true;
            }
        }

		/// <summary>
		/// Until Load runs, the controls hold their designer defaults: automatic memory is checked,
		/// the Custom button is disabled and no graph radio button is checked.
		/// </summary>
		public FormPreferences()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Must run after InitializeComponent, which creates the combo. The StartupOption
            // property casts SelectedValue, so the combo has to hold StartupOption values before
            // Load assigns one.
            ComboBoxHelper<StartupOption>.CreateHelpers(ref cbStartupOption, EnumerationExtensions.GetValues<StartupOption>());
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.groupBoxProjectFolder = new System.Windows.Forms.GroupBox();
            this.btBrowseProjectFolder = new System.Windows.Forms.Button();
            this.textBoxProjectFolder = new System.Windows.Forms.TextBox();
            this.lblProjectFolder = new System.Windows.Forms.Label();
            this.groupBoxTextEditor = new System.Windows.Forms.GroupBox();
            this.viewFontSelector = new SSI.Forms.Controls.FontSelectionView();
            this.groupBoxOutputFiles = new System.Windows.Forms.GroupBox();
            this.ckXML = new System.Windows.Forms.CheckBox();
            this.ckRES = new System.Windows.Forms.CheckBox();
            this.ckLOG = new System.Windows.Forms.CheckBox();
            this.ckCOV = new System.Windows.Forms.CheckBox();
            this.ckHBV = new System.Windows.Forms.CheckBox();
            this.ckHBU = new System.Windows.Forms.CheckBox();
            this.ckCSV = new System.Windows.Forms.CheckBox();
            this.lblOutputFiles = new System.Windows.Forms.Label();
            this.groupBoxMemFileSize = new System.Windows.Forms.GroupBox();
            this.btManMemMangement = new System.Windows.Forms.Button();
            this.ckAutoMemManagement = new System.Windows.Forms.CheckBox();
            this.groupStartup = new System.Windows.Forms.GroupBox();
            this.viewUpdateCheckOption = new SSI.Forms.Controls.VersionUpdateOptionView();
            this.lblStartupOption = new System.Windows.Forms.Label();
            this.cbStartupOption = new System.Windows.Forms.ComboBox();
            this.groupBoxGraph = new System.Windows.Forms.GroupBox();
            this.rdGraphExpAverages = new System.Windows.Forms.RadioButton();
            this.rdGraphNormal = new System.Windows.Forms.RadioButton();
            this.groupLocale = new System.Windows.Forms.GroupBox();
            this.pickLocale = new SSI.Forms.Controls.CSVCulturePicker();
            this.lblCSVData = new System.Windows.Forms.Label();
            this.groupBoxProjectFolder.SuspendLayout();
            this.groupBoxTextEditor.SuspendLayout();
            this.groupBoxOutputFiles.SuspendLayout();
            this.groupBoxMemFileSize.SuspendLayout();
            this.groupStartup.SuspendLayout();
            this.groupBoxGraph.SuspendLayout();
            this.groupLocale.SuspendLayout();
            this.SuspendLayout();
            // 
            // btOK
            // 
            this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btOK.Location = new System.Drawing.Point(288, 654);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(72, 23);
            this.btOK.TabIndex = 0;
            this.btOK.Text = "OK";
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(368, 654);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(72, 23);
            this.btCancel.TabIndex = 1;
            this.btCancel.Text = "Cancel";
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // groupBoxProjectFolder
            // 
            this.groupBoxProjectFolder.Controls.Add(this.btBrowseProjectFolder);
            this.groupBoxProjectFolder.Controls.Add(this.textBoxProjectFolder);
            this.groupBoxProjectFolder.Controls.Add(this.lblProjectFolder);
            this.groupBoxProjectFolder.Location = new System.Drawing.Point(8, 4);
            this.groupBoxProjectFolder.Name = "groupBoxProjectFolder";
            this.groupBoxProjectFolder.Size = new System.Drawing.Size(444, 72);
            this.groupBoxProjectFolder.TabIndex = 2;
            this.groupBoxProjectFolder.TabStop = false;
            this.groupBoxProjectFolder.Text = "Project Folder";
            // 
            // btBrowseProjectFolder
            // 
            this.btBrowseProjectFolder.Location = new System.Drawing.Point(364, 40);
            this.btBrowseProjectFolder.Name = "btBrowseProjectFolder";
            this.btBrowseProjectFolder.Size = new System.Drawing.Size(72, 23);
            this.btBrowseProjectFolder.TabIndex = 2;
            this.btBrowseProjectFolder.Text = "Browse...";
            this.btBrowseProjectFolder.Click += new System.EventHandler(this.btBrowseProjectFolder_Click);
            // 
            // textBoxProjectFolder
            // 
            this.textBoxProjectFolder.Location = new System.Drawing.Point(8, 40);
            this.textBoxProjectFolder.Name = "textBoxProjectFolder";
            this.textBoxProjectFolder.Size = new System.Drawing.Size(348, 20);
            this.textBoxProjectFolder.TabIndex = 1;
            // 
            // lblProjectFolder
            // 
            this.lblProjectFolder.Location = new System.Drawing.Point(8, 16);
            this.lblProjectFolder.Name = "lblProjectFolder";
            this.lblProjectFolder.Size = new System.Drawing.Size(288, 16);
            this.lblProjectFolder.TabIndex = 0;
            this.lblProjectFolder.Text = "Use this folder as the default for new projects:";
            // 
            // groupBoxTextEditor
            // 
            this.groupBoxTextEditor.Controls.Add(this.viewFontSelector);
            this.groupBoxTextEditor.Location = new System.Drawing.Point(8, 80);
            this.groupBoxTextEditor.Name = "groupBoxTextEditor";
            this.groupBoxTextEditor.Size = new System.Drawing.Size(444, 56);
            this.groupBoxTextEditor.TabIndex = 3;
            this.groupBoxTextEditor.TabStop = false;
            this.groupBoxTextEditor.Text = "Data File Editor";
            // 
            // viewFontSelector
            // 
            this.viewFontSelector.Location = new System.Drawing.Point(8, 19);
            this.viewFontSelector.Name = "viewFontSelector";
            this.viewFontSelector.Size = new System.Drawing.Size(430, 23);
            this.viewFontSelector.TabIndex = 0;
            // 
            // groupBoxOutputFiles
            // 
            this.groupBoxOutputFiles.Controls.Add(this.ckXML);
            this.groupBoxOutputFiles.Controls.Add(this.ckRES);
            this.groupBoxOutputFiles.Controls.Add(this.ckLOG);
            this.groupBoxOutputFiles.Controls.Add(this.ckCOV);
            this.groupBoxOutputFiles.Controls.Add(this.ckHBV);
            this.groupBoxOutputFiles.Controls.Add(this.ckHBU);
            this.groupBoxOutputFiles.Controls.Add(this.ckCSV);
            this.groupBoxOutputFiles.Controls.Add(this.lblOutputFiles);
            this.groupBoxOutputFiles.Location = new System.Drawing.Point(8, 140);
            this.groupBoxOutputFiles.Name = "groupBoxOutputFiles";
            this.groupBoxOutputFiles.Size = new System.Drawing.Size(444, 188);
            this.groupBoxOutputFiles.TabIndex = 4;
            this.groupBoxOutputFiles.TabStop = false;
            this.groupBoxOutputFiles.Text = "Output Files";
            // 
            // ckXML
            // 
            this.ckXML.Location = new System.Drawing.Point(16, 120);
            this.ckXML.Name = "ckXML";
            this.ckXML.Size = new System.Drawing.Size(420, 16);
            this.ckXML.TabIndex = 5;
            this.ckXML.Text = "XML (Layout file for online simulator)";
            // 
            // ckRES
            // 
            this.ckRES.Location = new System.Drawing.Point(16, 160);
            this.ckRES.Name = "ckRES";
            this.ckRES.Size = new System.Drawing.Size(420, 16);
            this.ckRES.TabIndex = 7;
            this.ckRES.Text = "Restart (Information to restart previous runs)";
            // 
            // ckLOG
            // 
            this.ckLOG.Location = new System.Drawing.Point(16, 140);
            this.ckLOG.Name = "ckLOG";
            this.ckLOG.Size = new System.Drawing.Size(420, 16);
            this.ckLOG.TabIndex = 6;
            this.ckLOG.Text = "LOG (Estimation history)";
            // 
            // ckCOV
            // 
            this.ckCOV.Location = new System.Drawing.Point(16, 100);
            this.ckCOV.Name = "ckCOV";
            this.ckCOV.Size = new System.Drawing.Size(420, 16);
            this.ckCOV.TabIndex = 4;
            this.ckCOV.Text = "COV (Variance-covariance matrix of unconstrained population part-worths)";
            // 
            // ckHBV
            // 
            this.ckHBV.Location = new System.Drawing.Point(16, 80);
            this.ckHBV.Name = "ckHBV";
            this.ckHBV.Size = new System.Drawing.Size(420, 16);
            this.ckHBV.TabIndex = 3;
            this.ckHBV.Text = "HBV (Variances of average part-worths)";
            // 
            // ckHBU
            // 
            this.ckHBU.Location = new System.Drawing.Point(16, 40);
            this.ckHBU.Name = "ckHBU";
            this.ckHBU.Size = new System.Drawing.Size(420, 16);
            this.ckHBU.TabIndex = 1;
            this.ckHBU.Text = "HBU (Average part-worth estimates)";
            // 
            // ckCSV
            // 
            this.ckCSV.Location = new System.Drawing.Point(16, 60);
            this.ckCSV.Name = "ckCSV";
            this.ckCSV.Size = new System.Drawing.Size(420, 16);
            this.ckCSV.TabIndex = 2;
            this.ckCSV.Text = "CSV (Comma-separated part-worths)";
            // 
            // lblOutputFiles
            // 
            this.lblOutputFiles.Location = new System.Drawing.Point(8, 20);
            this.lblOutputFiles.Name = "lblOutputFiles";
            this.lblOutputFiles.Size = new System.Drawing.Size(428, 16);
            this.lblOutputFiles.TabIndex = 0;
            this.lblOutputFiles.Text = "In addition to the standard output, create the following files during/after estim" +
                "ation:";
            // 
            // groupBoxMemFileSize
            // 
            this.groupBoxMemFileSize.Controls.Add(this.btManMemMangement);
            this.groupBoxMemFileSize.Controls.Add(this.ckAutoMemManagement);
            this.groupBoxMemFileSize.Location = new System.Drawing.Point(8, 440);
            this.groupBoxMemFileSize.Name = "groupBoxMemFileSize";
            this.groupBoxMemFileSize.Size = new System.Drawing.Size(444, 48);
            this.groupBoxMemFileSize.TabIndex = 6;
            this.groupBoxMemFileSize.TabStop = false;
            this.groupBoxMemFileSize.Text = "Memory Usage (Advanced)";
            // 
            // btManMemMangement
            // 
            this.btManMemMangement.Enabled = false;
            this.btManMemMangement.Location = new System.Drawing.Point(360, 16);
            this.btManMemMangement.Name = "btManMemMangement";
            this.btManMemMangement.Size = new System.Drawing.Size(75, 23);
            this.btManMemMangement.TabIndex = 1;
            this.btManMemMangement.Text = "Custom...";
            this.btManMemMangement.Click += new System.EventHandler(this.btManMemMangement_Click);
            // 
            // ckAutoMemManagement
            // 
            this.ckAutoMemManagement.Checked = true;
            this.ckAutoMemManagement.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckAutoMemManagement.Location = new System.Drawing.Point(8, 16);
            this.ckAutoMemManagement.Name = "ckAutoMemManagement";
            this.ckAutoMemManagement.Size = new System.Drawing.Size(344, 23);
            this.ckAutoMemManagement.TabIndex = 0;
            this.ckAutoMemManagement.Text = "Automatically determine memory usage (recommended)";
            this.ckAutoMemManagement.CheckedChanged += new System.EventHandler(this.ckAutoMemManagement_CheckedChanged);
            // 
            // groupStartup
            // 
            this.groupStartup.Controls.Add(this.viewUpdateCheckOption);
            this.groupStartup.Controls.Add(this.lblStartupOption);
            this.groupStartup.Controls.Add(this.cbStartupOption);
            this.groupStartup.Location = new System.Drawing.Point(8, 492);
            this.groupStartup.Name = "groupStartup";
            this.groupStartup.Size = new System.Drawing.Size(444, 72);
            this.groupStartup.TabIndex = 7;
            this.groupStartup.TabStop = false;
            this.groupStartup.Text = "Startup Options";
            // 
            // viewUpdateCheckOption
            // 
            this.viewUpdateCheckOption.Location = new System.Drawing.Point(11, 40);
            this.viewUpdateCheckOption.Name = "viewUpdateCheckOption";
            this.viewUpdateCheckOption.Size = new System.Drawing.Size(281, 21);
            this.viewUpdateCheckOption.TabIndex = 2;
            // 
            // lblStartupOption
            // 
            this.lblStartupOption.AutoSize = true;
            this.lblStartupOption.Location = new System.Drawing.Point(10, 16);
            this.lblStartupOption.Name = "lblStartupOption";
            this.lblStartupOption.Size = new System.Drawing.Size(128, 13);
            this.lblStartupOption.TabIndex = 0;
            this.lblStartupOption.Text = "When the software starts,";
            // 
            // cbStartupOption
            // 
            this.cbStartupOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStartupOption.FormattingEnabled = true;
            this.cbStartupOption.Location = new System.Drawing.Point(142, 13);
            this.cbStartupOption.Name = "cbStartupOption";
            this.cbStartupOption.Size = new System.Drawing.Size(247, 21);
            this.cbStartupOption.TabIndex = 1;
            // 
            // groupBoxGraph
            // 
            this.groupBoxGraph.Controls.Add(this.rdGraphExpAverages);
            this.groupBoxGraph.Controls.Add(this.rdGraphNormal);
            this.groupBoxGraph.Location = new System.Drawing.Point(8, 570);
            this.groupBoxGraph.Name = "groupBoxGraph";
            this.groupBoxGraph.Size = new System.Drawing.Size(444, 72);
            this.groupBoxGraph.TabIndex = 8;
            this.groupBoxGraph.TabStop = false;
            this.groupBoxGraph.Text = "Graph";
            // 
            // rdGraphExpAverages
            // 
            this.rdGraphExpAverages.Location = new System.Drawing.Point(8, 44);
            this.rdGraphExpAverages.Name = "rdGraphExpAverages";
            this.rdGraphExpAverages.Size = new System.Drawing.Size(428, 20);
            this.rdGraphExpAverages.TabIndex = 1;
            this.rdGraphExpAverages.Text = "Population exponential moving averages";
            // 
            // rdGraphNormal
            // 
            this.rdGraphNormal.Location = new System.Drawing.Point(8, 20);
            this.rdGraphNormal.Name = "rdGraphNormal";
            this.rdGraphNormal.Size = new System.Drawing.Size(428, 20);
            this.rdGraphNormal.TabIndex = 0;
            this.rdGraphNormal.Text = "Population averages";
            // 
            // groupLocale
            // 
            this.groupLocale.Controls.Add(this.pickLocale);
            this.groupLocale.Controls.Add(this.lblCSVData);
            this.groupLocale.Location = new System.Drawing.Point(8, 334);
            this.groupLocale.Name = "groupLocale";
            this.groupLocale.Size = new System.Drawing.Size(444, 100);
            this.groupLocale.TabIndex = 5;
            this.groupLocale.TabStop = false;
            this.groupLocale.Text = "CSV Data Format";
            // 
            // pickLocale
            // 
            this.pickLocale.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pickLocale.CurrentCulture = null;
            this.pickLocale.Location = new System.Drawing.Point(18, 32);
            this.pickLocale.Name = "pickLocale";
            this.pickLocale.Size = new System.Drawing.Size(420, 60);
            this.pickLocale.TabIndex = 1;
            // 
            // lblCSVData
            // 
            this.lblCSVData.AutoSize = true;
            this.lblCSVData.Location = new System.Drawing.Point(10, 16);
            this.lblCSVData.Name = "lblCSVData";
            this.lblCSVData.Size = new System.Drawing.Size(405, 13);
            this.lblCSVData.TabIndex = 0;
            this.lblCSVData.Text = "Read/write CSV data using this locale (See Windows Control Panel for regional info" +
                "):";
            // 
            // FormPreferences
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(458, 686);
            this.Controls.Add(this.groupLocale);
            this.Controls.Add(this.groupBoxGraph);
            this.Controls.Add(this.groupStartup);
            this.Controls.Add(this.groupBoxMemFileSize);
            this.Controls.Add(this.groupBoxOutputFiles);
            this.Controls.Add(this.groupBoxTextEditor);
            this.Controls.Add(this.groupBoxProjectFolder);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormPreferences";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Preferences";
            this.Load += new System.EventHandler(this.FormPreferences_Load);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FormPreferences_KeyUp);
            this.groupBoxProjectFolder.ResumeLayout(false);
            this.groupBoxProjectFolder.PerformLayout();
            this.groupBoxTextEditor.ResumeLayout(false);
            this.groupBoxOutputFiles.ResumeLayout(false);
            this.groupBoxMemFileSize.ResumeLayout(false);
            this.groupStartup.ResumeLayout(false);
            this.groupStartup.PerformLayout();
            this.groupBoxGraph.ResumeLayout(false);
            this.groupLocale.ResumeLayout(false);
            this.groupLocale.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only a disposing call releases managed components; the finalizer path goes straight
			// to the base class.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Event Handlers
        private void FormPreferences_Load(object sender, EventArgs e)
        {
            ProjectFolder = SOLLAZAApplication.AppSettings.ProjectFolder;
            DataEditorFont = SOLLAZAApplication.AppSettings.DataEditorFont;

            // Going through the IOptionalFiles view gives the per-extension ShouldWriteExt query
            // used for the seven checkboxes below.
            ZallaDex.IOptionalFiles optionalFiles = SOLLAZAApplication.AppSettings;

            HBU = optionalFiles.ShouldWriteExt("HBU");
            CSV = optionalFiles.ShouldWriteExt("CSV");
            HBV = optionalFiles.ShouldWriteExt("HBV");
            COV = optionalFiles.ShouldWriteExt("COV");
            LOG = optionalFiles.ShouldWriteExt("LOG");
            RES = optionalFiles.ShouldWriteExt("RES");
            XML = optionalFiles.ShouldWriteExt("XML");

            pickLocale.CurrentCulture = SOLLAZAApplication.AppSettings.CurrentCulture;

            GraphData = SOLLAZAApplication.AppSettings.GraphData;
            // This assignment depends on the combo having been filled with StartupOption items in
            // the constructor.
            StartupOption = SOLLAZAApplication.AppSettings.StartupOption;
            UpdateCheckOption = SOLLAZAApplication.AppSettings.UpdateCheckOption;
            DataEditorFont = SOLLAZAApplication.AppSettings.DataEditorFont;
            // The MemScheme setter also enables or disables the Custom button, so the button is
            // correct even when no CheckedChanged fires.
            MemScheme = SOLLAZAApplication.AppSettings.MemoryScheme;

            var names = SOLLAZAApplication.AppSettings.ManualSizeList;
            // The sizes are requested with the same names array, so sizes[i] belongs to names[i].
            // For example, if names is {"DataFileSize","CumFileSize"}, then sizes[0] goes to
            // DataFileSize and sizes[1] to CumBetasFileSize, while CurBetasFileSize keeps its
            // field default of 0.
            var sizes = SOLLAZAApplication.AppSettings.GetManualSizes(names);

            // names and sizes are parallel arrays matched by index. Any name other than these
            // three throws and stops Load.
            for (int i = 0; i < names.Length; i++)
            {
                if (names[i] == "DataFileSize")
                {
                    DataFileSize = sizes[i];
                }
                else if (names[i] == "CurFileSize")
                {
                    CurBetasFileSize = sizes[i];
                }
                else if (names[i] == "CumFileSize")
                {
                    CumBetasFileSize = sizes[i];
                }
                else
                {
                    throw new Exception("Unknown size type");
                }
            }
        }

		/// <summary>
		/// Setting DialogResult closes the modal dialog.
		/// </summary>
		private void btOK_Click(object sender, System.EventArgs e)
		{
			// Settings are written in the same order Load read them, each through the same wrapper
			// property.
			SOLLAZAApplication.AppSettings.ProjectFolder = ProjectFolder;
			SOLLAZAApplication.AppSettings.DataEditorFont = DataEditorFont;

			ZallaDex.IOptionalFiles optionalFiles = SOLLAZAApplication.AppSettings;
			optionalFiles.SetFileOption("HBU", HBU);
			optionalFiles.SetFileOption("CSV", CSV);
            optionalFiles.SetFileOption("HBV", HBV);
            optionalFiles.SetFileOption("COV", COV);
            optionalFiles.SetFileOption("LOG", LOG);
            optionalFiles.SetFileOption("RES", RES);
            optionalFiles.SetFileOption("XML", XML);

            // The culture chosen in the picker is stored as it is.
            SOLLAZAApplication.AppSettings.CurrentCulture = pickLocale.CurrentCulture;

            SOLLAZAApplication.AppSettings.GraphData = GraphData;
            SOLLAZAApplication.AppSettings.StartupOption = StartupOption;
            SOLLAZAApplication.AppSettings.UpdateCheckOption = UpdateCheckOption;
            SOLLAZAApplication.AppSettings.DataEditorFont = DataEditorFont;
            // Only the scheme is stored here. The manual sizes below are saved whether Automatic
            // or Manual is chosen.
            SOLLAZAApplication.AppSettings.MemoryScheme = MemScheme;

            var names = SOLLAZAApplication.AppSettings.ManualSizeList;
            // A fresh array of the same length. Every slot is filled by the loop, or the loop
            // throws.
            var sizes = new int[names.Length];

            // Everything above is already written to AppSettings by this point. An unknown size
            // name throws here, before SetManualSizes runs and before the dialog closes.
            for (int i = 0; i < names.Length; i++)
            {
                if (names[i] == "DataFileSize")
                {
                    sizes[i] = DataFileSize;
                }
                else if (names[i] == "CurFileSize")
                {
                    sizes[i] = CurBetasFileSize;
                }
                else if (names[i] == "CumFileSize")
                {
                    sizes[i] = CumBetasFileSize;
                }
                else
                {
                    throw new Exception("Unknown size type");
                }
            }

            // The names passed back are the same array read from ManualSizeList, so index i still
            // pairs a name with its size.
            SOLLAZAApplication.AppSettings.SetManualSizes(names, sizes);

			// Close form
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// The designer also gives btCancel DialogResult.Cancel and makes it the form's
		/// CancelButton, so Escape closes the dialog this way too.
		/// </summary>
		private void btCancel_Click(object sender, System.EventArgs e)
		{
			// Close form
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Cancelling the browser leaves the typed folder unchanged. Trimming happens when OK reads
		/// ProjectFolder.
		/// </summary>
		private void btBrowseProjectFolder_Click(object sender, System.EventArgs e)
		{
			// A new browser is created on each click and disposed once it closes.
			FolderBrowserDialog dlgFolder = new FolderBrowserDialog();
			if( dlgFolder.ShowDialog() == DialogResult.OK )
			{
				// The selected path is placed in the box as it is; the ProjectFolder getter trims
				// it later.
				textBoxProjectFolder.Text = dlgFolder.SelectedPath;
			}
			dlgFolder.Dispose();
		}

        /// <summary>
        /// The child dialog edits copies of the three sizes. They are written back only when it
        /// returns OK, and reach AppSettings only when this dialog's OK is pressed.
        /// </summary>
        private void btManMemMangement_Click(object sender, EventArgs e)
        {
            // The child dialog starts from the values currently held here, which may already
            // differ from AppSettings if Custom was used earlier in this session.
            var form = new FormMemoryThrottle();
            form.DataFileSize = iDataFileSize;
            form.CurBetasFileSize = iCurFileSize;
            form.CumBetasFileSize = iCumFileSize;
            if (form.ShowDialog() == DialogResult.OK)
            {
                iDataFileSize = form.DataFileSize;
                iCurFileSize = form.CurBetasFileSize;
                iCumFileSize = form.CumBetasFileSize;
            }
            form.Dispose();
        }

        /// <summary>
        /// This keeps the Custom button usable only while the manual scheme is selected.
        /// </summary>
        private void ckAutoMemManagement_CheckedChanged(object sender, EventArgs e)
        {
            btManMemMangement.Enabled = !ckAutoMemManagement.Checked;
        }

        /// <summary>
        /// KeyPreview is set, so F1 reaches the form even while a child control has focus.
        /// </summary>
        private void FormPreferences_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                // The Introduction help topic opens with this form as its owner, and Handled marks
                // the key as dealt with.
                SOLLAZAApplication.ShowHelpTopic(this, "Introduction");
                e.Handled = true;
            }
        }

		#endregion
	}
}
