/*
 * A WinForms control that edits a project's advanced estimation settings: the fitting scheme,
 * whether attribute importances are set equal, the unacceptable extrapolation percentage and the
 * random seed. On Load it reads each current value and its default from the project through
 * IAdvEstimationSettings and fills the controls. After that, each control's change handler writes
 * the new value straight back to the project, ORs the setter's result into a shared dirty flag and
 * raises DirtyChanged. Restore Defaults puts the cached defaults back through the same controls,
 * so the same handlers store them. A blue summary label repeats the extrapolation text and the
 * importances choice.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AlreRa.SOLLAZAProject;
using SSI.Application;
using SSI.Data;
using SSI.Forms;
using AlreRa.ZallaDex;

namespace AlreRa
{
	/// <summary>
	/// Handlers cast Project to IAdvEstimationSettings without a null check, so Project must be set
	/// before any control raises an event.
	/// </summary>
	public class CtrlAdvEstimationSettings : UserControl
	{
		private GroupBox groupBoxAdvanced;
		private Label lblAdvancedSummary;
		private Label lblRandomSeed;
		private TextBox textBoxRandomSeed;
		private GroupBox groupBoxDefaults;
		private Button btRestoreDefaults;
		private NumericTextBoxExtender numericTextBoxExtender;
		private TextBox textBoxUnaccExtrap;
		private Label lblUnaccExtrap;
		private Label lblFitPairsPriors;
		private Label lblFitPairs;
		private RadioButton radioButtonFitPairsPriors;
		private RadioButton radioButtonFitPairs;
		private Label lblPercentSign;
		private Label lblImportancesEqual;
		/// <summary>
		/// The {0} placeholder takes the extrapolation box's text exactly as typed, not a
		/// reformatted number.
		/// </summary>
		private const string strSummary = "Estimation will use an unnacceptable extrapolation of {0}% below the lowest level.";
		private const string strSummaryImportances = "Estimation will set all attribute importances equal and use an unnacceptable extrapolation of {0}% below the lowest level.";
		private const string strSummaryError = "The summary cannot be shown while some settings are invalid.";

		/// <summary>
		/// Set only through the write-only Project property; a null value makes Load skip all
		/// population.
		/// </summary>
		private IACAHBProject IProject;
		private bool bIsDirty;
		public event DirtyEventHandler DirtyChanged;
		private CheckBox checkBoxImportances;
		/// <summary>
		/// Filled during Load and read only by Restore Defaults.
		/// </summary>
		private FittingScheme enumFittingSchemeDefault;
		private bool bSetImportancesEqualDefault;
		private System.ComponentModel.IContainer components;

		public IACAHBProject Project
		{
			set { IProject = value; }
		}

		public CtrlAdvEstimationSettings()
		{
			InitializeComponent();
		}

		#region Component Designer generated code

		/// <summary>
		/// Designer layout; the Default, Min and Max it gives the numeric extender are replaced by
		/// the project's limits in Load.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.groupBoxAdvanced = new GroupBox();
			this.lblImportancesEqual = new Label();
			this.checkBoxImportances = new CheckBox();
			this.lblPercentSign = new Label();
			this.lblFitPairsPriors = new Label();
			this.lblFitPairs = new Label();
			this.radioButtonFitPairsPriors = new RadioButton();
			this.radioButtonFitPairs = new RadioButton();
			this.lblAdvancedSummary = new Label();
			this.lblRandomSeed = new Label();
			this.lblUnaccExtrap = new Label();
			this.textBoxRandomSeed = new TextBox();
			this.textBoxUnaccExtrap = new TextBox();
			this.groupBoxDefaults = new GroupBox();
			this.btRestoreDefaults = new Button();
			this.numericTextBoxExtender = new NumericTextBoxExtender(this.components);
			this.groupBoxAdvanced.SuspendLayout();
			this.groupBoxDefaults.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxAdvanced
			// 
			this.groupBoxAdvanced.Controls.Add(this.lblImportancesEqual);
			this.groupBoxAdvanced.Controls.Add(this.checkBoxImportances);
			this.groupBoxAdvanced.Controls.Add(this.lblPercentSign);
			this.groupBoxAdvanced.Controls.Add(this.lblFitPairsPriors);
			this.groupBoxAdvanced.Controls.Add(this.lblFitPairs);
			this.groupBoxAdvanced.Controls.Add(this.radioButtonFitPairsPriors);
			this.groupBoxAdvanced.Controls.Add(this.radioButtonFitPairs);
			this.groupBoxAdvanced.Controls.Add(this.lblAdvancedSummary);
			this.groupBoxAdvanced.Controls.Add(this.lblRandomSeed);
			this.groupBoxAdvanced.Controls.Add(this.lblUnaccExtrap);
			this.groupBoxAdvanced.Controls.Add(this.textBoxRandomSeed);
			this.groupBoxAdvanced.Controls.Add(this.textBoxUnaccExtrap);
			this.groupBoxAdvanced.Location = new Point(0, 0);
			this.groupBoxAdvanced.Name = "groupBoxAdvanced";
			this.groupBoxAdvanced.Size = new Size(352, 216);
			this.groupBoxAdvanced.TabIndex = 0;
			this.groupBoxAdvanced.TabStop = false;
			this.groupBoxAdvanced.Text = "Advanced";
			// 
			// lblImportancesEqual
			// 
			this.lblImportancesEqual.Location = new Point(8, 64);
			this.lblImportancesEqual.Name = "lblImportancesEqual";
			this.lblImportancesEqual.Size = new Size(256, 20);
			this.lblImportancesEqual.TabIndex = 4;
			this.lblImportancesEqual.Text = "Use respondent importances as constraints";
			this.lblImportancesEqual.TextAlign = ContentAlignment.MiddleRight;
			// 
			// checkBoxImportances
			// 
			this.checkBoxImportances.Location = new Point(272, 64);
			this.checkBoxImportances.Name = "checkBoxImportances";
			this.checkBoxImportances.Size = new Size(16, 24);
			this.checkBoxImportances.TabIndex = 5;
			this.checkBoxImportances.CheckedChanged += new EventHandler(this.checkBoxImportances_CheckedChanged);
			// 
			// lblPercentSign
			// 
			this.lblPercentSign.Location = new Point(328, 96);
			this.lblPercentSign.Name = "lblPercentSign";
			this.lblPercentSign.Size = new Size(16, 20);
			this.lblPercentSign.TabIndex = 8;
			this.lblPercentSign.Text = "%";
			this.lblPercentSign.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// lblFitPairsPriors
			// 
			this.lblFitPairsPriors.Location = new Point(8, 32);
			this.lblFitPairsPriors.Name = "lblFitPairsPriors";
			this.lblFitPairsPriors.Size = new Size(256, 20);
			this.lblFitPairsPriors.TabIndex = 2;
			this.lblFitPairsPriors.Text = "Fit pairs & priors";
			this.lblFitPairsPriors.TextAlign = ContentAlignment.MiddleRight;
			this.lblFitPairsPriors.UseMnemonic = false;
			// 
			// lblFitPairs
			// 
			this.lblFitPairs.Location = new Point(8, 16);
			this.lblFitPairs.Name = "lblFitPairs";
			this.lblFitPairs.Size = new Size(256, 20);
			this.lblFitPairs.TabIndex = 0;
			this.lblFitPairs.Text = "Fit pairs only";
			this.lblFitPairs.TextAlign = ContentAlignment.MiddleRight;
			// 
			// radioButtonFitPairsPriors
			// 
			this.radioButtonFitPairsPriors.Location = new Point(272, 32);
			this.radioButtonFitPairsPriors.Name = "radioButtonFitPairsPriors";
			this.radioButtonFitPairsPriors.Size = new Size(16, 20);
			this.radioButtonFitPairsPriors.TabIndex = 3;
			this.radioButtonFitPairsPriors.CheckedChanged += new EventHandler(this.radioButtonFitPairsPriors_CheckedChanged);
			// 
			// radioButtonFitPairs
			// 
			this.radioButtonFitPairs.Location = new Point(272, 16);
			this.radioButtonFitPairs.Name = "radioButtonFitPairs";
			this.radioButtonFitPairs.Size = new Size(16, 20);
			this.radioButtonFitPairs.TabIndex = 1;
			this.radioButtonFitPairs.CheckedChanged += new EventHandler(this.radioButtonFitPairs_CheckedChanged);
			// 
			// lblAdvancedSummary
			// 
			this.lblAdvancedSummary.BackColor = SystemColors.Control;
			this.lblAdvancedSummary.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblAdvancedSummary.ForeColor = Color.Blue;
			this.lblAdvancedSummary.Location = new Point(8, 160);
			this.lblAdvancedSummary.Name = "lblAdvancedSummary";
			this.lblAdvancedSummary.Size = new Size(336, 48);
			this.lblAdvancedSummary.TabIndex = 11;
			this.lblAdvancedSummary.Text = "Estimation will use a custom prior covariance matrix for xx parameters.";
			// 
			// lblRandomSeed
			// 
			this.lblRandomSeed.Location = new Point(8, 128);
			this.lblRandomSeed.Name = "lblRandomSeed";
			this.lblRandomSeed.Size = new Size(256, 20);
			this.lblRandomSeed.TabIndex = 9;
			this.lblRandomSeed.Text = "Random starting seed";
			this.lblRandomSeed.TextAlign = ContentAlignment.MiddleRight;
			// 
			// lblUnaccExtrap
			// 
			this.lblUnaccExtrap.Location = new Point(8, 96);
			this.lblUnaccExtrap.Name = "lblUnaccExtrap";
			this.lblUnaccExtrap.Size = new Size(256, 20);
			this.lblUnaccExtrap.TabIndex = 6;
			this.lblUnaccExtrap.Text = "Unacceptable extrapolation";
			this.lblUnaccExtrap.TextAlign = ContentAlignment.MiddleRight;
			// 
			// textBoxRandomSeed
			// 
			this.numericTextBoxExtender.SetAllowDecimal(this.textBoxRandomSeed, false);
			this.numericTextBoxExtender.SetAllowNegative(this.textBoxRandomSeed, false);
			this.numericTextBoxExtender.SetDefault(this.textBoxRandomSeed, 0);
			this.numericTextBoxExtender.SetEnabled(this.textBoxRandomSeed, true);
			this.numericTextBoxExtender.SetErrorColor(this.textBoxRandomSeed, Color.Red);
			this.textBoxRandomSeed.Location = new Point(272, 128);
			this.numericTextBoxExtender.SetMax(this.textBoxRandomSeed, double.MaxValue);
			this.numericTextBoxExtender.SetMin(this.textBoxRandomSeed, double.MinValue);
			this.textBoxRandomSeed.Name = "textBoxRandomSeed";
			this.textBoxRandomSeed.Size = new Size(72, 20);
			this.textBoxRandomSeed.TabIndex = 10;
			this.textBoxRandomSeed.Text = "";
			this.textBoxRandomSeed.TextAlign = HorizontalAlignment.Right;
			this.textBoxRandomSeed.TextChanged += new EventHandler(this.textBoxRandomSeed_TextChanged);
			// 
			// textBoxUnaccExtrap
			// 
			this.numericTextBoxExtender.SetAllowDecimal(this.textBoxUnaccExtrap, true);
			this.numericTextBoxExtender.SetAllowNegative(this.textBoxUnaccExtrap, false);
			this.numericTextBoxExtender.SetDefault(this.textBoxUnaccExtrap, 0);
			this.numericTextBoxExtender.SetEnabled(this.textBoxUnaccExtrap, true);
			this.numericTextBoxExtender.SetErrorColor(this.textBoxUnaccExtrap, Color.Red);
			this.textBoxUnaccExtrap.Location = new Point(272, 96);
			this.numericTextBoxExtender.SetMax(this.textBoxUnaccExtrap, 100);
			this.numericTextBoxExtender.SetMin(this.textBoxUnaccExtrap, 0.1);
			this.textBoxUnaccExtrap.Name = "textBoxUnaccExtrap";
			this.textBoxUnaccExtrap.Size = new Size(56, 20);
			this.textBoxUnaccExtrap.TabIndex = 7;
			this.textBoxUnaccExtrap.Text = "";
			this.textBoxUnaccExtrap.TextAlign = HorizontalAlignment.Right;
			this.textBoxUnaccExtrap.TextChanged += new EventHandler(this.textBoxUnaccExtrap_TextChanged);
			// 
			// groupBoxDefaults
			// 
			this.groupBoxDefaults.Controls.Add(this.btRestoreDefaults);
			this.groupBoxDefaults.Location = new Point(0, 216);
			this.groupBoxDefaults.Name = "groupBoxDefaults";
			this.groupBoxDefaults.Size = new Size(352, 48);
			this.groupBoxDefaults.TabIndex = 1;
			this.groupBoxDefaults.TabStop = false;
			this.groupBoxDefaults.Text = "Restore Defaults";
			// 
			// btRestoreDefaults
			// 
			this.btRestoreDefaults.Location = new Point(8, 16);
			this.btRestoreDefaults.Name = "btRestoreDefaults";
			this.btRestoreDefaults.Size = new Size(336, 23);
			this.btRestoreDefaults.TabIndex = 0;
			this.btRestoreDefaults.Text = "Restore defaults";
			this.btRestoreDefaults.Click += new EventHandler(this.btRestoreDefaults_Click);
			// 
			// CtrlAdvEstimationSettings
			// 
			this.Controls.Add(this.groupBoxDefaults);
			this.Controls.Add(this.groupBoxAdvanced);
			this.Name = "CtrlAdvEstimationSettings";
			this.Size = new Size(352, 264);
			this.Load += new EventHandler(this.CtrlAdvEstimationSettings_Load);
			this.groupBoxAdvanced.ResumeLayout(false);
			this.groupBoxDefaults.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// components owns the numeric extender, which was constructed with it, so disposing
		/// components disposes the extender too.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion IDisposable Members

		#region EventHandlers

		private void CtrlAdvEstimationSettings_Load(object sender, EventArgs e)
		{
			if (IProject != null)
			{
				IAdvEstimationSettings settings = (IAdvEstimationSettings)IProject;
				FittingScheme scheme = FittingScheme.FitPairs;
				// The default scheme is kept alongside the current one so Restore Defaults can
				// reapply it without another project call.
				settings.GetFittingScheme(ref scheme, ref enumFittingSchemeDefault);
				// Assigning Checked raises CheckedChanged, so the radio handlers write the loaded
				// scheme back to the project and fire DirtyChanged while Load is still running.
				if (scheme == FittingScheme.FitPairs)
					radioButtonFitPairs.Checked = true;
				else
					radioButtonFitPairsPriors.Checked = true;

				bool bSetImportancesEqual = false;
				settings.GetSetImportancesEqual(ref bSetImportancesEqual, ref bSetImportancesEqualDefault);
				// Importances can be changed only under Fit pairs only; every path that changes
				// the scheme reapplies this.
				checkBoxImportances.Enabled = radioButtonFitPairs.Checked;
				// The check box means the opposite of the stored flag: checked uses respondent
				// importances, so SetImportancesEqual is stored as false.
				checkBoxImportances.Checked = !bSetImportancesEqual;

				double dValue = 0.0, dDefault = 0.0, dMin = 0.0, dMax = 0.0;
				settings.GetUnacceptableExtrapolation(ref dValue, ref dDefault, ref dMin, ref dMax);
				// The project stores extrapolation as a fraction while the box shows a percentage,
				// so a stored 0.2 appears as 20.0; the TextChanged handler divides by 100 on the
				// way back.
				SetTextBoxExtenderProperties(textBoxUnaccExtrap, dValue * 100, dDefault * 100, dMin * 100, dMax * 100);
				// Attached only after the initial text is set, so the summary is drawn once
				// explicitly below and then follows later edits.
				textBoxUnaccExtrap.TextChanged += new EventHandler(UpdateSummary);

				int nValue = 0, nDefault = 0, nMin = 0, nMax = 0;
				settings.GetRandomSeed(ref nValue, ref nDefault, ref nMin, ref nMax);
				// The integer seed values widen to double to fit the shared helper.
				SetTextBoxExtenderProperties(textBoxRandomSeed, nValue, nDefault, nMin, nMax);

				UpdateSummary(this, EventArgs.Empty);
			}
		}

		private void btRestoreDefaults_Click(object sender, EventArgs e)
		{
			// Choosing No leaves every control and project value untouched.
			if (MessageBox.Show("Restoring the default settings will replace your current settings.  Do you want to continue?",
				"Restore Defaults", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				return;

			if (enumFittingSchemeDefault == FittingScheme.FitPairs)
				radioButtonFitPairs.Checked = true;
			else
				radioButtonFitPairsPriors.Checked = true;
			// Repeated here because a radio button that is already checked raises no
			// CheckedChanged, so its handler would not update the check box state.
			checkBoxImportances.Enabled = radioButtonFitPairs.Checked;
			checkBoxImportances.Checked = !bSetImportancesEqualDefault;
			// Defaults go through the text boxes so their TextChanged handlers push them into the
			// project and mark the control dirty.
			SetTextBoxString(textBoxUnaccExtrap, numericTextBoxExtender[textBoxUnaccExtrap].Default);
			SetTextBoxString(textBoxRandomSeed, numericTextBoxExtender[textBoxRandomSeed].Default);
		}

		private void radioButtonFitPairs_CheckedChanged(object sender, EventArgs e)
		{
			// The dirty flag only accumulates; no handler here ever clears it once a setter
			// reports a change.
			bIsDirty |= ((IAdvEstimationSettings)IProject).SetFittingScheme(FittingScheme.FitPairs);
			checkBoxImportances.Enabled = radioButtonFitPairs.Checked;
			FireDirtyChanged();
		}

		private void radioButtonFitPairsPriors_CheckedChanged(object sender, EventArgs e)
		{
			bIsDirty |= ((IAdvEstimationSettings)IProject).SetFittingScheme(FittingScheme.FitPairsPriors);
			checkBoxImportances.Enabled = radioButtonFitPairs.Checked;
			FireDirtyChanged();
		}

		private void checkBoxImportances_CheckedChanged(object sender, EventArgs e)
		{
			// The project receives the inverse of the check box, the same mapping Load used.
			bIsDirty |= ((IAdvEstimationSettings)IProject).SetSetImportancesEqual(!checkBoxImportances.Checked);
			UpdateSummary(this, EventArgs.Empty);
			FireDirtyChanged();
		}

		private void textBoxUnaccExtrap_TextChanged(object sender, EventArgs e)
		{
			// Unparsable or empty text reaches the project as 0.0 rather than throwing.
			bIsDirty |= ((IAdvEstimationSettings)IProject).SetUnacceptableExtrapolation(SafeConvert.ToDouble(textBoxUnaccExtrap.Text, 0.0) / 100);
			FireDirtyChanged();
		}

		private void textBoxRandomSeed_TextChanged(object sender, EventArgs e)
		{
			// Text that does not parse is stored as a seed of 0.
			bIsDirty |= ((IAdvEstimationSettings)IProject).SetRandomSeed(SafeConvert.ToInt32(textBoxRandomSeed.Text, 0));
			FireDirtyChanged();
		}

		#endregion EventHandlers

		#region Helper Functions

		/// <summary>
		/// Assigning Text raises the box's TextChanged handlers, which is how this helper also
		/// pushes the value into the project.
		/// </summary>
		private void SetTextBoxString(TextBox box, double dValue)
		{
			box.Text = dValue.ToString();
			// Decimal-capable boxes always show a separator in the current culture, e.g. 20
			// becomes "20.0".
			if (numericTextBoxExtender[box].AllowDecimal && box.Text.IndexOf(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator) == -1)
				box.Text = box.Text + System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator + "0";
		}

		/// <summary>
		/// The text is written before the new Default, Min and Max, so the TextChanged handlers run
		/// while the extender still holds its earlier limits.
		/// </summary>
		private void SetTextBoxExtenderProperties(TextBox box, double dValue, double dDefault, double dMin, double dMax)
		{
			SetTextBoxString(box, dValue);
			numericTextBoxExtender[box].Default = dDefault;
			numericTextBoxExtender[box].Min = dMin;
			numericTextBoxExtender[box].Max = dMax;
		}

		private void UpdateSummary(object sender, EventArgs e)
		{
			// While the extrapolation text fails the extender's range or format check, the error
			// text replaces the summary instead of formatting a bad value.
			if (numericTextBoxExtender.IsValid(textBoxUnaccExtrap))
			{
				// An unchecked box means importances are set equal, which selects the longer
				// summary.
				if (!checkBoxImportances.Checked)
					lblAdvancedSummary.Text = string.Format(strSummaryImportances, textBoxUnaccExtrap.Text);
				else
					lblAdvancedSummary.Text = string.Format(strSummary, textBoxUnaccExtrap.Text);
			}
			else
				lblAdvancedSummary.Text = strSummaryError;
		}

		/// <summary>
		/// Raised after every handler call, even when the setter reported no change; listeners get
		/// the accumulated flag rather than the result of the last edit.
		/// </summary>
		private void FireDirtyChanged()
		{
			// With no subscribers the event field is null, so it is checked before the event is
			// raised.
			if (DirtyChanged != null)
				DirtyChanged(this, bIsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
		}

		#endregion Helper Functions
	}
}
