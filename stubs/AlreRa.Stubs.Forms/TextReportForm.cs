// Stand-in for the framework's SSI.Forms.TextReportForm, which can't be had.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SSI.Forms
{
	/// <summary>
	/// A window that shows a text report, read-only, usually as an MDI child. Title is the
	/// window's caption; Text is the report (lines end in "\n").
	/// </summary>
	public class TextReportForm : Form
	{
		private TextBox textBoxReport;

		public TextReportForm()
		{
			this.textBoxReport = new TextBox();
			this.SuspendLayout();
			this.textBoxReport.Dock = DockStyle.Fill;
			this.textBoxReport.Multiline = true;
			this.textBoxReport.ReadOnly = true;
			// A read-only box would turn grey; a report reads as a page.
			this.textBoxReport.BackColor = SystemColors.Window;
			this.textBoxReport.ScrollBars = ScrollBars.Both;
			this.textBoxReport.WordWrap = false;
			this.textBoxReport.Font = new Font(FontFamily.GenericMonospace, 9F);
			this.ClientSize = new Size(640, 420);
			this.Controls.Add(this.textBoxReport);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The window's caption.
		/// </summary>
		public string Title
		{
			get { return base.Text; }
			set { base.Text = value; }
		}

		/// <summary>
		/// The report shown in the window (not the caption: see Title).
		/// </summary>
		public new string Text
		{
			get { return textBoxReport.Text; }
			set { textBoxReport.Text = (value ?? string.Empty).Replace("\r\n", "\n").Replace("\n", "\r\n"); }
		}

		public Font ReportFont
		{
			get { return textBoxReport.Font; }
			set { textBoxReport.Font = value; }
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// The box has the focus; leave the report unselected, with the caret at its start.
			textBoxReport.Select(0, 0);
		}
	}
}
