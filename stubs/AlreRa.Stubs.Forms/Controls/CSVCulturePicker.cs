// Stand-in for the framework's SSI.Forms.Controls.CSVCulturePicker, which can't be had.
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace SSI.Forms.Controls
{
	/// <summary>
	/// Chooses the culture in which CSV data is read and written, from the specific cultures, and
	/// shows the list separator and decimal sign of the choice.
	/// </summary>
	public class CSVCulturePicker : UserControl
	{
		private ComboBox comboCultures;
		private Label lblFormat;

		public CSVCulturePicker()
		{
			this.comboCultures = new ComboBox();
			this.lblFormat = new Label();
			this.SuspendLayout();
			this.comboCultures.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.comboCultures.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboCultures.Location = new Point(0, 0);
			this.comboCultures.Size = new Size(420, 21);
			this.comboCultures.DisplayMember = "DisplayName";
			this.comboCultures.Items.AddRange(CultureInfo.GetCultures(CultureTypes.SpecificCultures)
				.OrderBy(culture => culture.DisplayName).ToArray());
			this.comboCultures.SelectedIndexChanged += new EventHandler(this.comboCultures_SelectedIndexChanged);
			this.lblFormat.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lblFormat.Location = new Point(0, 28);
			this.lblFormat.Size = new Size(420, 20);
			this.Controls.Add(this.comboCultures);
			this.Controls.Add(this.lblFormat);
			this.Size = new Size(420, 60);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The chosen culture; null when none is chosen. A culture that is not a specific one (such
		/// as the invariant culture) is added to the list when it is assigned.
		/// </summary>
		public CultureInfo CurrentCulture
		{
			get { return comboCultures.SelectedItem as CultureInfo; }
			set
			{
				if (value != null && !comboCultures.Items.Contains(value))
					comboCultures.Items.Insert(0, value);
				comboCultures.SelectedItem = value;
				ShowFormat();
			}
		}

		private void comboCultures_SelectedIndexChanged(object sender, EventArgs e)
		{
			ShowFormat();
		}

		private void ShowFormat()
		{
			CultureInfo culture = CurrentCulture;
			lblFormat.Text = culture == null ? string.Empty : string.Format("List separator: {0}    Decimal sign: {1}",
				culture.TextInfo.ListSeparator, culture.NumberFormat.NumberDecimalSeparator);
		}
	}
}
