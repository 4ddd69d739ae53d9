// Stand-in for the framework's SSI.Forms.Controls.FontSelectionView, which can't be had.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SSI.Forms.Controls
{
	/// <summary>
	/// Shows a chosen font by name and size, with a button that chooses another through the font
	/// dialog. Font is the chosen font, not the font the control is drawn with.
	/// </summary>
	public class FontSelectionView : UserControl
	{
		private Label lblFont;
		private Button btChoose;
		private Font fontSelected;

		public FontSelectionView()
		{
			this.lblFont = new Label();
			this.btChoose = new Button();
			this.SuspendLayout();
			this.lblFont.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lblFont.BorderStyle = BorderStyle.Fixed3D;
			this.lblFont.Location = new Point(0, 0);
			this.lblFont.Size = new Size(350, 23);
			this.lblFont.TextAlign = ContentAlignment.MiddleLeft;
			this.btChoose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btChoose.Location = new Point(358, 0);
			this.btChoose.Size = new Size(72, 23);
			this.btChoose.Text = "Font...";
			this.btChoose.Click += new EventHandler(this.btChoose_Click);
			this.Controls.Add(this.lblFont);
			this.Controls.Add(this.btChoose);
			this.Size = new Size(430, 23);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The chosen font.
		/// </summary>
		public new Font Font
		{
			get { return fontSelected; }
			set
			{
				fontSelected = value;
				lblFont.Text = value == null ? string.Empty : string.Format("{0}, {1} pt", value.Name, value.SizeInPoints);
			}
		}

		private void btChoose_Click(object sender, EventArgs e)
		{
			using (FontDialog dlgFont = new FontDialog())
			{
				if (fontSelected != null)
					dlgFont.Font = fontSelected;
				if (dlgFont.ShowDialog(this) == DialogResult.OK)
					Font = dlgFont.Font;
			}
		}
	}
}
