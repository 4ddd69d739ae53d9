using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CoLegacyFileLib;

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

		/// <summary>One respondent of an .hbu file as the reader gives it back.</summary>
		public class HbuRespondent
		{
			public bool Flag;
			public double Fit;
			public double[] Utilities;
		}

		/// <summary>Reads an .hbu file through the utility file reader: its levels, codings and respondents.</summary>
		public static List<HbuRespondent> ReadHbu(string strFile,out int[] aiLevels,out ENUM_LEGACY_FILE_ATT_CODING[] aenumCodings)
		{
			IUtilityFile file=new CoUtilityFileClass();
			file.OpenRead(strFile);
			int iAtts=0,iMinGroups=0,iMaxGroups=0,iResp=0,iDuration=0;
			int[] aiInteractions=null;
			string[] astrLabels=null;
			bool bNone=false,bFlag=false;
			double dFit=0;
			double[] adMerged=null,adUtils=null;
			aiLevels=null;
			aenumCodings=null;
			file.ReadHeader(ref iAtts,ref aiLevels,ref aenumCodings,ref aiInteractions,ref astrLabels,ref bNone,ref iMinGroups,ref iMaxGroups);
			var listResp=new List<HbuRespondent>();
			while(file.ReadNextRespondent(ref iResp,ref bFlag,ref dFit,ref iDuration,ref adMerged,ref adUtils))
				listResp.Add(new HbuRespondent { Flag=bFlag,Fit=dFit,Utilities=adUtils });
			file.Close();
			return listResp;
		}

		static string Join(double[] adValues)
		{
			return string.Join(" ",adValues.Select(d => d.ToString("R",CultureInfo.InvariantCulture)));
		}
	}
}
