using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlreRa.SOLLAZAProject;
using AlreRa.ZallaDex;

namespace AlreRa.Example
{
	/// <summary>
	/// Creates a project from a data file (.acd) and its import files, estimates it, and prints
	/// where the results are.
	/// </summary>
	class Program
	{
		/// <summary>Settings that ask for the .hbu and .csv files, with numbers in the invariant culture.</summary>
		class Settings : IApplicationSettings, IOptionalFiles
		{
			public CultureInfo CurrentCulture { get { return CultureInfo.InvariantCulture; } }
			public bool[] Include { get { return new[] { true, true }; } }
			public bool ShouldWriteExt(string strExt) { return new[] { "hbu", "csv" }.Contains(strExt.ToLowerInvariant()); }
			public void SetFileOption(string strExt, bool bInclude) { }
		}

		/// <summary>Prints what estimation reports: its errors and its report.</summary>
		class ConsoleRequest : SSI.Application.IInterfaceRequest
		{
			public DialogResult Request(string strText, string strCaption, MessageBoxButtons buttons, MessageBoxIcon icon) { Console.WriteLine(strText); return DialogResult.OK; }
			public DialogResult Request(string strType, object objData, MessageBoxButtons buttons, MessageBoxIcon icon) { Console.WriteLine(objData); return DialogResult.OK; }
			public int Request(string strText, string strCaption, params string[] astrChoiceOptions) { return 0; }
		}

		static int Main(string[] astrArgs)
		{
			if (astrArgs.Length == 0)
			{
				Console.Error.WriteLine("Usage: AlreRa.Example.exe <data.acd> [import files...]");
				return 2;
			}
			IACAHBProject IProject = SOLLAZAProjectFactory.CreateProject(astrArgs.Select(Path.GetFullPath).ToArray(), false, null);
			string strProject = IProject.GetProjectFileName();
			Console.WriteLine("Project: " + strProject);
			if (!SOLLAZAProjectEstimation.EstimateProject(strProject, null, null, null, IntPtr.Zero, null, new ConsoleRequest(), new Settings()))
				return 1;
			Console.WriteLine("Part-worths: " + Path.ChangeExtension(strProject, "hbu"));
			Console.WriteLine("As CSV:      " + Path.ChangeExtension(strProject, "csv"));
			return 0;
		}
	}
}
