// Stand-in for the framework's SSI.Application preferences (StartupOption, WebUpdateCheckOptions)
// and its SSI.Application.ExtensionMethods, which can't be had.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SSI.Application
{
	/// <summary>
	/// What the program does when it starts.
	/// </summary>
	public enum StartupOption
	{
		DoNothing,
		OpenLastProject,
		ShowOpenProjectDialog,
		ShowNewProjectDialog
	}

	/// <summary>
	/// How often to look for a newer version. Kept as a preference only: the web service that
	/// answered is not to be had, so nothing is ever checked.
	/// </summary>
	public enum WebUpdateCheckOptions
	{
		Never,
		Daily,
		Weekly,
		Monthly
	}
}

namespace SSI.Application.ExtensionMethods
{
	public static class EnumerationExtensions
	{
		/// <summary>
		/// The values of the enumeration T, in the order they are declared.
		/// </summary>
		public static IEnumerable<T> GetValues<T>() where T : struct
		{
			return Enum.GetValues(typeof(T)).Cast<T>();
		}
	}
}
