/*
 * Edits the project's respondent filters in place: Load lists them, selecting a row copies it into
 * the variable, comparison and value fields, and Add, Change and Remove build a filter from those
 * fields and pass it straight to the project. Each list row's index is the same index used with
 * the project, so the list and the project must be changed in step. DirtyChanged is raised after
 * each edit that the project reports as a change. Close only ends the dialog, since there is
 * nothing left to save by then.
 */
using System;
using System.Windows.Forms;

using SSI.Data;
using SSI.Data.Conjoint;

using AlreRa.ZallaDex;
using IProject = AlreRa.SOLLAZAProject.IACAHBProject;

namespace AlreRa
{
	/// <summary>
	/// Adds, changes and removes the project's respondent filters. A filter compares one
	/// demographics variable (numbered from 1) with a value. Each edit goes straight into the
	/// project.
	/// </summary>
	public class FormEditRespFilter : Form
	{
		private System.Windows.Forms.ListView listFilters;
		private System.Windows.Forms.ColumnHeader columnVariable;
		private System.Windows.Forms.ColumnHeader columnComparator;
		private System.Windows.Forms.ColumnHeader columnValue;
		private System.Windows.Forms.GroupBox groupBoxFilter;
		private System.Windows.Forms.Label lblVariable;
		private System.Windows.Forms.NumericUpDown numVariable;
		private System.Windows.Forms.ComboBox cbComparator;
		private System.Windows.Forms.TextBox textBoxValue;
		private System.Windows.Forms.Button btAdd;
		private System.Windows.Forms.Button btChange;
		private System.Windows.Forms.Button btRemove;
		private System.Windows.Forms.Button btClose;

		/// <summary>
		/// Null until Project is set; Load and every button use it.
		/// </summary>
		private IProject IProject = null;

		/// <summary>
		/// Raised with DirtyEventArgs.Dirty after each edit that changed the project.
		/// </summary>
		public event DirtyEventHandler DirtyChanged;

		/// <summary>
		/// Must be assigned before the form loads.
		/// </summary>
		public IProject Project
		{
			set { IProject = value; }
		}

