/*
 * Shows a data file's text in a multiline, unwrapped box and writes the edits back. The caller
 * sets DataFile before the form loads. Load reads the file and clears the changed mark, and only
 * then starts listening for edits. The first edit sets the changed flag, which adds " *" to the
 * caption. Save writes the file and clears the flag, and Closing offers to save while the flag is
 * set. The File menu uses MergeItems, so Save and Close join the parent's File menu.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace AlreRa
{
	/// <summary>
	/// MDI child that shows a data file's text and saves the edits. Its File menu merges into the
	/// parent's beside the project's items.
	/// </summary>
	public class FormFileEditor : Form
	{
		private System.Windows.Forms.TextBox textBoxData;
		private System.Windows.Forms.MainMenu menuEditor;
		private System.Windows.Forms.MenuItem menuItemFile;
		private System.Windows.Forms.MenuItem menuItemFileSave;
		private System.Windows.Forms.MenuItem menuItemFileClose;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Path that is read on load, written by Save and shown as the caption.
		/// </summary>
		private string strDataFile;
		/// <summary>
		/// True from the first edit after a load or save until the next successful save; Closing
		/// checks it.
		/// </summary>
		private bool bIsDirty;

		public FormFileEditor()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
		}

		#region Properties
		/// <summary>
		/// The file shown; it is read when the form loads.
		/// </summary>
		public string DataFile
		{
			get { return strDataFile; }
			set { strDataFile = value; }
		}

		public Font DataFont
		{
			get { return textBoxData.Font; }
			set { textBoxData.Font = value; }
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.textBoxData = new System.Windows.Forms.TextBox();
			this.menuEditor = new System.Windows.Forms.MainMenu(this.components);
			this.menuItemFile = new System.Windows.Forms.MenuItem();
			this.menuItemFileSave = new System.Windows.Forms.MenuItem();
			this.menuItemFileClose = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// textBoxData
			// 
			this.textBoxData.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBoxData.MaxLength = 0;
			this.textBoxData.Multiline = true;
			this.textBoxData.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxData.WordWrap = false;
			// 
			// menuEditor
			// 
			this.menuEditor.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItemFile});
			this.menuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItemFileSave,
				this.menuItemFileClose});
			this.menuItemFile.MergeType = System.Windows.Forms.MenuMerge.MergeItems;
			this.menuItemFile.Text = "&File";
			this.menuItemFileSave.MergeOrder = 1;
			this.menuItemFileSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.menuItemFileSave.Text = "&Save";
			this.menuItemFileSave.Click += new System.EventHandler(this.menuItemFileSave_Click);
			this.menuItemFileClose.MergeOrder = 1;
			this.menuItemFileClose.Text = "&Close";
			this.menuItemFileClose.Click += new System.EventHandler(this.menuItemFileClose_Click);
			// 
			// FormFileEditor
			// 
			this.ClientSize = new System.Drawing.Size(640, 400);
			this.Controls.Add(this.textBoxData);
			this.Menu = this.menuEditor;
			this.Name = "FormFileEditor";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.FormFileEditor_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormFileEditor_Closing);
			this.ResumeLayout(false);
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Methods
		/// <summary>
		/// Writes the text to the data file, one line each, and clears the changed mark.
		/// </summary>
		public void Save()
		{
			// Writes a line terminator after each line. If this throws, SetDirty is never reached
			// and the changed mark stays.
			File.WriteAllLines(strDataFile, textBoxData.Lines);
			SetDirty(false);
		}

		private void SetDirty(bool bDirty)
		{
			bIsDirty = bDirty;
			// For example "C:\d\survey.dat *" while changed, and "C:\d\survey.dat" after a save.
			this.Text = strDataFile + (bIsDirty ? " *" : string.Empty);
		}
		#endregion

		#region Event Handlers
		private void FormFileEditor_Load(object sender, EventArgs e)
		{
			textBoxData.Lines = File.ReadAllLines(strDataFile);
			// Puts the caret at the start with nothing selected.
			textBoxData.Select(0, 0);
			SetDirty(false);
			// Attached only after Lines has been set: setting it raises TextChanged, which would
			// otherwise mark the freshly loaded file as changed.
			textBoxData.TextChanged += new EventHandler(this.textBoxData_TextChanged);
		}

		private void textBoxData_TextChanged(object sender, EventArgs e)
		{
			// Only the first edit rewrites the caption; later keystrokes skip it.
			if(!bIsDirty)
				SetDirty(true);
		}

		private void menuItemFileSave_Click(object sender, EventArgs e)
		{
			try
			{
				Save();
			}
			catch(Exception ex)
			{
				MessageBox.Show(this, ex.Message, "Save", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void menuItemFileClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Yes saves and closes, No closes without saving, Cancel keeps the form open; a save that
		/// fails keeps it open too.
		/// </summary>
		private void FormFileEditor_Closing(object sender, CancelEventArgs e)
		{
			if(!bIsDirty)
				return;
			DialogResult result = MessageBox.Show(this, "The data file '" + strDataFile + "' has changed.  Would you like to save your changes?", "Save Data File", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
			// No skips both branches, so the form closes and the edits are dropped.
			if(result == DialogResult.Cancel)
				e.Cancel = true;
			else if(result == DialogResult.Yes)
			{
				try
				{
					Save();
				}
				catch(Exception ex)
				{
					MessageBox.Show(this, ex.Message, "Save", MessageBoxButtons.OK, MessageBoxIcon.Error);
					// A failed save cancels the close, so the unsaved text stays on screen.
					e.Cancel = true;
				}
			}
		}
		#endregion
	}
}
