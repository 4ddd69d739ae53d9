using System;
using System.Windows.Forms;

using SSI.Application.Licensing;

namespace AlreRa
{
	/// <summary>
	/// What the whole program shares: its settings, its licence and its help.
	/// </summary>
	public static class SOLLAZAApplication
	{
		/// <summary>
		/// The program's help file, looked for beside the program.
		/// </summary>
		public const string HelpFile = "AlreRa.chm";

		private static ACAHBSettings settings;
		private static DemonstrationLicense license = new DemonstrationLicense();

		/// <summary>
		/// The preferences; the user's settings file unless another has been assigned.
		/// </summary>
		public static ACAHBSettings AppSettings
		{
			get
			{
				if(settings == null)
					settings = new ACAHBSettings(ACAHBSettings.UserFileName);
				return settings;
			}
			set { settings = value; }
		}

		/// <summary>
		/// The licence: the splash screen shows it, and estimation is given it as the user.
		/// </summary>
		public static DemonstrationLicense LicenseInfo
		{
			get { return license; }
		}

		/// <summary>
		/// Opens the help file at the index entry strTopic.
		/// </summary>
		public static void ShowHelpTopic(Control parent, string strTopic)
		{
			Help.ShowHelp(parent, HelpFile, HelpNavigator.KeywordIndex, strTopic);
		}
	}
}