		public FormEditRespFilter()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
			// The combo holds the enum's own values, so SelectedItem can be cast straight back in
			// ReadFilter.
			cbComparator.DataSource = Enum.GetValues(typeof(RespondentFilterComparator));
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.listFilters = new System.Windows.Forms.ListView();
			this.columnVariable = new System.Windows.Forms.ColumnHeader();
			this.columnComparator = new System.Windows.Forms.ColumnHeader();
			this.columnValue = new System.Windows.Forms.ColumnHeader();
			this.groupBoxFilter = new System.Windows.Forms.GroupBox();
			this.lblVariable = new System.Windows.Forms.Label();
			this.numVariable = new System.Windows.Forms.NumericUpDown();
			this.cbComparator = new System.Windows.Forms.ComboBox();
			this.textBoxValue = new System.Windows.Forms.TextBox();
			this.btAdd = new System.Windows.Forms.Button();
			this.btChange = new System.Windows.Forms.Button();
			this.btRemove = new System.Windows.Forms.Button();
			this.btClose = new System.Windows.Forms.Button();
			this.groupBoxFilter.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numVariable)).BeginInit();
			this.SuspendLayout();
			// 
			// listFilters
			// 
			this.listFilters.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.columnVariable,
				this.columnComparator,
				this.columnValue});
			this.listFilters.FullRowSelect = true;
			this.listFilters.HideSelection = false;
			this.listFilters.Location = new System.Drawing.Point(8, 8);
			this.listFilters.MultiSelect = false;
			this.listFilters.Size = new System.Drawing.Size(336, 160);
			this.listFilters.TabIndex = 0;
			this.listFilters.View = System.Windows.Forms.View.Details;
			this.listFilters.SelectedIndexChanged += new System.EventHandler(this.listFilters_SelectedIndexChanged);
			this.columnVariable.Text = "Variable";
			this.columnVariable.Width = 100;
			this.columnComparator.Text = "Comparison";
			this.columnComparator.Width = 120;
			this.columnValue.Text = "Value";
			this.columnValue.Width = 100;
			// 
			// groupBoxFilter
			// 
			this.groupBoxFilter.Controls.Add(this.lblVariable);
			this.groupBoxFilter.Controls.Add(this.numVariable);
			this.groupBoxFilter.Controls.Add(this.cbComparator);
			this.groupBoxFilter.Controls.Add(this.textBoxValue);
			this.groupBoxFilter.Controls.Add(this.btAdd);
			this.groupBoxFilter.Controls.Add(this.btChange);
			this.groupBoxFilter.Controls.Add(this.btRemove);
			this.groupBoxFilter.Location = new System.Drawing.Point(8, 174);
			this.groupBoxFilter.Size = new System.Drawing.Size(336, 84);
			this.groupBoxFilter.TabIndex = 1;
			this.groupBoxFilter.TabStop = false;
			this.groupBoxFilter.Text = "Filter";
			this.lblVariable.Location = new System.Drawing.Point(8, 22);
			this.lblVariable.Size = new System.Drawing.Size(56, 16);
			this.lblVariable.Text = "Variable";
			this.numVariable.Location = new System.Drawing.Point(64, 20);
			this.numVariable.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
			this.numVariable.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.numVariable.Size = new System.Drawing.Size(64, 20);
			this.numVariable.TabIndex = 0;
			this.numVariable.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.cbComparator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbComparator.Location = new System.Drawing.Point(136, 20);
			this.cbComparator.Size = new System.Drawing.Size(104, 21);
			this.cbComparator.TabIndex = 1;
			this.textBoxValue.Location = new System.Drawing.Point(248, 20);
			this.textBoxValue.Size = new System.Drawing.Size(80, 20);
			this.textBoxValue.TabIndex = 2;
			this.textBoxValue.Text = "1";
			this.btAdd.Location = new System.Drawing.Point(96, 52);
			this.btAdd.Size = new System.Drawing.Size(72, 23);
			this.btAdd.TabIndex = 3;
			this.btAdd.Text = "Add";
			this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
			this.btChange.Enabled = false;
			this.btChange.Location = new System.Drawing.Point(176, 52);
			this.btChange.Size = new System.Drawing.Size(72, 23);
			this.btChange.TabIndex = 4;
			this.btChange.Text = "Change";
			this.btChange.Click += new System.EventHandler(this.btChange_Click);
			this.btRemove.Enabled = false;
			this.btRemove.Location = new System.Drawing.Point(256, 52);
			this.btRemove.Size = new System.Drawing.Size(72, 23);
			this.btRemove.TabIndex = 5;
			this.btRemove.Text = "Remove";
			this.btRemove.Click += new System.EventHandler(this.btRemove_Click);
			// 
			// btClose
			// 
			this.btClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btClose.Location = new System.Drawing.Point(272, 266);
			this.btClose.Size = new System.Drawing.Size(72, 23);
			this.btClose.TabIndex = 2;
			this.btClose.Text = "Close";
			// 
			// FormEditRespFilter
			// 
			this.AcceptButton = this.btClose;
			this.CancelButton = this.btClose;
			this.ClientSize = new System.Drawing.Size(352, 296);
			this.Controls.Add(this.listFilters);
			this.Controls.Add(this.groupBoxFilter);
			this.Controls.Add(this.btClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormEditRespFilter";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Respondent Filters";
			this.Load += new System.EventHandler(this.FormEditRespFilter_Load);
			this.groupBoxFilter.ResumeLayout(false);
			this.groupBoxFilter.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numVariable)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#region Event Handlers
		private void FormEditRespFilter_Load(object sender, EventArgs e)
		{
			// Rows are added in the project's order, so a row index is a filter index.
			int iFilterCount = IProject.GetRespondentFilterCount();
			for(int iFilter = 0; iFilter < iFilterCount; iFilter++)
				listFilters.Items.Add(CreateItem(IProject.GetRespondentFilter(iFilter)));
		}

		/// <summary>
		/// The selected filter fills the fields, ready to change or remove.
		/// </summary>
		private void listFilters_SelectedIndexChanged(object sender, EventArgs e)
		{
			bool bSelected = listFilters.SelectedIndices.Count > 0;
			btChange.Enabled = bSelected;
			btRemove.Enabled = bSelected;
			if(bSelected)
			{
				RespondentFilter filter = IProject.GetRespondentFilter(listFilters.SelectedIndices[0]);
				// Assigning a Value outside Minimum and Maximum throws, so the stored variable is
				// clamped first: a filter on variable 0 shows 1, and one on 20000 shows 10000.
				numVariable.Value = Math.Max(numVariable.Minimum, Math.Min(numVariable.Maximum, filter.Variable));
				cbComparator.SelectedItem = filter.Comparator;
				textBoxValue.Text = filter.CompareValue.ToString();
			}
		}

		private void btAdd_Click(object sender, EventArgs e)
		{
			RespondentFilter filter = ReadFilter();
			if(filter == null)
				return;
			// The project is updated before the row is added, and nothing is added when ReadFilter
			// has already said the value is not a number.
			FireDirtyChanged(IProject.AddRespondentFilter(filter));
			listFilters.Items.Add(CreateItem(filter));
		}

		private void btChange_Click(object sender, EventArgs e)
		{
			RespondentFilter filter = ReadFilter();
			if(filter == null || listFilters.SelectedIndices.Count == 0)
				return;
			int iFilter = listFilters.SelectedIndices[0];
			FireDirtyChanged(IProject.SetRespondentFilter(iFilter, filter));
			// The row is replaced at the same index that was given to the project, keeping the two
			// aligned.
			listFilters.Items[iFilter] = CreateItem(filter);
		}

		private void btRemove_Click(object sender, EventArgs e)
		{
			if(listFilters.SelectedIndices.Count == 0)
				return;
			int iFilter = listFilters.SelectedIndices[0];
			FireDirtyChanged(IProject.RemoveRespondentFilter(iFilter));
			// The row removed is the one at the index that was passed to the project.
			listFilters.Items.RemoveAt(iFilter);
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// The filter in the fields, or null (after saying so) when the value is no number.
		/// </summary>
		private RespondentFilter ReadFilter()
		{
			// NaN is the fallback, so a NaN result is treated as text that did not convert.
			double dValue = SafeConvert.ToDouble(textBoxValue.Text, double.NaN);
			if(double.IsNaN(dValue))
			{
				MessageBox.Show(this, "The value must be a number.", "Respondent Filters", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return null;
			}
			RespondentFilter filter = new RespondentFilter();
			filter.Variable = (int)numVariable.Value;
			filter.Comparator = (RespondentFilterComparator)cbComparator.SelectedItem;
			filter.CompareValue = dValue;
			return filter;
		}

		private static ListViewItem CreateItem(RespondentFilter filter)
		{
			// The value is shown with the current culture's number format.
			return new ListViewItem(new string[] { filter.Variable.ToString(), filter.Comparator.ToString(), filter.CompareValue.ToString() });
		}

		private void FireDirtyChanged(bool bChanged)
		{
			if(bChanged && DirtyChanged != null)
				DirtyChanged(this, DirtyEventArgs.Dirty);
		}
		#endregion
	}
}
