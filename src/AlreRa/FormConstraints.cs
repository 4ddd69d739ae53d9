/*
 * Lets the user mark which of the project's attributes are constrained, through a check list
 * filled on Load from the project. OK writes every check back and raises DirtyChanged only if the
 * project reported a change. Cancel closes without touching the project, because nothing is
 * written before OK.
 */
using System;
using System.Windows.Forms;

using AlreRa.ZallaDex;
using IProject = AlreRa.SOLLAZAProject.IACAHBProject;

namespace AlreRa
{
	/// <summary>
	/// Chooses which attributes are constrained: a checked list of the project's attributes. OK
	/// applies the checks to the project; Cancel changes nothing.
	/// </summary>
	public class FormConstraints : Form
	{
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.CheckedListBox listAttributes;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;

		/// <summary>
		/// Stays null until Project is set; Load dereferences it.
		/// </summary>
		private IProject IProject = null;

		/// <summary>
		/// Raised on OK with DirtyEventArgs.Dirty when a constraint changed.
		/// </summary>
		public event DirtyEventHandler DirtyChanged;

		/// <summary>
		/// Must be assigned before the form loads.
		/// </summary>
		public IProject Project
		{
			set { IProject = value; }
		}

		public FormConstraints()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblDescription = new System.Windows.Forms.Label();
			this.listAttributes = new System.Windows.Forms.CheckedListBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblDescription
			// 
			this.lblDescription.Location = new System.Drawing.Point(8, 8);
			this.lblDescription.Size = new System.Drawing.Size(336, 32);
			this.lblDescription.Text = "Check the attributes whose part-worths are kept in the order of each respondent's prior ratings.";
			// 
			// listAttributes
			// 
			this.listAttributes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.listAttributes.CheckOnClick = true;
			this.listAttributes.IntegralHeight = false;
			this.listAttributes.Location = new System.Drawing.Point(8, 44);
			this.listAttributes.Size = new System.Drawing.Size(336, 196);
			this.listAttributes.TabIndex = 0;
			// 
			// btOK
			// 
			this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btOK.Location = new System.Drawing.Point(192, 248);
			this.btOK.Size = new System.Drawing.Size(72, 23);
			this.btOK.TabIndex = 1;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(272, 248);
			this.btCancel.Size = new System.Drawing.Size(72, 23);
			this.btCancel.TabIndex = 2;
			this.btCancel.Text = "Cancel";
			// 
			// FormConstraints
			// 
			this.AcceptButton = this.btOK;
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(352, 280);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.listAttributes);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btCancel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormConstraints";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Constraints";
			this.Load += new System.EventHandler(this.FormConstraints_Load);
			this.ResumeLayout(false);
		}
		#endregion

		#region Event Handlers
		private void FormConstraints_Load(object sender, EventArgs e)
		{
			// Item index equals attribute index, which btOK_Click relies on.
			int iAttCount = IProject.GetAttributeCount();
			for(int iAtt = 0; iAtt < iAttCount; iAtt++)
				listAttributes.Items.Add(IProject.GetAttributeLabel(iAtt), IProject.GetAttributeConstrained(iAtt));
		}

		private void btOK_Click(object sender, EventArgs e)
		{
			// list rows are the project's attributes, in order
			bool bDirty = false;
			// The non-short-circuit |= sets every attribute even after one has reported a change;
			// bDirty ends true if any call returned true.
			for(int iAtt = 0; iAtt < listAttributes.Items.Count; iAtt++)
				bDirty |= IProject.SetAttributeConstrained(iAtt, listAttributes.GetItemChecked(iAtt));

			if(bDirty && DirtyChanged != null)
				DirtyChanged(this, DirtyEventArgs.Dirty);

			// The OK button has no DialogResult of its own, so this is the line that closes the
			// dialog.
			DialogResult = DialogResult.OK;
		}
		#endregion
	}
}
