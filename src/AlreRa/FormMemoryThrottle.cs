/*
 * Modal dialog for three memory sizes, in megabytes, each held in an up-down box limited to 1
 * through 1024. The caller sets the properties, shows the dialog, and reads them back if it
 * returns OK. Setters go through SetSize, which clamps the value, because assigning a Value
 * outside Minimum–Maximum makes NumericUpDown throw. Getters cast the decimal Value to int; the
 * boxes show no decimal places.
 */
using System;
using System.Windows.Forms;

namespace AlreRa
{
	/// <summary>
	/// Edits the three manual memory sizes, in megabytes. The caller reads them back after OK.
	/// </summary>
	public class FormMemoryThrottle : Form
	{
		private System.Windows.Forms.Label lblDataFileSize;
		private System.Windows.Forms.Label lblCurBetasFileSize;
		private System.Windows.Forms.Label lblCumBetasFileSize;
		private System.Windows.Forms.NumericUpDown numDataFileSize;
		private System.Windows.Forms.NumericUpDown numCurBetasFileSize;
		private System.Windows.Forms.NumericUpDown numCumBetasFileSize;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;

		public FormMemoryThrottle()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
		}

		#region Properties
		public int DataFileSize
		{
			get { return (int)numDataFileSize.Value; }
			set { SetSize(numDataFileSize, value); }
		}

		public int CurBetasFileSize
		{
			get { return (int)numCurBetasFileSize.Value; }
			set { SetSize(numCurBetasFileSize, value); }
		}

		public int CumBetasFileSize
		{
			get { return (int)numCumBetasFileSize.Value; }
			set { SetSize(numCumBetasFileSize, value); }
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblDataFileSize = new System.Windows.Forms.Label();
			this.lblCurBetasFileSize = new System.Windows.Forms.Label();
			this.lblCumBetasFileSize = new System.Windows.Forms.Label();
			this.numDataFileSize = new System.Windows.Forms.NumericUpDown();
			this.numCurBetasFileSize = new System.Windows.Forms.NumericUpDown();
			this.numCumBetasFileSize = new System.Windows.Forms.NumericUpDown();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numDataFileSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numCurBetasFileSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numCumBetasFileSize)).BeginInit();
			this.SuspendLayout();
			// 
			// labels and sizes
			// 
			this.lblDataFileSize.Location = new System.Drawing.Point(8, 12);
			this.lblDataFileSize.Size = new System.Drawing.Size(220, 16);
			this.lblDataFileSize.Text = "Data file (MB)";
			this.lblCurBetasFileSize.Location = new System.Drawing.Point(8, 40);
			this.lblCurBetasFileSize.Size = new System.Drawing.Size(220, 16);
			this.lblCurBetasFileSize.Text = "Current part-worths file (MB)";
			this.lblCumBetasFileSize.Location = new System.Drawing.Point(8, 68);
			this.lblCumBetasFileSize.Size = new System.Drawing.Size(220, 16);
			this.lblCumBetasFileSize.Text = "Cumulative part-worths file (MB)";
			this.numDataFileSize.Location = new System.Drawing.Point(232, 10);
			this.numCurBetasFileSize.Location = new System.Drawing.Point(232, 38);
			this.numCumBetasFileSize.Location = new System.Drawing.Point(232, 66);
			foreach(NumericUpDown num in new NumericUpDown[] { numDataFileSize, numCurBetasFileSize, numCumBetasFileSize })
			{
				num.Minimum = 1;
				num.Maximum = 1024;
				num.Size = new System.Drawing.Size(80, 20);
			}
			// 
			// btOK
			// 
			this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btOK.Location = new System.Drawing.Point(160, 100);
			this.btOK.Size = new System.Drawing.Size(72, 23);
			this.btOK.Text = "OK";
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(240, 100);
			this.btCancel.Size = new System.Drawing.Size(72, 23);
			this.btCancel.Text = "Cancel";
			// 
			// FormMemoryThrottle
			// 
			this.AcceptButton = this.btOK;
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(320, 132);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblDataFileSize, this.numDataFileSize,
				this.lblCurBetasFileSize, this.numCurBetasFileSize,
				this.lblCumBetasFileSize, this.numCumBetasFileSize,
				this.btOK, this.btCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormMemoryThrottle";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Memory Usage";
			((System.ComponentModel.ISupportInitialize)(this.numDataFileSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numCurBetasFileSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numCumBetasFileSize)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// A size outside the box's range is brought to its nearest end.
		/// </summary>
		private static void SetSize(NumericUpDown num, int iSize)
		{
			// Clamps to the box's range: 0 becomes 1, and 5000 becomes 1024.
			num.Value = Math.Max(num.Minimum, Math.Min(num.Maximum, iSize));
		}
	}
}
