using System.Globalization;
using System.IO;
using System.Linq;

namespace AlreRa.Tests
{
	/// <summary>
	/// Writes study files in the text formats documented at the top of stubs/AlreRa.Stubs/CoLegacyFileLib.cs.
	/// </summary>
	static class StudyFiles
	{
		/// <summary>Writes the lines as the file strName in strDir; returns its path.</summary>
		public static string Write(string strDir,string strName,params string[] astrLines)
		{
			string strFile=Path.Combine(strDir,strName);
			File.WriteAllLines(strFile,astrLines);
			return strFile;
		}

		/// <summary>An .acd file's lines: the header with each attribute's level values, then the respondents' lines.</summary>
		public static string[] Acd(double[][] aadLevelValues,params string[] astrRespondentLines)
		{
			return new[] { "attributes "+aadLevelValues.Length }
				.Concat(aadLevelValues.Select(adValues => "attribute "+adValues.Length+" "+Join(adValues)))
				.Concat(astrRespondentLines).ToArray();
		}

		/// <summary>An .hbu file's lines: part-worth coded attributes of the level counts, then each respondent's utilities, numbered from 1.</summary>
		public static string[] Hbu(int[] aiLevels,params double[][] aadUtilities)
		{
			return new[] { "attributes "+aiLevels.Length+" 0 0 0" }
				.Concat(aiLevels.Select(iLevels => "attribute "+iLevels+" partworth"))
				.Concat(new[] { "interactions 0" })
				.Concat(aadUtilities.Select((adUtils,i) => "respondent "+(i+1)+" 0 0 0 0 "+Join(adUtils))).ToArray();
		}

		static string Join(double[] adValues)
		{
			return string.Join(" ",adValues.Select(d => d.ToString("R",CultureInfo.InvariantCulture)));
		}
	}
}
