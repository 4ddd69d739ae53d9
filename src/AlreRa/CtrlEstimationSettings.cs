/*
 * Edits a project's estimation settings: four whole-number iteration settings, three on/off flags,
 * and modal editors for constraints and respondent filters. Load reads each setting's current
 * value, default and range from the project into the text boxes, the checkboxes and the numeric
 * extender. After that, each edit is written straight back through the matching project setter,
 * the setter's result is merged into one dirty flag, and DirtyChanged is raised. Two blue labels
 * summarise the iteration plan and the data options, and are rebuilt whenever the values they
 * depend on change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SSI.Application;
using SSI.Data;
using SSI.Forms;
using AlreRa.ZallaDex;


using AlreRa.SOLLAZAProject;
using IProject = AlreRa.SOLLAZAProject.IACAHBProject;


namespace AlreRa
{
    /// <summary>
    /// Summary description for CtrlEstimationSettings.
    /// </summary>
    public class CtrlEstimationSettings : System.Windows.Forms.UserControl
    {
        #region Member Variables
        private System.Windows.Forms.GroupBox groupBoxIterationSettings;
        private System.Windows.Forms.TextBox textBoxBurnInIters;
        private System.Windows.Forms.TextBox textBoxSavedDraws;
        private System.Windows.Forms.TextBox textBoxSkipDraws;
        private System.Windows.Forms.TextBox textBoxSkipLog;
        private System.Windows.Forms.Label lblBurnInIters;
        private System.Windows.Forms.Label lblSavedDraws;
        private System.Windows.Forms.Label lblSkipDraws;
        private System.Windows.Forms.Label lblSkipLog;
        private System.Windows.Forms.CheckBox checkBoxSaveRandomDraws;
        private System.Windows.Forms.Label lblSaveRandomDraws;
        private System.Windows.Forms.Label lblIterSummary;
        private System.Windows.Forms.GroupBox groupBoxDataSettings;
        private System.Windows.Forms.Button btConstraints;
        private System.Windows.Forms.Button btRespFilters;
        private System.Windows.Forms.CheckBox checkBoxUseConstraints;
        private System.Windows.Forms.CheckBox checkBoxRespFilters;
        private System.Windows.Forms.Label lblDataSummary;
        private System.Windows.Forms.GroupBox groupBoxDefaults;
        private System.Windows.Forms.Button btRestoreDefaults;
        /// <summary>
        /// Holds per-box Default, Min, Max and AllowDecimal settings and reports validity through
        /// IsValid. Load replaces the designer's values with the project's, and Restore Defaults
        /// reads Default back from here.
        /// </summary>
        private NumericTextBoxExtender numericTextBoxExtender;

        /// <summary>
        /// Used when draws are not saved: {0} is burn-in, {1} is saved draws and {2} is their sum.
        /// </summary>
        private const string strIterationSummary = "Estimation will run {0} iterations before assuming convergence, and then {1} iterations for a total of {2} iterations.";
        /// <summary>
        /// Used when draws are saved: {1} is saved draws times the skip factor, {2} is the skip
        /// factor and {3} adds burn-in to {1}.
        /// </summary>
        private const string strSaveDrawsIterationSummary = "Estimation will run {0} iterations before assuming convergence, and then {1} iterations while saving each {2} iteration(s), for a total of {3} iterations.";
        /// <summary>
        /// Each placeholder receives a count or the word "no". {0} can also receive "all".
        /// </summary>
        private const string strDataSummary = "Estimation will constrain {0} attribute(s) and use {1} respondent filter(s).";
        /// <summary>
        /// Replaces the iteration summary whenever burn-in, saved draws or skip draws fails the
        /// extender's validity check.
        /// </summary>
        private const string strSummaryError = "The summary cannot be shown while some settings are invalid.";
        #endregion


        /// <summary>
        /// Event handler to notify when the control has been changed
        /// </summary>
        public event DirtyEventHandler DirtyChanged;

        #region Properties
        /// <summary>
        /// Property to set the project.  The project interface will be passed into each sub-window as needed.
        /// </summary>
        public IProject Project
        {
            // This must be assigned before the control loads. Load skips all setup when it is
            // null.
            set { IProject = value; }
        }
        #endregion

        #region Member Variables
        /// <summary>
        /// The same project object is handed unchanged to the constraints and respondent-filter
        /// dialogs, so their edits land in the same project.
        /// </summary>
        private IProject IProject = null;
        /// <summary>
        /// Starts false and is the value carried by every DirtyChanged event this control raises.
        /// </summary>
        private bool bIsDirty = false;

        /// <summary>
        /// These three defaults remain false if Load runs without a project.
        /// </summary>
        private bool bSaveDrawsDefault;
        private bool bUseConstraintsDefault;
        private bool bUseRespFilterDefault;
        #endregion

        #region Constructor
        /// <summary>
        /// Standard constructor
        /// </summary>
        public CtrlEstimationSettings()
        {
            // Wires the designer handlers that write to the project. The summary handlers are
            // attached later in Load, so the designer handlers run first on each event.
            InitializeComponent();
        }
        #endregion

        #region Standard Code
        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns numericTextBoxExtender, so disposing it also releases the extender.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #endregion

        #region Component Designer generated code
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBoxIterationSettings = new System.Windows.Forms.GroupBox();
            this.lblIterSummary = new System.Windows.Forms.Label();
            this.lblSaveRandomDraws = new System.Windows.Forms.Label();
            this.checkBoxSaveRandomDraws = new System.Windows.Forms.CheckBox();
            this.lblSkipLog = new System.Windows.Forms.Label();
            this.lblSkipDraws = new System.Windows.Forms.Label();
            this.lblSavedDraws = new System.Windows.Forms.Label();
            this.lblBurnInIters = new System.Windows.Forms.Label();
            this.textBoxSkipLog = new System.Windows.Forms.TextBox();
            this.textBoxSkipDraws = new System.Windows.Forms.TextBox();
            this.textBoxSavedDraws = new System.Windows.Forms.TextBox();
            this.textBoxBurnInIters = new System.Windows.Forms.TextBox();
            this.groupBoxDataSettings = new System.Windows.Forms.GroupBox();
            this.lblDataSummary = new System.Windows.Forms.Label();
            this.checkBoxRespFilters = new System.Windows.Forms.CheckBox();
            this.checkBoxUseConstraints = new System.Windows.Forms.CheckBox();
            this.btRespFilters = new System.Windows.Forms.Button();
            this.btConstraints = new System.Windows.Forms.Button();
            this.groupBoxDefaults = new System.Windows.Forms.GroupBox();
            this.btRestoreDefaults = new System.Windows.Forms.Button();
            this.numericTextBoxExtender = new SSI.Forms.NumericTextBoxExtender(this.components);
            this.groupBoxIterationSettings.SuspendLayout();
            this.groupBoxDataSettings.SuspendLayout();
            this.groupBoxDefaults.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxIterationSettings
            // 
            this.groupBoxIterationSettings.Controls.Add(this.lblIterSummary);
            this.groupBoxIterationSettings.Controls.Add(this.lblSaveRandomDraws);
            this.groupBoxIterationSettings.Controls.Add(this.checkBoxSaveRandomDraws);
            this.groupBoxIterationSettings.Controls.Add(this.lblSkipLog);
            this.groupBoxIterationSettings.Controls.Add(this.lblSkipDraws);
            this.groupBoxIterationSettings.Controls.Add(this.lblSavedDraws);
            this.groupBoxIterationSettings.Controls.Add(this.lblBurnInIters);
            this.groupBoxIterationSettings.Controls.Add(this.textBoxSkipLog);
            this.groupBoxIterationSettings.Controls.Add(this.textBoxSkipDraws);
            this.groupBoxIterationSettings.Controls.Add(this.textBoxSavedDraws);
            this.groupBoxIterationSettings.Controls.Add(this.textBoxBurnInIters);
            this.groupBoxIterationSettings.Location = new System.Drawing.Point(0, 0);
            this.groupBoxIterationSettings.Name = "groupBoxIterationSettings";
            this.groupBoxIterationSettings.Size = new System.Drawing.Size(352, 200);
            this.groupBoxIterationSettings.TabIndex = 0;
            this.groupBoxIterationSettings.TabStop = false;
            this.groupBoxIterationSettings.Text = "Iterations";
            // 
            // lblIterSummary
            // 
            this.lblIterSummary.BackColor = System.Drawing.SystemColors.Control;
            this.lblIterSummary.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblIterSummary.ForeColor = System.Drawing.Color.Blue;
            this.lblIterSummary.Location = new System.Drawing.Point(8, 144);
            this.lblIterSummary.Name = "lblIterSummary";
            this.lblIterSummary.Size = new System.Drawing.Size(336, 48);
            this.lblIterSummary.TabIndex = 10;
            this.lblIterSummary.Text = "Estimation will run xxxxxxx iterations before assuming convergence, and then xxxx" +
                "xxx iterations while saving each xth iteration, for a total of xxxxxx iteration" +
                "s.";
            // 
            // lblSaveRandomDraws
            // 
            this.lblSaveRandomDraws.Location = new System.Drawing.Point(8, 64);
            this.lblSaveRandomDraws.Name = "lblSaveRandomDraws";
            this.lblSaveRandomDraws.Size = new System.Drawing.Size(256, 20);
            this.lblSaveRandomDraws.TabIndex = 4;
            this.lblSaveRandomDraws.Text = "Save random draws";
            this.lblSaveRandomDraws.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // checkBoxSaveRandomDraws
            // 
            this.checkBoxSaveRandomDraws.Location = new System.Drawing.Point(272, 64);
            this.checkBoxSaveRandomDraws.Name = "checkBoxSaveRandomDraws";
            this.checkBoxSaveRandomDraws.Size = new System.Drawing.Size(16, 20);
            this.checkBoxSaveRandomDraws.TabIndex = 5;
            this.checkBoxSaveRandomDraws.CheckedChanged += new System.EventHandler(this.checkBoxSaveRandomDraws_CheckedChanged);
            // 
            // lblSkipLog
            // 
            this.lblSkipLog.Location = new System.Drawing.Point(8, 112);
            this.lblSkipLog.Name = "lblSkipLog";
            this.lblSkipLog.Size = new System.Drawing.Size(256, 20);
            this.lblSkipLog.TabIndex = 8;
            this.lblSkipLog.Text = "Skip factor for printing in log file";
            this.lblSkipLog.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSkipDraws
            // 
            this.lblSkipDraws.Location = new System.Drawing.Point(8, 88);
            this.lblSkipDraws.Name = "lblSkipDraws";
            this.lblSkipDraws.Size = new System.Drawing.Size(256, 20);
            this.lblSkipDraws.TabIndex = 6;
            this.lblSkipDraws.Text = "Skip factor for using draws (if saving draws)";
            this.lblSkipDraws.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSavedDraws
            // 
            this.lblSavedDraws.Location = new System.Drawing.Point(8, 40);
            this.lblSavedDraws.Name = "lblSavedDraws";
            this.lblSavedDraws.Size = new System.Drawing.Size(256, 20);
            this.lblSavedDraws.TabIndex = 2;
            this.lblSavedDraws.Text = "Number of draws to be used for each respondent";
            this.lblSavedDraws.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblBurnInIters
            // 
            this.lblBurnInIters.Location = new System.Drawing.Point(8, 16);
            this.lblBurnInIters.Name = "lblBurnInIters";
            this.lblBurnInIters.Size = new System.Drawing.Size(256, 20);
            this.lblBurnInIters.TabIndex = 0;
            this.lblBurnInIters.Text = "Number of iterations before using results";
            this.lblBurnInIters.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBoxSkipLog
            // 
            this.numericTextBoxExtender.SetAllowDecimal(this.textBoxSkipLog, false);
            this.numericTextBoxExtender.SetAllowNegative(this.textBoxSkipLog, false);
            this.numericTextBoxExtender.SetDefault(this.textBoxSkipLog, 0);
            this.numericTextBoxExtender.SetEnabled(this.textBoxSkipLog, true);
            this.numericTextBoxExtender.SetErrorColor(this.textBoxSkipLog, System.Drawing.Color.Red);
            this.textBoxSkipLog.Location = new System.Drawing.Point(272, 112);
            this.numericTextBoxExtender.SetMax(this.textBoxSkipLog, 100000);
            this.numericTextBoxExtender.SetMin(this.textBoxSkipLog, 1);
            this.textBoxSkipLog.Name = "textBoxSkipLog";
            this.textBoxSkipLog.Size = new System.Drawing.Size(72, 20);
            this.textBoxSkipLog.TabIndex = 9;
            this.textBoxSkipLog.Text = "";
            this.textBoxSkipLog.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxSkipLog.TextChanged += new System.EventHandler(this.textBoxSkipLog_TextChanged);
            // 
            // textBoxSkipDraws
            // 
            this.numericTextBoxExtender.SetAllowDecimal(this.textBoxSkipDraws, false);
            this.numericTextBoxExtender.SetAllowNegative(this.textBoxSkipDraws, false);
            this.numericTextBoxExtender.SetDefault(this.textBoxSkipDraws, 0);
            this.numericTextBoxExtender.SetEnabled(this.textBoxSkipDraws, true);
            this.numericTextBoxExtender.SetErrorColor(this.textBoxSkipDraws, System.Drawing.Color.Red);
            this.textBoxSkipDraws.Location = new System.Drawing.Point(272, 88);
            this.numericTextBoxExtender.SetMax(this.textBoxSkipDraws, 100);
            this.numericTextBoxExtender.SetMin(this.textBoxSkipDraws, 1);
            this.textBoxSkipDraws.Name = "textBoxSkipDraws";
            this.textBoxSkipDraws.Size = new System.Drawing.Size(72, 20);
            this.textBoxSkipDraws.TabIndex = 7;
            this.textBoxSkipDraws.Text = "";
            this.textBoxSkipDraws.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxSkipDraws.TextChanged += new System.EventHandler(this.textBoxSkipDraws_TextChanged);
            // 
            // textBoxSavedDraws
            // 
            this.numericTextBoxExtender.SetAllowDecimal(this.textBoxSavedDraws, false);
            this.numericTextBoxExtender.SetAllowNegative(this.textBoxSavedDraws, false);
            this.numericTextBoxExtender.SetDefault(this.textBoxSavedDraws, 0);
            this.numericTextBoxExtender.SetEnabled(this.textBoxSavedDraws, true);
            this.numericTextBoxExtender.SetErrorColor(this.textBoxSavedDraws, System.Drawing.Color.Red);
            this.textBoxSavedDraws.Location = new System.Drawing.Point(272, 40);
            this.numericTextBoxExtender.SetMax(this.textBoxSavedDraws, 100000);
            this.numericTextBoxExtender.SetMin(this.textBoxSavedDraws, 1);
            this.textBoxSavedDraws.Name = "textBoxSavedDraws";
            this.textBoxSavedDraws.Size = new System.Drawing.Size(72, 20);
            this.textBoxSavedDraws.TabIndex = 3;
            this.textBoxSavedDraws.Text = "";
            this.textBoxSavedDraws.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxSavedDraws.TextChanged += new System.EventHandler(this.textBoxSavedDraws_TextChanged);
            // 
            // textBoxBurnInIters
            // 
            this.numericTextBoxExtender.SetAllowDecimal(this.textBoxBurnInIters, false);
            this.numericTextBoxExtender.SetAllowNegative(this.textBoxBurnInIters, false);
            this.numericTextBoxExtender.SetDefault(this.textBoxBurnInIters, 0);
            this.numericTextBoxExtender.SetEnabled(this.textBoxBurnInIters, true);
            this.numericTextBoxExtender.SetErrorColor(this.textBoxBurnInIters, System.Drawing.Color.Red);
            this.textBoxBurnInIters.Location = new System.Drawing.Point(272, 16);
            this.numericTextBoxExtender.SetMax(this.textBoxBurnInIters, 1000000);
            this.numericTextBoxExtender.SetMin(this.textBoxBurnInIters, 0);
            this.textBoxBurnInIters.Name = "textBoxBurnInIters";
            this.textBoxBurnInIters.Size = new System.Drawing.Size(72, 20);
            this.textBoxBurnInIters.TabIndex = 1;
            this.textBoxBurnInIters.Text = "";
            this.textBoxBurnInIters.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxBurnInIters.TextChanged += new System.EventHandler(this.textBoxBurnInIters_TextChanged);
            // 
            // groupBoxDataSettings
            // 
            this.groupBoxDataSettings.Controls.Add(this.lblDataSummary);
            this.groupBoxDataSettings.Controls.Add(this.checkBoxRespFilters);
            this.groupBoxDataSettings.Controls.Add(this.checkBoxUseConstraints);
            this.groupBoxDataSettings.Controls.Add(this.btRespFilters);
            this.groupBoxDataSettings.Controls.Add(this.btConstraints);
            this.groupBoxDataSettings.Location = new System.Drawing.Point(0, 200);
            this.groupBoxDataSettings.Name = "groupBoxDataSettings";
            this.groupBoxDataSettings.Size = new System.Drawing.Size(352, 108);
            this.groupBoxDataSettings.TabIndex = 1;
            this.groupBoxDataSettings.TabStop = false;
            this.groupBoxDataSettings.Text = "Data";
            // 
            // lblDataSummary
            // 
            this.lblDataSummary.BackColor = System.Drawing.SystemColors.Control;
            this.lblDataSummary.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblDataSummary.ForeColor = System.Drawing.Color.Blue;
            this.lblDataSummary.Location = new System.Drawing.Point(8, 72);
            this.lblDataSummary.Name = "lblDataSummary";
            this.lblDataSummary.Size = new System.Drawing.Size(336, 24);
            this.lblDataSummary.TabIndex = 8;
            this.lblDataSummary.Text = "Estimation will use xx constraints and xx respondent filters.";
            // 
            // checkBoxRespFilters
            // 
            this.checkBoxRespFilters.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxRespFilters.Location = new System.Drawing.Point(104, 40);
            this.checkBoxRespFilters.Name = "checkBoxRespFilters";
            this.checkBoxRespFilters.Size = new System.Drawing.Size(160, 20);
            this.checkBoxRespFilters.TabIndex = 6;
            this.checkBoxRespFilters.Text = "Use respondent filters";
            this.checkBoxRespFilters.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxRespFilters.CheckedChanged += new System.EventHandler(this.checkBoxRespFilters_CheckedChanged);
            // 
            // checkBoxUseConstraints
            // 
            this.checkBoxUseConstraints.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxUseConstraints.Location = new System.Drawing.Point(104, 16);
            this.checkBoxUseConstraints.Name = "checkBoxUseConstraints";
            this.checkBoxUseConstraints.Size = new System.Drawing.Size(160, 20);
            this.checkBoxUseConstraints.TabIndex = 4;
            this.checkBoxUseConstraints.Text = "Use priors as constraints";
            this.checkBoxUseConstraints.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxUseConstraints.CheckedChanged += new System.EventHandler(this.checkBoxUseConstraints_CheckedChanged);
            // 
            // btRespFilters
            // 
            this.btRespFilters.Location = new System.Drawing.Point(272, 40);
            this.btRespFilters.Name = "btRespFilters";
            this.btRespFilters.Size = new System.Drawing.Size(72, 20);
            this.btRespFilters.TabIndex = 7;
            this.btRespFilters.Text = "Edit...";
            this.btRespFilters.Click += new System.EventHandler(this.btRespFilters_Click);
            // 
            // btConstraints
            // 
            this.btConstraints.Location = new System.Drawing.Point(272, 16);
            this.btConstraints.Name = "btConstraints";
            this.btConstraints.Size = new System.Drawing.Size(72, 20);
            this.btConstraints.TabIndex = 5;
            this.btConstraints.Text = "Edit...";
            this.btConstraints.Click += new System.EventHandler(this.btConstraints_Click);
            // 
            // groupBoxDefaults
            // 
            this.groupBoxDefaults.Controls.Add(this.btRestoreDefaults);
            this.groupBoxDefaults.Location = new System.Drawing.Point(0, 308);
            this.groupBoxDefaults.Name = "groupBoxDefaults";
            this.groupBoxDefaults.Size = new System.Drawing.Size(352, 48);
            this.groupBoxDefaults.TabIndex = 2;
            this.groupBoxDefaults.TabStop = false;
            this.groupBoxDefaults.Text = "Restore Defaults";
            // 
            // btRestoreDefaults
            // 
            this.btRestoreDefaults.Location = new System.Drawing.Point(8, 16);
            this.btRestoreDefaults.Name = "btRestoreDefaults";
            this.btRestoreDefaults.Size = new System.Drawing.Size(336, 23);
            this.btRestoreDefaults.TabIndex = 0;
            this.btRestoreDefaults.Text = "Restore defaults";
            this.btRestoreDefaults.Click += new System.EventHandler(this.btRestoreDefaults_Click);
            // 
            // CtrlEstimationSettings
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.groupBoxDefaults);
            this.Controls.Add(this.groupBoxDataSettings);
            this.Controls.Add(this.groupBoxIterationSettings);
            this.Name = "CtrlEstimationSettings";
            this.Size = new System.Drawing.Size(352, 356);
            this.Load += new System.EventHandler(this.CtrlEstimationSettings_Load);
            this.groupBoxIterationSettings.ResumeLayout(false);
            this.groupBoxDataSettings.ResumeLayout(false);
            this.groupBoxDefaults.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region Event Methods
        /// <summary>
        /// Reads the settings in a fixed sequence: four numeric settings, then three flags, then
        /// one build of both summaries. Each setting's text or check value is applied before its
        /// summary handler is attached.
        /// </summary>
        private void CtrlEstimationSettings_Load(object sender, System.EventArgs e)
        {
            // Without a project the boxes stay empty and both labels keep their designer
            // placeholder text.
            if (IProject != null)
            {
                // burn-in iterations
                int iCurr = 0, iDefault = 0, iMin = 0, iMax = 0;
                // iCurr, iDefault, iMin and iMax are reused for each setting, and each Get call
                // overwrites all four.
                IProject.GetBurnInIterations(ref iCurr, ref iDefault, ref iMin, ref iMax);
                // The int values widen to double here, because the extender stores them as
                // doubles.
                SetTextBoxExtenderProperties(textBoxBurnInIters, iCurr, iDefault, iMin, iMax);
                // The summary handler is attached only after the text and the project's limits are
                // in place. Setting the text still fires the designer-wired
                // textBoxBurnInIters_TextChanged, which writes the value back to the project. The
                // same holds for the other boxes below.
                textBoxBurnInIters.TextChanged += new EventHandler(UpdateIterationSummary);

                // saved draws
                IProject.GetSavedDraws(ref iCurr, ref iDefault, ref iMin, ref iMax);
                SetTextBoxExtenderProperties(textBoxSavedDraws, iCurr, iDefault, iMin, iMax);
                textBoxSavedDraws.TextChanged += new EventHandler(UpdateIterationSummary);

                // skip draws
                IProject.GetSkipDraws(ref iCurr, ref iDefault, ref iMin, ref iMax);
                SetTextBoxExtenderProperties(textBoxSkipDraws, iCurr, iDefault, iMin, iMax);
                textBoxSkipDraws.TextChanged += new EventHandler(UpdateIterationSummary);

                // skip log file
                IProject.GetSkipLog(ref iCurr, ref iDefault, ref iMin, ref iMax);
                // The log skip factor is not part of either summary, so no summary handler is
                // attached.
                SetTextBoxExtenderProperties(textBoxSkipLog, iCurr, iDefault, iMin, iMax);

                // bCurr is reused for all three flags. Each default goes to its own field so that
                // Restore Defaults can use it later.
                bool bCurr = false;
                // The first argument receives the current flag and the second receives its
                // default.
                IProject.GetSaveRandomDraws(ref bCurr, ref bSaveDrawsDefault);
                // The box starts unchecked, and CheckedChanged fires only when the value actually
                // changes. When bCurr is false the designer-wired handler never runs, so the
                // Enabled state of the skip-draws box is set explicitly below. The same applies to
                // the two data checkboxes.
                checkBoxSaveRandomDraws.Checked = bCurr;
                // Attached after Checked is set, so the setup assignment cannot trigger a summary
                // build before the other boxes are filled.
                checkBoxSaveRandomDraws.CheckedChanged += new EventHandler(UpdateIterationSummary);
                textBoxSkipDraws.Enabled = bCurr;

                IProject.GetUseConstraints(ref bCurr, ref bUseConstraintsDefault);
                checkBoxUseConstraints.Checked = bCurr;
                // The Edit button is usable only while its checkbox is on. The handler keeps this
                // true after Load.
                btConstraints.Enabled = bCurr;
                checkBoxUseConstraints.CheckedChanged += new EventHandler(UpdateDataSummary);

                IProject.GetUseRespondentFilter(ref bCurr, ref bUseRespFilterDefault);
                checkBoxRespFilters.Checked = bCurr;
                btRespFilters.Enabled = bCurr;
                checkBoxRespFilters.CheckedChanged += new EventHandler(UpdateDataSummary);

                // Both summaries are built once here, because attaching the handlers did not
                // trigger them.
                UpdateIterationSummary(this, System.EventArgs.Empty);
                // Runs before any user edit, so the data label reflects the project's own counts
                // and filter flag.
                UpdateDataSummary(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Resets the four boxes to the extender defaults taken from the project during Load, then
        /// sets the three stored flag defaults.
        /// </summary>
        private void btRestoreDefaults_Click(object sender, System.EventArgs e)
        {
            if (MessageBox.Show("Restoring the default settings will replace your current settings.  " +
                "Do you want to continue?", "Restore Defaults", MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            // Each assignment fires the box's TextChanged handlers, which pushes the default to
            // the project and refreshes the summary. The checkbox assignments below fire their
            // handlers only if the value differs.
            SetTextBoxString(textBoxBurnInIters,    numericTextBoxExtender[textBoxBurnInIters].Default);
            SetTextBoxString(textBoxSavedDraws,     numericTextBoxExtender[textBoxSavedDraws].Default);
            SetTextBoxString(textBoxSkipDraws,      numericTextBoxExtender[textBoxSkipDraws].Default);
            SetTextBoxString(textBoxSkipLog,        numericTextBoxExtender[textBoxSkipLog].Default);

            // This runs after the skip-draws text is reset, so if the flag changes, its handler
            // re-enables or disables a box that already holds its default.
            checkBoxSaveRandomDraws.Checked = bSaveDrawsDefault;
            checkBoxUseConstraints.Checked = bUseConstraintsDefault;
            checkBoxRespFilters.Checked = bUseRespFilterDefault;
        }

        /// <summary>
        /// Each text handler sends the current text as an int to the project's setter and merges
        /// the returned bool into the flag. It runs on every keystroke and on each programmatic
        /// text change.
        /// </summary>
        private void textBoxBurnInIters_TextChanged(object sender, System.EventArgs e)
        {
            // bIsDirty is sticky: once any setter or sub-form reports a change, it stays true for
            // the life of this control.
            bIsDirty |= IProject.SetBurnInIterations(SafeConvert.ToInt32(textBoxBurnInIters.Text, 0));
            FireDirtyChanged();
        }

        private void textBoxSavedDraws_TextChanged(object sender, System.EventArgs e)
        {
            bIsDirty |= IProject.SetSavedDraws(SafeConvert.ToInt32(textBoxSavedDraws.Text, 0));
            FireDirtyChanged();
        }

        private void textBoxSkipDraws_TextChanged(object sender, System.EventArgs e)
        {
            bIsDirty |= IProject.SetSkipDraws(SafeConvert.ToInt32(textBoxSkipDraws.Text, 0));
            FireDirtyChanged();
        }

        private void textBoxSkipLog_TextChanged(object sender, System.EventArgs e)
        {
            bIsDirty |= IProject.SetSkipLog(SafeConvert.ToInt32(textBoxSkipLog.Text, 0));
            FireDirtyChanged();
        }

        /// <summary>
        /// Writes the flag to the project and raises the event before the skip-draws box is enabled
        /// or disabled. When attached in Load, UpdateIterationSummary runs after this handler.
        /// </summary>
        private void checkBoxSaveRandomDraws_CheckedChanged(object sender, System.EventArgs e)
        {
            bIsDirty |= IProject.SetSaveRandomDraws(checkBoxSaveRandomDraws.Checked);
            FireDirtyChanged();

            textBoxSkipDraws.Enabled = checkBoxSaveRandomDraws.Checked;
        }

        /// <summary>
        /// Unlike the save-draws handler, this one updates the button's Enabled state before
        /// writing to the project.
        /// </summary>
        private void checkBoxUseConstraints_CheckedChanged(object sender, System.EventArgs e)
        {
            btConstraints.Enabled = checkBoxUseConstraints.Checked;
            bIsDirty |= IProject.SetUseConstraints(checkBoxUseConstraints.Checked);
            FireDirtyChanged();
        }

        /// <summary>
        /// The dialog works on the same project. Its own dirty reports reach this control through
        /// SubForm_DirtyChanged while it is open.
        /// </summary>
        private void btConstraints_Click(object sender, System.EventArgs e)
        {
            FormConstraints f = new FormConstraints();
            f.Project = IProject;
            f.DirtyChanged += new DirtyEventHandler(SubForm_DirtyChanged);
            f.ShowDialog();
            // A dialog shown with ShowDialog is not disposed when it closes, so it is released
            // here.
            f.Dispose();

            // ShowDialog blocks until the editor closes. The counts may have changed there, so the
            // summary is rebuilt afterwards.
            UpdateDataSummary(this, System.EventArgs.Empty);
        }

        private void checkBoxRespFilters_CheckedChanged(object sender, System.EventArgs e)
        {
            btRespFilters.Enabled = checkBoxRespFilters.Checked;
            bIsDirty |= IProject.SetUseRespondentFilter(checkBoxRespFilters.Checked);
            FireDirtyChanged();
        }

        /// <summary>
        /// Same pattern as the constraints editor, using the respondent-filter dialog.
        /// </summary>
        private void btRespFilters_Click(object sender, System.EventArgs e)
        {
            FormEditRespFilter f = new FormEditRespFilter();
            f.Project = IProject;
            f.DirtyChanged += new DirtyEventHandler(SubForm_DirtyChanged);
            f.ShowDialog();
            f.Dispose();

            UpdateDataSummary(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Any sub-form reporting dirty also re-raises this control's own DirtyChanged to its
        /// listeners.
        /// </summary>
        private void SubForm_DirtyChanged(object sender, DirtyEventArgs e)
        {
            // Changes made in a sub-form feed the same sticky flag as this control's own edits.
            bIsDirty |= e.IsDirty;
            FireDirtyChanged();
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Formats the value with the current culture's ToString. For the whole numbers loaded here
        /// that gives plain digits, e.g. 2000 becomes "2000".
        /// </summary>
        private void SetTextBoxString(TextBox box, double dValue)
        {
            box.Text = dValue.ToString();
            // When decimals are allowed, a whole number gets a trailing separator and 0, e.g. 5
            // becomes "5.0" where the separator is ".". The designer disallows decimals on all
            // four boxes. The second assignment fires TextChanged again.
            if (numericTextBoxExtender[box].AllowDecimal && box.Text.IndexOf(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator) == -1)
                box.Text = box.Text + System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator + "0";
        }

        /// <summary>
        /// Because the text is written while the old Min and Max are still in force, any validity
        /// check the extender makes during that TextChanged sees the previous range.
        /// </summary>
        private void SetTextBoxExtenderProperties(TextBox box, double dValue, double dDefault, double dMin, double dMax)
        {
            // The text is set before the new Default, Min and Max are applied.
            SetTextBoxString(box, dValue);
            numericTextBoxExtender[box].Default = dDefault;
            numericTextBoxExtender[box].Min = dMin;
            numericTextBoxExtender[box].Max = dMax;
        }

        /// <summary>
        /// Serves as the TextChanged handler for three boxes and the CheckedChanged handler for
        /// save draws, and is also called directly. The sender and event arguments are ignored.
        /// </summary>
        private void UpdateIterationSummary(object sender, System.EventArgs e)
        {
            // The skip-draws box is checked even when draws are not saved, so an invalid value
            // there still hides the summary. The log skip factor is not checked. Convert.ToInt32
            // below relies on these checks having passed.
            if (numericTextBoxExtender.IsValid(textBoxBurnInIters) &&
                numericTextBoxExtender.IsValid(textBoxSavedDraws) &&
                numericTextBoxExtender.IsValid(textBoxSkipDraws))
            {
                // Without saved draws, the post-burn-in count is just the saved-draws value, and
                // the skip factor is ignored.
                if (!checkBoxSaveRandomDraws.Checked)
                {
                    int iBurnInIters = Convert.ToInt32(textBoxBurnInIters.Text);
                    int iSavedDraws = Convert.ToInt32(textBoxSavedDraws.Text);
                    // Example: burn-in 10000 and 2000 draws give a total of 12000.
                    lblIterSummary.Text = string.Format(strIterationSummary, iBurnInIters, iSavedDraws, iSavedDraws + iBurnInIters);
                }
                else
                {
                    int iBurnInIters = Convert.ToInt32(textBoxBurnInIters.Text);
                    int iSavedDraws = Convert.ToInt32(textBoxSavedDraws.Text);
                    int iSkipDraws = Convert.ToInt32(textBoxSkipDraws.Text);
                    // Example: burn-in 10000, saved draws 2000, skip 10 gives 20000 saving
                    // iterations and 30000 in total. With the designer limits the largest total is
                    // 1000000 + 100000 × 100 = 11000000, which fits in an int.
                    lblIterSummary.Text = string.Format(strSaveDrawsIterationSummary, iBurnInIters, iSavedDraws * iSkipDraws, iSkipDraws, iSavedDraws * iSkipDraws + iBurnInIters);
                }
            }
            else
            {
                // Any one invalid box replaces the whole sentence, not only the number it affects.
                lblIterSummary.Text = strSummaryError;
            }
        }

        /// <summary>
        /// Reads all counts fresh from the project on each call, so it also picks up changes made
        /// in the editor dialogs. The constraint count is shown even when the use-constraints
        /// checkbox is off.
        /// </summary>
        private void UpdateDataSummary(object sender, System.EventArgs e)
        {
            // Filters count only while the checkbox is on. Otherwise the summary says "no".
            int iRespFilters = checkBoxRespFilters.Checked ?
                IProject.GetRespondentFilterCount() : 0;

            string strRespFilters = (iRespFilters == 0) ? "no" : iRespFilters.ToString();

            // Used only to tell whether every attribute is constrained.
            int iAttribCount = IProject.GetAttributeCount();
            int iConstAttCount = IProject.GetConstrainedAttCount();

            string strConstAttCount = iConstAttCount.ToString();
            // The zero test comes first, so 0 constrained attributes reads "no" even when the
            // attribute count is also 0. For example, 5 of 5 reads "all" and 3 of 5 reads "3".
            if (iConstAttCount == 0)
                strConstAttCount = "no";
            else if (iConstAttCount == iAttribCount)
                strConstAttCount = "all";

            // Example: 0 constrained attributes and 2 filters with the checkbox on give "constrain
            // no attribute(s) and use 2 respondent filter(s)."
            lblDataSummary.Text = string.Format(strDataSummary, strConstAttCount, strRespFilters);
        }

        /// <summary>
        /// Fire off the DirtyChanged event based on the class bIsDirty variable
        /// </summary>
        private void FireDirtyChanged()
        {
            // This fires on every edit, even when nothing changed, and always carries the
            // cumulative dirty state.
            if (DirtyChanged != null)
                DirtyChanged(this, bIsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }
        #endregion
    }
}
