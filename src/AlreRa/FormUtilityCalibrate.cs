/*
 * Lets the user pick an existing part-worths (.hbu) file, derives an output name ending in
 * "_calib.hbu", and hands both to the project's Calibrate method together with the
 * generate-defaults flag. The form passes itself as the progress meter, so the calibration's
 * Begin, SetParameters, SetPosition, IncrementPosition and End calls drive the two status bar
 * panels. The Project setter must be called before browsing or running, and ReportMdiParent before
 * a run succeeds. On failure the message is shown and the form stays open; on success the form
 * closes and the report opens as a child window.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using SSI.Application;
using SSI.Forms;

using AlreRa.SOLLAZAProject;

namespace AlreRa
{
    /// <summary>
    /// Summary description for FormUtilityCalibrate.
    /// </summary>
    public class FormUtilityCalibrate : System.Windows.Forms.Form, ZallaDex.IProgressMeter
    {
		private System.Windows.Forms.Label lblDesc1;
		private System.Windows.Forms.Label lblDesc2;
		private System.Windows.Forms.Button btCalibrate;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.GroupBox groupBoxHBU;
		private System.Windows.Forms.Button btBrowseHbu;
		private System.Windows.Forms.TextBox textBoxHbu;
		private ZallaDex.FileNameTextBoxExtender fileNameTextBoxExtender;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.StatusBarPanel sbpanelText;
		/// <summary>
		/// Owner-drawn progress panel whose designer defaults are a range of 0 to 100 with a step
		/// of 1, until SetParameters replaces them.
		/// </summary>
		private ZallaDex.StatusBarProgressPanel sbpanelProgress;

        /// <summary>
        /// Must be assigned before Browse or Begin is used. Calibration casts it to
        /// ICalibrateUtilities, so the object must implement that too.
        /// </summary>
        private IACAHBProject IProject = null;
        public IACAHBProject Project { set { IProject = value; } }
        /// <summary>
        /// Starts checked, and its state at the moment Begin is pressed is the third argument to
        /// Calibrate.
        /// </summary>
        private System.Windows.Forms.CheckBox ckGenDefaults;

        private System.Windows.Forms.Form frmMdiParent;
        /// <summary>
        /// Write-only, and read only as the MdiParent of the report window.
        /// </summary>
        public Form ReportMdiParent { set { frmMdiParent = value; } }

        private System.ComponentModel.IContainer components;

        public FormUtilityCalibrate()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			this.lblDesc1 = new System.Windows.Forms.Label();
			this.lblDesc2 = new System.Windows.Forms.Label();
			this.groupBoxHBU = new System.Windows.Forms.GroupBox();
			this.btBrowseHbu = new System.Windows.Forms.Button();
			this.textBoxHbu = new System.Windows.Forms.TextBox();
			this.btCalibrate = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.fileNameTextBoxExtender = new ZallaDex.FileNameTextBoxExtender(this.components);
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.sbpanelProgress = new AlreRa.ZallaDex.StatusBarProgressPanel();
			this.sbpanelText = new System.Windows.Forms.StatusBarPanel();
			this.ckGenDefaults = new System.Windows.Forms.CheckBox();
			this.groupBoxHBU.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.sbpanelProgress)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sbpanelText)).BeginInit();
			this.SuspendLayout();
			// 
			// lblDesc1
			// 
			this.lblDesc1.Location = new System.Drawing.Point(8, 4);
			this.lblDesc1.Name = "lblDesc1";
			this.lblDesc1.Size = new System.Drawing.Size(420, 40);
			this.lblDesc1.TabIndex = 2;
			this.lblDesc1.Text = "If there are calibration concepts in the ACD file, those can be used to scale eac" +
				"h respondent\'s part-worths for use with the Purchase Likelihood option of Sawtoo" +
				"th Software conjoint simulators.";
			// 
			// lblDesc2
			// 
			this.lblDesc2.Location = new System.Drawing.Point(8, 48);
			this.lblDesc2.Name = "lblDesc2";
			this.lblDesc2.Size = new System.Drawing.Size(420, 40);
			this.lblDesc2.TabIndex = 3;
			this.lblDesc2.Text = "The output file will be the same as the part-worths file (*.hbu), but the name wi" +
				"ll be appended with \'_calib\'.  For example, if the part worths file were named \'" +
				"project.hbu\', the output file would be named \'project_calib.hbu\'.";
			// 
			// groupBoxHBU
			// 
			this.groupBoxHBU.Controls.Add(this.btBrowseHbu);
			this.groupBoxHBU.Controls.Add(this.textBoxHbu);
			this.groupBoxHBU.Location = new System.Drawing.Point(8, 96);
			this.groupBoxHBU.Name = "groupBoxHBU";
			this.groupBoxHBU.Size = new System.Drawing.Size(420, 52);
			this.groupBoxHBU.TabIndex = 4;
			this.groupBoxHBU.TabStop = false;
			this.groupBoxHBU.Text = "Part Worths File (*.hbu)";
			// 
			// btBrowseHbu
			// 
			this.btBrowseHbu.Location = new System.Drawing.Point(336, 19);
			this.btBrowseHbu.Name = "btBrowseHbu";
			this.btBrowseHbu.TabIndex = 1;
			this.btBrowseHbu.Text = "Browse...";
			this.btBrowseHbu.Click += new System.EventHandler(this.btBrowseHbu_Click);
			// 
			// textBoxHbu
			// 
			this.fileNameTextBoxExtender.SetEnabled(this.textBoxHbu, true);
			this.fileNameTextBoxExtender.SetErrorColor(this.textBoxHbu, System.Drawing.Color.Red);
			this.fileNameTextBoxExtender.SetExtensions(this.textBoxHbu, ".hbu");
			this.textBoxHbu.Location = new System.Drawing.Point(8, 20);
			this.textBoxHbu.Name = "textBoxHbu";
			this.textBoxHbu.Size = new System.Drawing.Size(320, 20);
			this.textBoxHbu.TabIndex = 0;
			this.textBoxHbu.Text = "";
			this.textBoxHbu.TextChanged += new System.EventHandler(this.textBoxHbu_TextChanged);
			// 
			// btCalibrate
			// 
			this.btCalibrate.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btCalibrate.Enabled = false;
			this.btCalibrate.Location = new System.Drawing.Point(268, 188);
			this.btCalibrate.Name = "btCalibrate";
			this.btCalibrate.Size = new System.Drawing.Size(72, 23);
			this.btCalibrate.TabIndex = 0;
			this.btCalibrate.Text = "Begin";
			this.btCalibrate.Click += new System.EventHandler(this.btCalibrate_Click);
			// 
			// btCancel
			// 
			this.btCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(348, 188);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(72, 23);
			this.btCancel.TabIndex = 1;
			this.btCancel.Text = "Close";
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 218);
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						 this.sbpanelProgress,
																						 this.sbpanelText});
			this.statusBar.ShowPanels = true;
			this.statusBar.Size = new System.Drawing.Size(434, 22);
			this.statusBar.SizingGrip = false;
			this.statusBar.TabIndex = 6;
			// 
			// sbpanelProgress
			// 
			this.sbpanelProgress.AnimationStyle = AlreRa.ZallaDex.ProgressDisplayStyle.LeftToRight;
			this.sbpanelProgress.AnimationTick = System.TimeSpan.Parse("00:00:00.5000000");
			this.sbpanelProgress.EndPoint = ((long)(100));
			this.sbpanelProgress.ProgressPosition = ((long)(0));
			this.sbpanelProgress.ShowText = false;
			this.sbpanelProgress.StartPoint = ((long)(0));
			this.sbpanelProgress.StepSize = ((long)(1));
			this.sbpanelProgress.Style = System.Windows.Forms.StatusBarPanelStyle.OwnerDraw;
			this.sbpanelProgress.Text = "Progress";
			this.sbpanelProgress.TextFont = new System.Drawing.Font("Arial", 8F);
			this.sbpanelProgress.Width = 150;
			// 
			// sbpanelText
			// 
			this.sbpanelText.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.sbpanelText.Width = 284;
			// 
			// ckGenDefaults
			// 
			this.ckGenDefaults.Checked = true;
			this.ckGenDefaults.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ckGenDefaults.Location = new System.Drawing.Point(12, 156);
			this.ckGenDefaults.Name = "ckGenDefaults";
			this.ckGenDefaults.Size = new System.Drawing.Size(412, 16);
			this.ckGenDefaults.TabIndex = 5;
			this.ckGenDefaults.Text = "Generate default calibration concepts for respondent if missing";
			// 
			// FormUtilityCalibrate
			// 
			this.AcceptButton = this.btCalibrate;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(434, 240);
			this.Controls.Add(this.ckGenDefaults);
			this.Controls.Add(this.statusBar);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btCalibrate);
			this.Controls.Add(this.groupBoxHBU);
			this.Controls.Add(this.lblDesc2);
			this.Controls.Add(this.lblDesc1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormUtilityCalibrate";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Calibrate Utilities";
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FormUtilityCalibrate_KeyUp);
			this.groupBoxHBU.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.sbpanelProgress)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sbpanelText)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Disposing the container also disposes the file name extender, since it was created with
		/// this container.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void btBrowseHbu_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
			openFileDialog.Filter = "Part Worths (*.hbu)|*.hbu||";
			// Only an existing file can be returned, and RestoreDirectory puts the process's
			// current folder back after the dialog closes.
			openFileDialog.CheckFileExists = true;
			openFileDialog.AddExtension = true;
			openFileDialog.DefaultExt = "hbu";
			openFileDialog.InitialDirectory = this.IProject.GetProjectPath();
			openFileDialog.RestoreDirectory = true;
			openFileDialog.Title = "Browse to the location of the part worths file";
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				// Setting Text raises TextChanged, which re-checks the name and may enable Begin.
				this.textBoxHbu.Text = openFileDialog.FileName;
			}
		}

		private void textBoxHbu_TextChanged(object sender, System.EventArgs e)
		{
			// Begin starts disabled and is enabled only while the extender accepts the typed name
			// as a .hbu file.
			btCalibrate.Enabled = fileNameTextBoxExtender.IsValid(textBoxHbu);
		}

		private void btCalibrate_Click(object sender, System.EventArgs e)
		{
			// Trimming keeps surrounding spaces out of both the input path and the derived output
			// path.
			string hbuFile = this.textBoxHbu.Text.Trim();
			// Only the extension is replaced, in any case. For example "project.HBU" becomes
			// "project_calib.hbu".
			string outFile = System.IO.Path.ChangeExtension(hbuFile, null) + "_calib.hbu";

			// Passed by ref, so Calibrate fills it with either the error message or the report
			// text.
			string strResult = string.Empty;

			// entering into the time-intensive part of the code...
			this.Enabled = false;

			// run the calibration
			if (((ICalibrateUtilities)IProject).Calibrate(hbuFile, outFile, ckGenDefaults.Checked, this, ref strResult) == false)
			{
				// On failure strResult holds the message to show. On success it holds the report
				// text.
				MessageBox.Show(strResult, "Calibrate Utilities", MessageBoxButtons.OK, MessageBoxIcon.Information);
				// The form is re-enabled only here, so the user can retry. On success the form
				// closes instead.
				this.Enabled = true;
			}
			else
			{
				// show the report
				this.Enabled = true; // Mono ignores Close on a disabled form
				this.Close();
				// The report is created after Close and relies on frmMdiParent having been set
				// beforehand.
				TextReportForm form = new TextReportForm();
				form.Title = "Utility Calibration";
				form.Text = strResult;
				form.MdiParent = frmMdiParent;
				form.Show();
			}
		}

        private void FormUtilityCalibrate_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // KeyPreview is set, so F1 reaches the form even while a child control has focus.
            if (e.KeyCode == Keys.F1)
            {
                // The form is the owner of the help window, and marking the key handled stops
                // further processing of this F1.
                SOLLAZAApplication.ShowHelpTopic(this, "CalibratingUtilities");
                e.Handled = true;
            }
        }

        #region IProgressMeter Members

        public void Begin()
		{
			// Clears any text left from a previous run before progress starts.
			this.sbpanelText.Text = String.Empty;
		}

		public void End()
		{
			this.sbpanelText.Text = "Calibration complete";
		}

		/// <summary>
		/// Cancelling is not supported, so calibration always runs to the end.
		/// </summary>
		public bool EnableCancel(bool bEnable)
		{
			return false;
		}

		/// <summary>
		/// The body is empty, so the progress panel stays shown whatever bEnable is.
		/// </summary>
		public void EnableVisualProgress(bool bEnable)
		{
		}

		public void SetParameters(int iMin, int iMax)
		{
			// Defaults to a step of 1 per increment.
			this.SetParameters(iMin,iMax,1);
		}

		public void SetParameters(int iMin, int iMax, int iIncrement)
		{
			// For example, SetParameters(0, 50) gives a range of 0 to 50 with a step of 1, so
			// fifty IncrementPosition calls reach the end.
			this.sbpanelProgress.StartPoint = iMin;
			this.sbpanelProgress.EndPoint	= iMax;
			this.sbpanelProgress.StepSize	= iIncrement;
		}

		public void SetPosition(int iPosition)
		{
			this.SetPosition(iPosition,String.Empty);
		}

		public void SetPosition(int iPosition, string strMsg)
		{
			// The message replaces the status text, and the one-argument overload passes an empty
			// string, which blanks it.
			this.sbpanelProgress.ProgressPosition = iPosition;
			this.sbpanelText.Text = strMsg;
		}

		public void IncrementPosition()
		{
			// Stepping without a message also blanks the status text.
			this.IncrementPosition(String.Empty);
		}

		public void IncrementPosition(string strMsg)
		{
			// Advances by the StepSize set in SetParameters.
			this.sbpanelProgress.Step();
			this.sbpanelText.Text = strMsg;
		}

		public bool CheckForCancel()
		{
			// This always returns false, so the calibration never sees a cancel request from this
			// form.
			return false;
		}
		#endregion

	}
}
