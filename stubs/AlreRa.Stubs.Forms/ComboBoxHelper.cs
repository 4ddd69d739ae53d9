// Stand-in for the framework's SSI.Forms.ComboBoxHelper<T>, which can't be had.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace SSI.Forms
{
	/// <summary>
	/// One value of a combo box that lists values of T: Name is what the combo shows (an
	/// enumeration's names as words, e.g. "Show open project dialog"), Value is the value itself,
	/// which the combo's SelectedValue gets and sets.
	/// </summary>
	public class ComboBoxHelper<T>
	{
		private ComboBoxHelper(T value)
		{
			Value = value;
			Name = typeof(T).IsEnum ? ToWords(value.ToString()) : value.ToString();
		}

		public T Value { get; private set; }
		public string Name { get; private set; }

		/// <summary>
		/// Fills the combo with the values, showing their names, so that its SelectedValue is a T.
		/// </summary>
		public static void CreateHelpers(ref ComboBox combo, IEnumerable<T> values)
		{
			combo.DisplayMember = "Name";
			combo.ValueMember = "Value";
			combo.DataSource = values.Select(value => new ComboBoxHelper<T>(value)).ToList();
		}

		/// <summary>
		/// "ShowOpenProjectDialog" becomes "Show open project dialog".
		/// </summary>
		private static string ToWords(string strName)
		{
			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < strName.Length; i++)
			{
				char ch = strName[i];
				if (i > 0 && char.IsUpper(ch) && char.IsLower(strName[i - 1]))
					builder.Append(' ').Append(char.ToLower(ch));
				else
					builder.Append(ch);
			}
			return builder.ToString();
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
