// Stand-in for the framework's SSI.Forms.Controls.ErrorChecklistView, which can't be had.
using System.Drawing;
using System.Windows.Forms;
using AlreRa.SOLLAZAProject;
using SSI.Application;

namespace SSI.Forms.Controls
{
	/// <summary>
	/// Lists a project's errors and warnings, one a row: the kind ("Error" in red, "Warning" in
	/// dark orange) and the text.
	/// </summary>
	public class ErrorChecklistView : ListView
	{
		private ErrorQueryList errorList;
		private ColumnHeader columnType;
		private ColumnHeader columnText;

		public ErrorChecklistView()
		{
			this.columnType = new ColumnHeader();
			this.columnType.Text = "Type";
			this.columnType.Width = 64;
			this.columnText = new ColumnHeader();
			this.columnText.Text = "Description";
			this.Columns.Add(this.columnType);
			this.Columns.Add(this.columnText);
			this.View = View.Details;
		}

		/// <summary>
		/// The entries shown; setting it rebuilds the rows.
		/// </summary>
		public ErrorQueryList ErrorList
		{
			get { return errorList; }
			set
			{
				errorList = value;
				BeginUpdate();
				Items.Clear();
				if (errorList != null)
				{
					foreach (QueryErrorInfo info in errorList)
					{
						bool bError = info.Type == QueryErrorInfo.ErrorType.Error;
						ListViewItem item = new ListViewItem(new string[] { bError ? "Error" : "Warning", info.Text });
						item.ForeColor = bError ? Color.Red : Color.DarkOrange;
						Items.Add(item);
					}
				}
				FitTextColumn();
				EndUpdate();
			}
		}

		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize(e);
			FitTextColumn();
		}

		/// <summary>
		/// The text column fills the width that the type column leaves.
		/// </summary>
		private void FitTextColumn()
		{
			// Resize comes already while the base class is built, before the columns exist.
			if (columnText != null)
				columnText.Width = System.Math.Max(64, ClientSize.Width - columnType.Width);
		}
	}
}
