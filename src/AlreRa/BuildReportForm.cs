/*
 * Shows estimation's report in a modal window whose icon and buttons follow the MessageBoxIcon and
 * MessageBoxButtons given, as a message box would, but with a scrolling read-only text box for
 * long reports. The designer code lays out a fixed icon box, a text box that grows with the window
 * and a bottom button panel. Initialize must run before ShowDialog, since the buttons and their
 * DialogResults are created only there.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlreRa
{
	/// <summary>
	/// A modal report that estimation shows: the report's text, an icon and the buttons asked
	/// for. ShowDialog returns the DialogResult of the button pressed.
	/// </summary>
	public class BuildReportForm : Form
	{
		private System.Windows.Forms.PictureBox pictureIcon;
		private System.Windows.Forms.TextBox textBoxReport;
		private System.Windows.Forms.FlowLayoutPanel panelButtons;

		public BuildReportForm()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.pictureIcon = new System.Windows.Forms.PictureBox();
			this.textBoxReport = new System.Windows.Forms.TextBox();
			this.panelButtons = new System.Windows.Forms.FlowLayoutPanel();
			this.SuspendLayout();
			// 
			// pictureIcon
			// 
			this.pictureIcon.Location = new System.Drawing.Point(8, 8);
			this.pictureIcon.Size = new System.Drawing.Size(32, 32);
			// 
			// textBoxReport
			// 
			this.textBoxReport.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxReport.BackColor = System.Drawing.SystemColors.Window;
			this.textBoxReport.Location = new System.Drawing.Point(48, 8);
			this.textBoxReport.Multiline = true;
			this.textBoxReport.ReadOnly = true;
			this.textBoxReport.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxReport.Size = new System.Drawing.Size(536, 320);
			this.textBoxReport.WordWrap = false;
			// 
			// panelButtons
			// 
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelButtons.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this.panelButtons.Size = new System.Drawing.Size(592, 36);
			// 
			// BuildReportForm
			// 
			this.ClientSize = new System.Drawing.Size(592, 372);
			this.Controls.Add(this.pictureIcon);
			this.Controls.Add(this.textBoxReport);
			this.Controls.Add(this.panelButtons);
			this.MinimizeBox = false;
			this.Name = "BuildReportForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Report";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Shows strText in font with the buttons and icon of a message box.
		/// </summary>
		public void Initialize(string strText, Font font, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			// CRLF is first turned into LF so that it is not doubled, then every LF becomes
			// Environment.NewLine, which a multiline TextBox needs to break lines: "a\nb\r\nc"
			// shows as three lines.
			textBoxReport.Text = strText.Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
			textBoxReport.Font = font;
			// Leaves the caret at the start with nothing selected, so the text does not open
			// highlighted.
			textBoxReport.Select(0, 0);

			// Error and Stop share Hand's value, Warning shares Exclamation's, and Information
			// shares Asterisk's, so these four cases cover them; None leaves the box empty.
			switch(icon)
			{
				case MessageBoxIcon.Hand:
					pictureIcon.Image = SystemIcons.Hand.ToBitmap();
					break;
				case MessageBoxIcon.Question:
					pictureIcon.Image = SystemIcons.Question.ToBitmap();
					break;
				case MessageBoxIcon.Exclamation:
					pictureIcon.Image = SystemIcons.Exclamation.ToBitmap();
					break;
				case MessageBoxIcon.Asterisk:
					pictureIcon.Image = SystemIcons.Asterisk.ToBitmap();
					break;
			}

			DialogResult[] aResults;
			switch(buttons)
			{
				case MessageBoxButtons.OKCancel:
					aResults = new DialogResult[] { DialogResult.OK, DialogResult.Cancel };
					break;
				case MessageBoxButtons.AbortRetryIgnore:
					aResults = new DialogResult[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
					break;
				case MessageBoxButtons.YesNoCancel:
					aResults = new DialogResult[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
					break;
				case MessageBoxButtons.YesNo:
					aResults = new DialogResult[] { DialogResult.Yes, DialogResult.No };
					break;
				case MessageBoxButtons.RetryCancel:
					aResults = new DialogResult[] { DialogResult.Retry, DialogResult.Cancel };
					break;
				default:
					aResults = new DialogResult[] { DialogResult.OK };
					break;
			}

			// the panel flows right to left, so the buttons are added last first
			panelButtons.Controls.Clear();
			// For YesNoCancel, Cancel is added first and lands rightmost, then No, and Yes ends up
			// leftmost.
			for(int i = aResults.Length - 1; i >= 0; i--)
			{
				Button button = new Button();
				button.Text = aResults[i].ToString();
				button.DialogResult = aResults[i];
				panelButtons.Controls.Add(button);
				// Enter presses the first button of the set, such as Yes or OK.
				if(i == 0)
					this.AcceptButton = button;
				// Esc presses Cancel, or No for YesNo, or the only button; AbortRetryIgnore gets
				// no Esc button.
				if(aResults[i] == DialogResult.Cancel || (aResults[i] == DialogResult.No && buttons == MessageBoxButtons.YesNo) || aResults.Length == 1)
					this.CancelButton = button;
			}
		}
	}
}
