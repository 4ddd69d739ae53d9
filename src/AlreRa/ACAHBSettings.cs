using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;

using SSI.Application;

using AlreRa.ZallaDex;

namespace AlreRa
{
	/// <summary>
	/// The program's preferences, kept between runs in a plain text file of "name=value" lines.
	/// Every value that changes is written at once.
	/// </summary>
	public class ACAHBSettings : IACAHBSettings
	{
		#region Fields
		/// <summary>
		/// The optional output files, in the order of Include.
		/// </summary>
		private static readonly string[] astrOptionalFiles = new string[] { "HBU", "CSV", "HBV", "COV", "LOG", "RES" };
		private static readonly string[] astrDefaultFiles = new string[] { "HBU", "CSV", "LOG" };
		private static readonly string[] astrManualSizes = new string[] { "DataFileSize", "CurFileSize", "CumFileSize" };
		/// <summary>
		/// Manual memory sizes, in megabytes, when nothing is kept yet.
		/// </summary>
		private const int iDefaultSize = 32;
		private const int iRecentCount = 4;

		private string strFile;
		private Dictionary<string, string> values = new Dictionary<string, string>();
		#endregion

		#region Constructors
		/// <summary>
		/// Reads the settings kept in strSettingsFile; a missing file gives the defaults.
		/// </summary>
		public ACAHBSettings(string strSettingsFile)
		{
			strFile = strSettingsFile;
			if(File.Exists(strFile))
			{
				foreach(string strLine in File.ReadAllLines(strFile))
				{
					int iEquals = strLine.IndexOf('=');
					if(iEquals > 0)
						values[strLine.Substring(0, iEquals)] = strLine.Substring(iEquals + 1);
				}
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// The user's settings file: AlreRa\settings.txt in the application data folder.
		/// </summary>
		public static string UserFileName
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "AlreRa", "settings.txt"); }
		}

		public string ProjectFolder
		{
			get { return GetValue("ProjectFolder", string.Empty); }
			set { SetValue("ProjectFolder", value); }
		}

		/// <summary>
		/// The recent project files, most recent first; only the first few are kept.
		/// </summary>
		public string[] MostRecentlyUsed
		{
			get
			{
				string strList = GetValue("MostRecentlyUsed", string.Empty);
				return strList.Length == 0 ? new string[0] : strList.Split('|');
			}
			set { SetValue("MostRecentlyUsed", string.Join("|", value.Take(iRecentCount))); }
		}

		public StartupOption StartupOption
		{
			get { return GetEnum("StartupOption", StartupOption.DoNothing); }
			set { SetValue("StartupOption", value.ToString()); }
		}

		/// <summary>
		/// Kept as the family name, the size in points and the style.
		/// </summary>
		public Font DataEditorFont
		{
			get
			{
				string[] astrFont = GetValue("DataEditorFont", string.Empty).Split(';');
				if(astrFont.Length == 3)
					return new Font(astrFont[0], float.Parse(astrFont[1], CultureInfo.InvariantCulture), (FontStyle)int.Parse(astrFont[2]));
				return new Font(FontFamily.GenericMonospace, 9f);
			}
			set
			{
				SetValue("DataEditorFont", string.Format(CultureInfo.InvariantCulture, "{0};{1};{2}", value.FontFamily.Name, value.SizeInPoints, (int)value.Style));
			}
		}

		/// <summary>
		/// The locale of CSV data; the user's own until another is chosen.
		/// </summary>
		public CultureInfo CurrentCulture
		{
			get
			{
				string strName = GetValue("CurrentCulture", null);
				return strName == null ? CultureInfo.CurrentCulture : CultureInfo.GetCultureInfo(strName);
			}
			set { SetValue("CurrentCulture", value.Name); }
		}

		public GraphData GraphData
		{
			get { return GetEnum("GraphData", GraphData.Normal); }
			set { SetValue("GraphData", value.ToString()); }
		}

		/// <summary>
		/// Kept as a preference only; nothing is ever checked.
		/// </summary>
		public WebUpdateCheckOptions UpdateCheckOption
		{
			get { return GetEnum("UpdateCheckOption", WebUpdateCheckOptions.Never); }
			set { SetValue("UpdateCheckOption", value.ToString()); }
		}

		public MemoryManagementScheme MemoryScheme
		{
			get { return GetEnum("MemoryScheme", MemoryManagementScheme.Automatic); }
			set { SetValue("MemoryScheme", value.ToString()); }
		}

		/// <summary>
		/// The manual memory sizes, in the order of ManualSizeList.
		/// </summary>
		public int[] Sizes
		{
			get { return GetManualSizes(astrManualSizes); }
		}

		public string[] ManualSizeList
		{
			get { return (string[])astrManualSizes.Clone(); }
		}

		/// <summary>
		/// Whether each optional output file is written: HBU, CSV, HBV, COV, LOG, RES.
		/// </summary>
		public bool[] Include
		{
			get { return astrOptionalFiles.Select(strExt => ShouldWriteExt(strExt)).ToArray(); }
		}
		#endregion

		#region Methods
		public int[] GetManualSizes(string[] astrNames)
		{
			return astrNames.Select(strName => int.Parse(GetValue(strName, iDefaultSize.ToString()), CultureInfo.InvariantCulture)).ToArray();
		}

		public void SetManualSizes(string[] astrNames, int[] aiSizes)
		{
			for(int i = 0; i < astrNames.Length; i++)
				SetValue(astrNames[i], aiSizes[i].ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// The value of the setting property named strName.
		/// </summary>
		public object GetSetting(string strName)
		{
			return GetType().GetProperty(strName).GetValue(this, null);
		}

		/// <summary>
		/// strExt names the file type with or without its dot, in any case: "HBU", "hbu", ".hbu".
		/// </summary>
		public bool ShouldWriteExt(string strExt)
		{
			string strName = FileOptionName(strExt);
			return bool.Parse(GetValue(strName, astrDefaultFiles.Contains(strName.Substring(4)).ToString()));
		}

		public void SetFileOption(string strExt, bool bInclude)
		{
			SetValue(FileOptionName(strExt), bInclude.ToString());
		}

		private static string FileOptionName(string strExt)
		{
			return "File" + strExt.TrimStart('.').ToUpperInvariant();
		}

		private T GetEnum<T>(string strName, T enumDefault) where T : struct
		{
			T enumValue;
			return Enum.TryParse(GetValue(strName, string.Empty), out enumValue) ? enumValue : enumDefault;
		}

		private string GetValue(string strName, string strDefault)
		{
			string strValue;
			return values.TryGetValue(strName, out strValue) ? strValue : strDefault;
		}

		/// <summary>
		/// Stores the value and, when it changed, writes the settings file.
		/// </summary>
		private void SetValue(string strName, string strValue)
		{
			if(GetValue(strName, null) == strValue)
				return;
			values[strName] = strValue;
			Directory.CreateDirectory(Path.GetDirectoryName(strFile));
			File.WriteAllLines(strFile, values.Select(pair => pair.Key + "=" + pair.Value));
		}
		#endregion
	}
}
