// Stand-in for the framework's SSI.Data.IO, which can't be had.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace SSI.Data.IO
{
	/// <summary>
	/// Reads "key = value" lines (the .set files); '#' starts a comment line. Keys are compared
	/// ignoring case and surrounding blanks; a key given twice keeps its last value.
	/// </summary>
	public class TokenFileReader : IDisposable
	{
		private string strFileName;
		private Dictionary<string, string> dictValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		/// <summary>A missing file throws FileNotFoundException.</summary>
		public static TokenFileReader Open(string strFileName)
		{
			if (!File.Exists(strFileName))
				throw new FileNotFoundException(string.Format("The file '{0}' does not exist.", strFileName), strFileName);
			TokenFileReader reader = new TokenFileReader();
			reader.strFileName = strFileName;
			string[] astrLines = File.ReadAllLines(strFileName);
			for (int i = 0; i < astrLines.Length; i++)
			{
				string strLine = astrLines[i].Trim();
				if (strLine.Length == 0 || strLine[0] == '#')
					continue;
				int iEquals = strLine.IndexOf('=');
				if (iEquals < 0)
					throw new Exception(string.Format("The file '{0}' has an error on line {1}: 'key = value' is expected.", strFileName, i + 1));
				reader.dictValues[strLine.Substring(0, iEquals).Trim()] = strLine.Substring(iEquals + 1).Trim();
			}
			return reader;
		}

		/// <summary>The key's whole number, 0 or more; a missing key or another value throws.</summary>
		public int GetPositiveInteger(string strKey)
		{
			string strValue;
			int iValue;
			if (!dictValues.TryGetValue(strKey.Trim(), out strValue))
				throw new Exception(string.Format("The file '{0}' has no '{1}'.", strFileName, strKey));
			if (!int.TryParse(strValue, NumberStyles.None, CultureInfo.InvariantCulture, out iValue))
				throw new Exception(string.Format("The file '{0}' has '{1}' for '{2}', which is not a whole number of 0 or more.", strFileName, strValue, strKey));
			return iValue;
		}

		public void Dispose()
		{
		}
	}
}
