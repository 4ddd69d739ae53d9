// Stand-in for the COM library CoLegacyFileLib, which can't be had: readers and writers of the
// legacy study files in a plain text format of our own. The README documents the formats too.
//
// Every format is line based. A line starts with its lower-case keyword; tokens are separated by
// blanks (spaces or tabs); numbers use the invariant culture ('.' for decimals); blank lines and
// lines whose first non-blank character is '#' are skipped. A label is the rest of its line after
// the keyword, without surrounding blanks. In the files, attributes and levels are numbered from 1;
// the readers hand them on numbered from 0. A line that breaks its format (an unknown or misplaced
// keyword, too few or too many values, a value that is no number or out of range) throws an
// Exception naming the file and the line; a missing file throws FileNotFoundException.
//
// .aca  attributes and their level labels
//   attribute <label>
//   level <label>                 (levels belong to the attribute above them)
//
// .acd  respondent data: the header, then the respondents
//   attributes <count>            the first line; count 1 or more
//   attribute <levels> <value 1> ... <value n>   (one line per attribute, right after: its number of
//                                                 levels, 1 or more, then each level's value as coded
//                                                 in the data)
//   respondent <number> <auto holds> <auto hold atts> <allocated points> <unallocated points>
//              <adjusted r-squared> <dav7>        (starts a respondent; the lines below it, up to the
//                                                 next respondent line, belong to it; the first three
//                                                 are whole numbers)
//   ratings <rating> ...          one rating for each level of every attribute, in order; 0: not rated
//   importances <importance> ...  one for each attribute; 0: not asked
//   unacceptable <att> <level> ...               levels the respondent called unacceptable
//                                 (ratings, importances and unacceptable: at most once per respondent)
//   pair <response> <n> <att> <level> ... <m> <att> <level> ...
//                                 a graded pair: the left concept's n attribute/level items, the
//                                 right concept's m items (n, m 1 or more); response 1 (strongly
//                                 prefers the left) to 9 (strongly prefers the right), 5 indifferent
//   calibration <level score> <utility> <holistic rank> <n> <att> <level> ...
//                                 a calibration concept of n items (1 or more); the holistic rank is a
//                                 likelihood 0 to 100
//
// .ord  attributes whose part-worths are constrained
//   constrain <att> ...           any number of lines; their attributes in order
//
// .qal  respondent filters
//   filter <variable> <operator> <value>    operator: = > <; the variable (1 or more) numbers the
//                                           values of a demographics line from 1; passed on as is
//
// .hbu  part-worth utilities, lines in this order; written in ASCII, doubles in the round-trip ("R")
//       format
//   attributes <count> <none option 0|1> <min groups> <max groups>   the first line; count 1 or more
//   attribute <levels> <coding>             one per attribute; coding: partworth, linear,
//                                           userspecified or excluded
//   interactions <count> <value> ...        whole numbers
//   label <label>                           one per utility column (any number)
//   respondent <number> <flag 0|1> <fit> <duration> <merged count> <merged> ... <utility> ...
//                                           one line per respondent: the utilities are the values
//                                           after the merged variables
using System;

namespace CoLegacyFileLib
{
	public enum ENUM_LEGACY_FILE_FILTER_OP
	{
		LE_FILTER_OP_EQUAL,
		LE_FILTER_OP_GREATER,
		LE_FILTER_OP_LESS
	}

	public enum ENUM_LEGACY_FILE_ATT_CODING
	{
		LE_ATT_CODING_PART_WORTH,
		LE_ATT_CODING_LINEAR,
		LE_ATT_CODING_USER_SPECIFIED,
		LE_ATT_CODING_EXCLUDED
	}

	public enum ENUM_LEGACY_FILE_ENCODING
	{
		LE_UTILITY_FILE_ENCODING_ASCII
	}

	public enum ENUM_LEGACY_FILE_LINEFEED
	{
		LE_LINEFEEDS_DEFAULT
	}

	public interface IAcaFile
	{
		void OpenRead(string strFileName);
		int GetNumAttributes();
		void GetAttribute(int iAtt, ref string strName, ref string[] astrLevels);
		void Close();
	}

	public interface IOrdFile
	{
		void OpenRead(string strFileName);
		/// <summary>The constrained attributes, numbered from 0.</summary>
		void GetAttributes(ref int[] aiAttributes);
		void Close();
	}

	public interface IQalFile
	{
		void OpenRead(string strFileName);
		int GetNumFilters();
		void GetFilter(int iFilter, ref int iVariable, ref ENUM_LEGACY_FILE_FILTER_OP enumOp, ref double dValue);
		void Close();
	}

	public interface IAcdFile
	{
		void OpenRead(string strFileName);
		int GetNumAttributes();
		/// <summary>The values coded in the data file for each level of the attribute.</summary>
		void GetAttribute(int iAtt, ref double[] adLevelValues);
		/// <summary>Moves to the next respondent; false at the end of the file.</summary>
		bool ReadNextRespondent(ref int iRespNum, ref int iNumAutoHolds, ref int iNumAutoHoldsAtts,
			ref int iNumCalibs, ref double dAllocatedPoints, ref double dUnallocatedPoints,
			ref double dAdjRSq, ref double dAttDav7);
		/// <summary>The current respondent's calibration concept: attribute/level pairs from 0.</summary>
		void GetCalibration(int iCalib, ref int[] aiAttLevels, ref double dLevelScore, ref double dUtility,
			ref double dHolisticRank);
		int GetNumPairs();
		/// <summary>The current respondent's pair: attribute/level pairs from 0, response 1 to 9.</summary>
		void GetPair(int iPair, ref int[] aiLeftAttLevels, ref int[] aiRightAttLevels, ref double dResponse);
		/// <summary>
		/// The current respondent's priors: a rating for each level of every attribute (0: not
		/// rated), an importance for each attribute (0: not asked), and the unacceptable levels as
		/// attribute/level pairs from 0. Arrays are empty where the file has no such line.
		/// </summary>
		void GetPriors(ref double[] adLevelRatings, ref double[] adImportances, ref int[] aiUnacceptableAttLevels);
		void Close();
	}

	public interface IUtilityFile
	{
		void CreateNew(string strFileName, ENUM_LEGACY_FILE_ENCODING enumEncoding, ENUM_LEGACY_FILE_LINEFEED enumLinefeed);
		void WriteHeader(int iNumAttributes, ref int[] aiNumLevels, ref ENUM_LEGACY_FILE_ATT_CODING[] aenumCodings,
			ref int[] aiInteractions, ref string[] astrLabels, bool bNoneOption, int iMinGroups, int iMaxGroups);
		/// <summary>adMergedVariables may be null.</summary>
		void AddRespondent(int iRespNum, bool bFlag, double dFit, int iDuration, ref double[] adMergedVariables,
			ref double[] adUtilities);
		void OpenRead(string strFileName);
		void ReadHeader(ref int iNumAttributes, ref int[] aiNumLevels, ref ENUM_LEGACY_FILE_ATT_CODING[] aenumCodings,
			ref int[] aiInteractions, ref string[] astrLabels, ref bool bNoneOption, ref int iMinGroups, ref int iMaxGroups);
		/// <summary>False at the end of the file.</summary>
		bool ReadNextRespondent(ref int iRespNum, ref bool bFlag, ref double dFit, ref int iDuration,
			ref double[] adMergedVariables, ref double[] adUtilities);
		void Close();
	}
}
