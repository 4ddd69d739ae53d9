// Stand-in for the framework's SSI.Forms.ChoiceForm, which can't be had.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SSI.Forms
{
	/// <summary>
	/// A modal dialog that asks the user to choose one of Options. After it closes, Choice is the
	/// chosen option's index, or -1 when the user cancelled.
	/// </summary>
	public class ChoiceForm : Form
	{
		private Label lblDescription;
		private ListBox listBoxOptions;
		private Button btOK;
		private Button btCancel;
		private string[] astrOptions = new string[0];
		private int iChoice = -1;

		public ChoiceForm()
		{
			this.lblDescription = new Label();
			this.listBoxOptions = new ListBox();
			this.btOK = new Button();
			this.btCancel = new Button();
			this.SuspendLayout();

			this.lblDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lblDescription.Location = new Point(8, 8);
			this.lblDescription.Size = new Size(344, 48);

			this.listBoxOptions.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.listBoxOptions.IntegralHeight = false;
			this.listBoxOptions.Location = new Point(8, 60);
			this.listBoxOptions.Size = new Size(344, 112);
			this.listBoxOptions.DoubleClick += new EventHandler(this.listBoxOptions_DoubleClick);

			this.btOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btOK.Location = new Point(200, 180);
			this.btOK.Size = new Size(72, 23);
			this.btOK.Text = "OK";
			this.btOK.Click += new EventHandler(this.btOK_Click);

			this.btCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btCancel.DialogResult = DialogResult.Cancel;
			this.btCancel.Location = new Point(280, 180);
			this.btCancel.Size = new Size(72, 23);
			this.btCancel.Text = "Cancel";

			this.AcceptButton = this.btOK;
			this.CancelButton = this.btCancel;
			this.ClientSize = new Size(360, 211);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.listBoxOptions);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The dialog's caption.
		/// </summary>
		public string Caption
		{
			get { return this.Text; }
			set { this.Text = value; }
		}

		/// <summary>
		/// The question shown above the options.
		/// </summary>
		public string Description
		{
			get { return lblDescription.Text; }
			set { lblDescription.Text = value; }
		}

		/// <summary>
		/// The options to choose from; the first is selected to begin with.
		/// </summary>
		public string[] Options
		{
			get { return astrOptions; }
			set
			{
				astrOptions = value ?? new string[0];
				listBoxOptions.Items.Clear();
				listBoxOptions.Items.AddRange(astrOptions);
				if (astrOptions.Length > 0)
					listBoxOptions.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// The index of the chosen option, or -1 when the dialog was cancelled.
		/// </summary>
		public int Choice
		{
			get { return iChoice; }
		}

		private void btOK_Click(object sender, EventArgs e)
		{
			if (listBoxOptions.SelectedIndex < 0)
				return;
			iChoice = listBoxOptions.SelectedIndex;
			DialogResult = DialogResult.OK;
		}

		private void listBoxOptions_DoubleClick(object sender, EventArgs e)
		{
			btOK_Click(sender, e);
		}
	}
}
