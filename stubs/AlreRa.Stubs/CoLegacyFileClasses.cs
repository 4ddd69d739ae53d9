// Stand-in for the COM library CoLegacyFileLib: the classes behind the interfaces in CoLegacyFileLib.cs,
// reading and writing the text formats documented at the top of that file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace CoLegacyFileLib
{
	/// <summary>
	/// Reads a legacy file line by line: skips blank and comment lines, splits the tokens, parses
	/// numbers in the invariant culture, and reports a faulty line with the file's name and number.
	/// </summary>
	internal class LegacyLineReader : IDisposable
	{
		private string strFileName;
		private TextReader reader;
		private int iLine;
		private string strLine;

		/// <summary>The current line's tokens; null at the end of the file.</summary>
		public string[] Tokens;

		/// <summary>A missing file throws FileNotFoundException.</summary>
		public LegacyLineReader(string strFileName)
		{
			if (!File.Exists(strFileName))
				throw new FileNotFoundException(string.Format("The file '{0}' does not exist.", strFileName), strFileName);
			this.strFileName = strFileName;
			reader = new StreamReader(strFileName);
		}

		/// <summary>Moves to the next line that holds tokens; false at the end of the file.</summary>
		public bool Next()
		{
			Tokens = null;
			while ((strLine = reader.ReadLine()) != null)
			{
				iLine++;
				strLine = strLine.Trim();
				if (strLine.Length > 0 && strLine[0] != '#')
				{
					Tokens = strLine.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
					return true;
				}
			}
			return false;
		}

		public bool Is(string strKeyword)
		{
			return Tokens != null && Tokens[0] == strKeyword;
		}

		/// <summary>Checks the keyword and the number of tokens, keyword included (0: any number).</summary>
		public void Expect(string strKeyword, int iNumTokens)
		{
			if (!Is(strKeyword))
				throw Error(string.Format("'{0}' is expected here", strKeyword));
			if (iNumTokens > 0 && Tokens.Length != iNumTokens)
				throw Error(string.Format("{0} values are expected after '{1}'", iNumTokens - 1, strKeyword));
		}

		/// <summary>The text after the keyword.</summary>
		public string Label
		{
			get { return strLine.Substring(Tokens[0].Length).Trim(); }
		}

		public int Int(int iToken, int iMin, int iMax)
		{
			int iValue;
			if (!int.TryParse(Token(iToken), NumberStyles.Integer, CultureInfo.InvariantCulture, out iValue))
				throw Error(string.Format("'{0}' is not a whole number", Tokens[iToken]));
			if (iValue < iMin || iValue > iMax)
				throw Error(iMax == int.MaxValue ? string.Format("{0} is less than {1}", iValue, iMin) :
					string.Format("{0} is out of range ({1} to {2})", iValue, iMin, iMax));
			return iValue;
		}

		public int Int(int iToken)
		{
			return Int(iToken, int.MinValue, int.MaxValue);
		}

		public double Double(int iToken, double dMin, double dMax)
		{
			double dValue = Double(iToken);
			if (!(dValue >= dMin && dValue <= dMax))
				throw Error(string.Format("{0} is out of range ({1} to {2})", Tokens[iToken], dMin, dMax));
			return dValue;
		}

		public double Double(int iToken)
		{
			double dValue;
			if (!double.TryParse(Token(iToken), NumberStyles.Float, CultureInfo.InvariantCulture, out dValue))
				throw Error(string.Format("'{0}' is not a number", Tokens[iToken]));
			return dValue;
		}

		/// <summary>iCount numbers from token iFirst on.</summary>
		public double[] Doubles(int iFirst, int iCount)
		{
			double[] adValues = new double[iCount];
			for (int i = 0; i < iCount; i++)
				adValues[i] = Double(iFirst + i);
			return adValues;
		}

		public Exception Unexpected()
		{
			return Error(string.Format("'{0}' is not allowed here", Tokens[0]));
		}

		public Exception Error(string strProblem)
		{
			if (Tokens == null)
				return new Exception(string.Format("The file '{0}' ends too early, after line {1}: {2}.", strFileName, iLine, strProblem));
			return new Exception(string.Format("The file '{0}' has an error on line {1}: {2}.", strFileName, iLine, strProblem));
		}

		private string Token(int iToken)
		{
			if (iToken >= Tokens.Length)
				throw Error("the line is too short");
			return Tokens[iToken];
		}

		public void Dispose()
		{
			reader.Dispose();
		}
	}

	public class CoAcaFileClass : IAcaFile
	{
		private List<string> listNames = new List<string>();
		private List<List<string>> listLevels = new List<List<string>>();

		public void OpenRead(string strFileName)
		{
			listNames.Clear();
			listLevels.Clear();
			using (LegacyLineReader reader = new LegacyLineReader(strFileName))
				while (reader.Next())
				{
					if (reader.Is("attribute"))
					{
						listNames.Add(reader.Label);
						listLevels.Add(new List<string>());
					}
					else if (reader.Is("level") && listLevels.Count > 0)
						listLevels[listLevels.Count - 1].Add(reader.Label);
					else
						throw reader.Unexpected();
				}
		}

		public int GetNumAttributes()
		{
			return listNames.Count;
		}

		public void GetAttribute(int iAtt, ref string strName, ref string[] astrLevels)
		{
			strName = listNames[iAtt];
			astrLevels = listLevels[iAtt].ToArray();
		}

		public void Close()
		{
		}
	}

	public class CoOrdFileClass : IOrdFile
	{
		private List<int> listAttributes = new List<int>();

		public void OpenRead(string strFileName)
		{
			listAttributes.Clear();
			using (LegacyLineReader reader = new LegacyLineReader(strFileName))
				while (reader.Next())
				{
					reader.Expect("constrain", 0);
					for (int i = 1; i < reader.Tokens.Length; i++)
						listAttributes.Add(reader.Int(i, 1, int.MaxValue) - 1);
				}
		}

		public void GetAttributes(ref int[] aiAttributes)
		{
			aiAttributes = listAttributes.ToArray();
		}

		public void Close()
		{
		}
	}

	public class CoQalFileClass : IQalFile
	{
		private static readonly string[] astrOperators = { "=", ">", "<" };
		private List<(int iVariable, ENUM_LEGACY_FILE_FILTER_OP enumOp, double dValue)> listFilters =
			new List<(int, ENUM_LEGACY_FILE_FILTER_OP, double)>();

		public void OpenRead(string strFileName)
		{
			listFilters.Clear();
			using (LegacyLineReader reader = new LegacyLineReader(strFileName))
				while (reader.Next())
				{
					reader.Expect("filter", 4);
					int iOp = Array.IndexOf(astrOperators, reader.Tokens[2]);
					if (iOp < 0)
						throw reader.Error(string.Format("'{0}' is not an operator (= > <)", reader.Tokens[2]));
					listFilters.Add((reader.Int(1, 1, int.MaxValue), (ENUM_LEGACY_FILE_FILTER_OP)iOp, reader.Double(3)));
				}
		}

		public int GetNumFilters()
		{
			return listFilters.Count;
		}

		public void GetFilter(int iFilter, ref int iVariable, ref ENUM_LEGACY_FILE_FILTER_OP enumOp, ref double dValue)
		{
			iVariable = listFilters[iFilter].iVariable;
			enumOp = listFilters[iFilter].enumOp;
			dValue = listFilters[iFilter].dValue;
		}

		public void Close()
		{
		}
	}

	/// <summary>
	/// Reads the header at OpenRead, then one respondent at each ReadNextRespondent.
	/// </summary>
	public class CoAcdFileClass : IAcdFile
	{
		private LegacyLineReader reader;
		private List<double[]> listLevelValues = new List<double[]>();
		private int iNumLevels;

		// The current respondent; null priors: no such line.
		private List<int[]> listCalibAttLevels = new List<int[]>();
		private List<double[]> listCalibValues = new List<double[]>();
		private List<int[]> listLeftAttLevels = new List<int[]>();
		private List<int[]> listRightAttLevels = new List<int[]>();
		private List<double> listResponses = new List<double>();
		private double[] adRatings, adImportances;
		private int[] aiUnacceptable;

		public void OpenRead(string strFileName)
		{
			Close();
			listLevelValues.Clear();
			iNumLevels = 0;
			reader = new LegacyLineReader(strFileName);
			try
			{
				reader.Next();
				reader.Expect("attributes", 2);
				int iNumAttributes = reader.Int(1, 1, int.MaxValue);
				for (int i = 0; i < iNumAttributes; i++)
				{
					reader.Next();
					reader.Expect("attribute", 0);
					int iLevels = reader.Int(1, 1, reader.Tokens.Length - 2);
					reader.Expect("attribute", iLevels + 2);
					listLevelValues.Add(reader.Doubles(2, iLevels));
					iNumLevels += iLevels;
				}
				reader.Next();
			}
			catch
			{
				Close();
				throw;
			}
		}

		public int GetNumAttributes()
		{
			return listLevelValues.Count;
		}

		public void GetAttribute(int iAtt, ref double[] adLevelValues)
		{
			adLevelValues = (double[])listLevelValues[iAtt].Clone();
		}

		public bool ReadNextRespondent(ref int iRespNum, ref int iNumAutoHolds, ref int iNumAutoHoldsAtts, ref int iNumCalibs, ref double dAllocatedPoints, ref double dUnallocatedPoints, ref double dAdjRSq, ref double dAttDav7)
		{
			if (reader.Tokens == null)
				return false;
			reader.Expect("respondent", 8);
			iRespNum = reader.Int(1);
			iNumAutoHolds = reader.Int(2);
			iNumAutoHoldsAtts = reader.Int(3);
			dAllocatedPoints = reader.Double(4);
			dUnallocatedPoints = reader.Double(5);
			dAdjRSq = reader.Double(6);
			dAttDav7 = reader.Double(7);

			listCalibAttLevels.Clear();
			listCalibValues.Clear();
			listLeftAttLevels.Clear();
			listRightAttLevels.Clear();
			listResponses.Clear();
			adRatings = adImportances = null;
			aiUnacceptable = null;
			while (reader.Next() && !reader.Is("respondent"))
			{
				int iToken;
				switch (reader.Tokens[0])
				{
					case "ratings":
						if (adRatings != null)
							throw reader.Unexpected();
						reader.Expect("ratings", iNumLevels + 1);
						adRatings = reader.Doubles(1, iNumLevels);
						break;
					case "importances":
						if (adImportances != null)
							throw reader.Unexpected();
						reader.Expect("importances", listLevelValues.Count + 1);
						adImportances = reader.Doubles(1, listLevelValues.Count);
						break;
					case "unacceptable":
						if (aiUnacceptable != null)
							throw reader.Unexpected();
						if (reader.Tokens.Length % 2 == 0)
							throw reader.Error("attribute/level pairs are expected after 'unacceptable'");
						iToken = 1;
						aiUnacceptable = ReadAttLevels(ref iToken, reader.Tokens.Length / 2);
						break;
					case "pair":
						listResponses.Add(reader.Double(1, 1, 9));
						iToken = 2;
						listLeftAttLevels.Add(ReadAttLevels(ref iToken));
						listRightAttLevels.Add(ReadAttLevels(ref iToken));
						reader.Expect("pair", iToken);
						break;
					case "calibration":
						listCalibValues.Add(new double[] { reader.Double(1), reader.Double(2), reader.Double(3, 0, 100) });
						iToken = 4;
						listCalibAttLevels.Add(ReadAttLevels(ref iToken));
						reader.Expect("calibration", iToken);
						break;
					default:
						throw reader.Unexpected();
				}
			}
			iNumCalibs = listCalibValues.Count;
			return true;
		}

		/// <summary>A count (1 or more) at iToken, then that many attribute/level pairs.</summary>
		private int[] ReadAttLevels(ref int iToken)
		{
			int iCount = reader.Int(iToken, 1, (reader.Tokens.Length - iToken - 1) / 2);
			iToken++;
			return ReadAttLevels(ref iToken, iCount);
		}

		/// <summary>iCount attribute/level pairs from iToken on, numbered from 0.</summary>
		private int[] ReadAttLevels(ref int iToken, int iCount)
		{
			int[] aiAttLevels = new int[2 * iCount];
			for (int i = 0; i < aiAttLevels.Length; i += 2)
			{
				aiAttLevels[i] = reader.Int(iToken++, 1, listLevelValues.Count) - 1;
				aiAttLevels[i + 1] = reader.Int(iToken++, 1, listLevelValues[aiAttLevels[i]].Length) - 1;
			}
			return aiAttLevels;
		}

		public void GetCalibration(int iCalib, ref int[] aiAttLevels, ref double dLevelScore, ref double dUtility, ref double dHolisticRank)
		{
			aiAttLevels = (int[])listCalibAttLevels[iCalib].Clone();
			dLevelScore = listCalibValues[iCalib][0];
			dUtility = listCalibValues[iCalib][1];
			dHolisticRank = listCalibValues[iCalib][2];
		}

		public int GetNumPairs()
		{
			return listResponses.Count;
		}

		public void GetPair(int iPair, ref int[] aiLeftAttLevels, ref int[] aiRightAttLevels, ref double dResponse)
		{
			aiLeftAttLevels = (int[])listLeftAttLevels[iPair].Clone();
			aiRightAttLevels = (int[])listRightAttLevels[iPair].Clone();
			dResponse = listResponses[iPair];
		}

		public void GetPriors(ref double[] adLevelRatings, ref double[] adImportances, ref int[] aiUnacceptableAttLevels)
		{
			adLevelRatings = adRatings == null ? new double[0] : (double[])adRatings.Clone();
			adImportances = this.adImportances == null ? new double[0] : (double[])this.adImportances.Clone();
			aiUnacceptableAttLevels = aiUnacceptable == null ? new int[0] : (int[])aiUnacceptable.Clone();
		}

		public void Close()
		{
			if (reader != null)
				reader.Dispose();
			reader = null;
		}
	}

	/// <summary>
	/// Writes a utility file (CreateNew, WriteHeader, AddRespondent) or reads one (OpenRead,
	/// ReadHeader, ReadNextRespondent).
	/// </summary>
	public class CoUtilityFileClass : IUtilityFile
	{
		private static readonly string[] astrCodings = { "partworth", "linear", "userspecified", "excluded" };
		private StreamWriter writer;
		private LegacyLineReader reader;

		public void CreateNew(string strFileName, ENUM_LEGACY_FILE_ENCODING enumEncoding, ENUM_LEGACY_FILE_LINEFEED enumLinefeed)
		{
			Close();
			writer = new StreamWriter(strFileName, false, Encoding.ASCII);
		}

		public void WriteHeader(int iNumAttributes, ref int[] aiNumLevels, ref ENUM_LEGACY_FILE_ATT_CODING[] aenumCodings, ref int[] aiInteractions, ref string[] astrLabels, bool bNoneOption, int iMinGroups, int iMaxGroups)
		{
			writer.WriteLine("attributes " + Text(iNumAttributes) + (bNoneOption ? " 1 " : " 0 ") + Text(iMinGroups) + " " + Text(iMaxGroups));
			for (int i = 0; i < iNumAttributes; i++)
				writer.WriteLine("attribute " + Text(aiNumLevels[i]) + " " + astrCodings[(int)aenumCodings[i]]);
			int[] aiValues = aiInteractions ?? new int[0];
			List<string> listTokens = new List<string> { "interactions", Text(aiValues.Length) };
			listTokens.AddRange(Array.ConvertAll(aiValues, Text));
			writer.WriteLine(string.Join(" ", listTokens));
			foreach (string strLabel in astrLabels ?? new string[0])
				writer.WriteLine("label " + strLabel);
		}

		public void AddRespondent(int iRespNum, bool bFlag, double dFit, int iDuration, ref double[] adMergedVariables, ref double[] adUtilities)
		{
			double[] adMerged = adMergedVariables ?? new double[0];
			List<string> listTokens = new List<string> { "respondent", Text(iRespNum), bFlag ? "1" : "0", Text(dFit), Text(iDuration), Text(adMerged.Length) };
			listTokens.AddRange(Array.ConvertAll(adMerged, Text));
			listTokens.AddRange(Array.ConvertAll(adUtilities, Text));
			writer.WriteLine(string.Join(" ", listTokens));
		}

		public void OpenRead(string strFileName)
		{
			Close();
			reader = new LegacyLineReader(strFileName);
		}

		public void ReadHeader(ref int iNumAttributes, ref int[] aiNumLevels, ref ENUM_LEGACY_FILE_ATT_CODING[] aenumCodings, ref int[] aiInteractions, ref string[] astrLabels, ref bool bNoneOption, ref int iMinGroups, ref int iMaxGroups)
		{
			reader.Next();
			reader.Expect("attributes", 5);
			int iCount = reader.Int(1, 1, int.MaxValue);
			bNoneOption = reader.Int(2, 0, 1) == 1;
			iMinGroups = reader.Int(3);
			iMaxGroups = reader.Int(4);
			List<int> listLevels = new List<int>();
			List<ENUM_LEGACY_FILE_ATT_CODING> listCodings = new List<ENUM_LEGACY_FILE_ATT_CODING>();
			for (int i = 0; i < iCount; i++)
			{
				reader.Next();
				reader.Expect("attribute", 3);
				listLevels.Add(reader.Int(1, 1, int.MaxValue));
				int iCoding = Array.IndexOf(astrCodings, reader.Tokens[2]);
				if (iCoding < 0)
					throw reader.Error(string.Format("'{0}' is not a coding ({1})", reader.Tokens[2], string.Join(", ", astrCodings)));
				listCodings.Add((ENUM_LEGACY_FILE_ATT_CODING)iCoding);
			}
			reader.Next();
			reader.Expect("interactions", 0);
			int[] aiValues = new int[reader.Int(1, 0, reader.Tokens.Length - 2)];
			reader.Expect("interactions", aiValues.Length + 2);
			for (int i = 0; i < aiValues.Length; i++)
				aiValues[i] = reader.Int(i + 2);
			List<string> listLabels = new List<string>();
			while (reader.Next() && reader.Is("label"))
				listLabels.Add(reader.Label);

			iNumAttributes = iCount;
			aiNumLevels = listLevels.ToArray();
			aenumCodings = listCodings.ToArray();
			aiInteractions = aiValues;
			astrLabels = listLabels.ToArray();
		}

		public bool ReadNextRespondent(ref int iRespNum, ref bool bFlag, ref double dFit, ref int iDuration, ref double[] adMergedVariables, ref double[] adUtilities)
		{
			if (reader.Tokens == null)
				return false;
			reader.Expect("respondent", 0);
			iRespNum = reader.Int(1);
			bFlag = reader.Int(2, 0, 1) == 1;
			dFit = reader.Double(3);
			iDuration = reader.Int(4);
			int iMerged = reader.Int(5, 0, reader.Tokens.Length - 6);
			adMergedVariables = reader.Doubles(6, iMerged);
			adUtilities = reader.Doubles(6 + iMerged, reader.Tokens.Length - 6 - iMerged);
			reader.Next();
			return true;
		}

		private static string Text(int iValue)
		{
			return iValue.ToString(CultureInfo.InvariantCulture);
		}

		private static string Text(double dValue)
		{
			return dValue.ToString("R", CultureInfo.InvariantCulture);
		}

		public void Close()
		{
			if (writer != null)
				writer.Dispose();
			if (reader != null)
				reader.Dispose();
			writer = null;
			reader = null;
		}
	}
}
