using System;
using System.IO;

namespace AlreRa.Tests
{
	/// <summary>
	/// A fresh folder under the system's temporary folder for each test's files.
	/// </summary>
	static class TestFiles
	{
		public static string NewFolder()
		{
			string strDir=Path.Combine(Path.GetTempPath(),"AlreRa.Tests",Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(strDir);
			return strDir;
		}
	}
}
