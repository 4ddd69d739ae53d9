using System;
using System.Windows.Forms;

namespace AlreRa
{
	/// <summary>
	/// The program's start.
	/// </summary>
	public static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();

			// load the settings kept from the last run
			SOLLAZAApplication.AppSettings = new ACAHBSettings(ACAHBSettings.UserFileName);

			// the splash closes itself after its timer
			SplashForm splash = new SplashForm(SOLLAZAApplication.LicenseInfo);
			splash.Show();

			Application.Run(new FormMain());
		}
	}
}
