// Stand-in for the framework's SSI.Forms.NumericTextBoxExtender, which can't be had.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace SSI.Forms
{
	/// <summary>
	/// Marks text boxes that must hold a number within limits. While a box is enabled, its text
	/// turns the error colour (with a tooltip saying why) whenever it is not valid, and back again
	/// when it is.
	/// </summary>
	public class NumericTextBoxExtender : Component, IExtenderProvider
	{
		/// <summary>
		/// The settings of one text box. Changing a limit checks the box again.
		/// </summary>
		public class TextBoxProperties
		{
			private NumericTextBoxExtender extender;
			private TextBox box;
			private bool bAllowDecimal = false;
			private bool bAllowNegative = false;
			private double dMin = double.MinValue;
			private double dMax = double.MaxValue;

			internal bool Enabled = false;
			internal Color ErrorColor = Color.Red;
			internal bool InError = false;
			internal Color ForeColorCache = SystemColors.WindowText;

			public TextBoxProperties(NumericTextBoxExtender extender, TextBox box)
			{
				this.extender = extender;
				this.box = box;
			}

			public double Default { get; set; }

			public double Min
			{
				get { return dMin; }
				set { dMin = value; extender.Check(box); }
			}

			public double Max
			{
				get { return dMax; }
				set { dMax = value; extender.Check(box); }
			}

			public bool AllowDecimal
			{
				get { return bAllowDecimal; }
				set { bAllowDecimal = value; extender.Check(box); }
			}

			public bool AllowNegative
			{
				get { return bAllowNegative; }
				set { bAllowNegative = value; extender.Check(box); }
			}
		}

		private Dictionary<TextBox, TextBoxProperties> dictProperties = new Dictionary<TextBox, TextBoxProperties>();
		private ToolTip toolTip = new ToolTip();

		public NumericTextBoxExtender(IContainer parent)
		{
			// Adding to the container ties this component's disposal to the form's components.
			parent.Add(this);
		}

		public bool CanExtend(object extendee)
		{
			return extendee is TextBox;
		}

		/// <summary>
		/// The settings of a text box, made with default values on first use.
		/// </summary>
		public TextBoxProperties this[TextBox box]
		{
			get
			{
				TextBoxProperties props;
				if (!dictProperties.TryGetValue(box, out props))
				{
					props = new TextBoxProperties(this, box);
					dictProperties[box] = props;
				}
				return props;
			}
		}

		public void SetEnabled(TextBox box, bool bEnabled)
		{
			this[box].Enabled = bEnabled;
			box.TextChanged -= new EventHandler(box_TextChanged);
			if (bEnabled)
				box.TextChanged += new EventHandler(box_TextChanged);
			Check(box);
		}

		public void SetAllowDecimal(TextBox box, bool bAllowDecimal)
		{
			this[box].AllowDecimal = bAllowDecimal;
		}

		public void SetAllowNegative(TextBox box, bool bAllowNegative)
		{
			this[box].AllowNegative = bAllowNegative;
		}

		public void SetDefault(TextBox box, double dDefault)
		{
			this[box].Default = dDefault;
		}

		public void SetMin(TextBox box, double dMin)
		{
			this[box].Min = dMin;
		}

		public void SetMax(TextBox box, double dMax)
		{
			this[box].Max = dMax;
		}

		public void SetErrorColor(TextBox box, Color cr)
		{
			this[box].ErrorColor = cr;
			Check(box);
		}

		/// <summary>
		/// Whether the box holds a number in the current culture that its settings allow.
		/// </summary>
		public bool IsValid(TextBox box)
		{
			return GetError(box) == null;
		}

		/// <summary>
		/// Why the box's text is not valid, or null when it is.
		/// </summary>
		private string GetError(TextBox box)
		{
			TextBoxProperties props = this[box];
			NumberStyles styles = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign;
			if (props.AllowDecimal)
				styles |= NumberStyles.AllowDecimalPoint;

			double dValue;
			if (!double.TryParse(box.Text, styles, CultureInfo.CurrentCulture, out dValue))
			{
				double dAny;
				if (!props.AllowDecimal && double.TryParse(box.Text, styles | NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture, out dAny))
					return "The value must be a whole number";
				return "The value must be a number";
			}
			if (!props.AllowNegative && dValue < 0)
				return "The value must not be negative";
			if (dValue < props.Min || dValue > props.Max)
				return string.Format("The value must be between {0} and {1}", props.Min, props.Max);
			return null;
		}

		/// <summary>
		/// Shows the error colour and tooltip while an enabled box is not valid, and restores the
		/// box's own colour when it becomes valid or is no longer enabled.
		/// </summary>
		private void Check(TextBox box)
		{
			TextBoxProperties props = this[box];
			string strError = props.Enabled ? GetError(box) : null;
			if (strError != null)
			{
				// The box's own colour is kept only on entering the error state, so it is never
				// replaced by the error colour.
				if (!props.InError)
					props.ForeColorCache = box.ForeColor;
				props.InError = true;
				box.ForeColor = props.ErrorColor;
				toolTip.SetToolTip(box, strError);
			}
			else if (props.InError)
			{
				props.InError = false;
				box.ForeColor = props.ForeColorCache;
				toolTip.SetToolTip(box, string.Empty);
			}
		}

		private void box_TextChanged(object sender, EventArgs e)
		{
			Check((TextBox)sender);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				toolTip.Dispose();
			base.Dispose(disposing);
		}
	}
}
