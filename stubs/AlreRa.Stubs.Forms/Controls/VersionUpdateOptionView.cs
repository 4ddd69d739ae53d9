// Stand-in for the framework's SSI.Forms.Controls.VersionUpdateOptionView, which can't be had.
// The web service that told of new versions can't be had either: the option is only kept.
using System.Drawing;
using System.Windows.Forms;
using SSI.Application;
using SSI.Application.ExtensionMethods;

namespace SSI.Forms.Controls
{
	/// <summary>
	/// Chooses how often to check for a newer version.
	/// </summary>
	public class VersionUpdateOptionView : UserControl
	{
		private Label lblCheck;
		private ComboBox comboOption;

		public VersionUpdateOptionView()
		{
			this.lblCheck = new Label();
			this.comboOption = new ComboBox();
			this.SuspendLayout();
			this.lblCheck.Location = new Point(0, 3);
			this.lblCheck.Size = new Size(128, 16);
			this.lblCheck.Text = "Check for updates:";
			this.comboOption.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.comboOption.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboOption.Location = new Point(131, 0);
			this.comboOption.Size = new Size(150, 21);
			this.Controls.Add(this.lblCheck);
			this.Controls.Add(this.comboOption);
			this.Size = new Size(281, 21);
			this.ResumeLayout(false);
			ComboBoxHelper<WebUpdateCheckOptions>.CreateHelpers(ref comboOption, EnumerationExtensions.GetValues<WebUpdateCheckOptions>());
		}

		public WebUpdateCheckOptions Option
		{
			get { return (WebUpdateCheckOptions)comboOption.SelectedValue; }
			set { comboOption.SelectedValue = value; }
		}
	}
}
