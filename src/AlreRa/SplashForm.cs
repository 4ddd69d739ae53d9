/*
 * Shows a borderless, topmost splash window centered on screen, labelled with the running
 * assembly's version and text taken from an ILicense, and closes it three seconds after it loads.
 * The constructor fills both labels once; the Load handler starts the timer, and its first tick
 * stops the timer and closes the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using SSI.Application.Licensing;

namespace AlreRa
{
	/// <summary>
	/// Summary description for SplashForm.
	/// </summary>
	public class SplashForm : System.Windows.Forms.Form
	{
        

		#region Data Members...
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelUser;
		private System.Windows.Forms.Label labelVersion;
		private System.Windows.Forms.Timer timerSplash;
		#endregion

        #region Boilerplate c'tor and teardown

        #region c'tor(s) explicit
        public SplashForm(SSI.Application.Licensing.ILicense license)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

			string versionText = System.Reflection.Assembly.GetExecutingAssembly().GetName(false).Version.ToString();
			/* strip the revision number from the version numbers */
			versionText = versionText.TrimEnd('0','1','2','3','4','5','6','7','8','9');
			/* strip the (extra) '.' at the end of the version numbers */
			versionText = versionText.TrimEnd('.');
			this.labelVersion.Text = "v" + versionText;

			this.labelUser.Text = license.User;
            
			// Education adds a notice below the user name, while Demonstration replaces the name
			// entirely.
			if (license.LicenseType == LicenseTypes.Education)
				this.labelUser.Text += "\n\nFor academic, non-commercial use only";
			else if (license.LicenseType == LicenseTypes.Demonstration)
				this.labelUser.Text = "For demonstration purposes only";


			// This text is appended for every license type, after a blank line.
			if (license.AdditionalInfo != null && license.AdditionalInfo != string.Empty)
			{
				this.labelUser.Text += "\n\n";
				this.labelUser.Text += license.AdditionalInfo;
			}

        }
        #endregion

        #region Dispose
        protected override void Dispose( bool disposing )
        {
            // The timer was created inside components, so disposing components also releases the
            // timer.
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelUser = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.timerSplash = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // labelUser
            // 
            this.labelUser.BackColor = System.Drawing.Color.Transparent;
            this.labelUser.ForeColor = System.Drawing.Color.White;
            this.labelUser.Location = new System.Drawing.Point(102, 146);
            this.labelUser.Name = "labelUser";
            this.labelUser.Size = new System.Drawing.Size(256, 55);
            this.labelUser.TabIndex = 3;
            this.labelUser.Text = "Some Guy, Some Where";
            // 
            // labelVersion
            // 
            this.labelVersion.BackColor = System.Drawing.Color.Transparent;
            this.labelVersion.ForeColor = System.Drawing.Color.White;
            this.labelVersion.Location = new System.Drawing.Point(361, 110);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(67, 15);
            this.labelVersion.TabIndex = 2;
            this.labelVersion.Text = "vX.X.X";
            // 
            // timerSplash
            // 
            this.timerSplash.Interval = 3000;
            this.timerSplash.Tick += new System.EventHandler(this.timerSplash_Tick);
            // 
            // SplashForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.BackgroundImage = AlreRa.Properties.Resources.splash;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(460, 226);
            this.Controls.Add(this.labelUser);
            this.Controls.Add(this.labelVersion);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SplashForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SplashForm";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.SplashForm_Load);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion


        private void SplashForm_Load(object sender, System.EventArgs e)
        {
			// begin timer 
			this.timerSplash.Enabled = true;
        }

        #region Timer
		private void timerSplash_Tick(object sender, System.EventArgs e)
		{
			//stop timer
			this.timerSplash.Enabled = false;
			// Disabling the timer first keeps the 3000 ms timer from firing again, and this tick
			// is the only place the form closes itself.
			this.Close();
		}
        #endregion

	}
}
