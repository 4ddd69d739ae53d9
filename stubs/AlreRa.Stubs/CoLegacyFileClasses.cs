// Stand-in for the COM library CoLegacyFileLib: the classes behind the interfaces in CoLegacyFileLib.cs.
using System;

namespace CoLegacyFileLib
{
	public class CoAcaFileClass : IAcaFile
	{
		public void OpenRead(string strFileName)
		{
			throw new NotImplementedException();
		}

		public int GetNumAttributes()
		{
			throw new NotImplementedException();
		}

		public void GetAttribute(int iAtt, ref string strName, ref string[] astrLevels)
		{
			throw new NotImplementedException();
		}

		public void Close()
		{
			throw new NotImplementedException();
		}

	}

	public class CoOrdFileClass : IOrdFile
	{
		public void OpenRead(string strFileName)
		{
			throw new NotImplementedException();
		}

		public void GetAttributes(ref int[] aiAttributes)
		{
			throw new NotImplementedException();
		}

		public void Close()
		{
			throw new NotImplementedException();
		}

	}

	public class CoQalFileClass : IQalFile
	{
		public void OpenRead(string strFileName)
		{
			throw new NotImplementedException();
		}

		public int GetNumFilters()
		{
			throw new NotImplementedException();
		}

		public void GetFilter(int iFilter, ref int iVariable, ref ENUM_LEGACY_FILE_FILTER_OP enumOp, ref double dValue)
		{
			throw new NotImplementedException();
		}

		public void Close()
		{
			throw new NotImplementedException();
		}

	}

	public class CoAcdFileClass : IAcdFile
	{
		public void OpenRead(string strFileName)
		{
			throw new NotImplementedException();
		}

		public int GetNumAttributes()
		{
			throw new NotImplementedException();
		}

		public void GetAttribute(int iAtt, ref double[] adLevelValues)
		{
			throw new NotImplementedException();
		}

		public bool ReadNextRespondent(ref int iRespNum, ref int iNumAutoHolds, ref int iNumAutoHoldsAtts, ref int iNumCalibs, ref double dAllocatedPoints, ref double dUnallocatedPoints, ref double dAdjRSq, ref double dAttDav7)
		{
			throw new NotImplementedException();
		}

		public void GetCalibration(int iCalib, ref int[] aiAttLevels, ref double dLevelScore, ref double dUtility, ref double dHolisticRank)
		{
			throw new NotImplementedException();
		}

		public int GetNumPairs()
		{
			throw new NotImplementedException();
		}

		public void GetPair(int iPair, ref int[] aiLeftAttLevels, ref int[] aiRightAttLevels, ref double dResponse)
		{
			throw new NotImplementedException();
		}

		public void GetPriors(ref double[] adLevelRatings, ref double[] adImportances, ref int[] aiUnacceptableAttLevels)
		{
			throw new NotImplementedException();
		}

		public void Close()
		{
			throw new NotImplementedException();
		}

	}

	public class CoUtilityFileClass : IUtilityFile
	{
		public void CreateNew(string strFileName, ENUM_LEGACY_FILE_ENCODING enumEncoding, ENUM_LEGACY_FILE_LINEFEED enumLinefeed)
		{
			throw new NotImplementedException();
		}

		public void WriteHeader(int iNumAttributes, ref int[] aiNumLevels, ref ENUM_LEGACY_FILE_ATT_CODING[] aenumCodings, ref int[] aiInteractions, ref string[] astrLabels, bool bNoneOption, int iMinGroups, int iMaxGroups)
		{
			throw new NotImplementedException();
		}

		public void AddRespondent(int iRespNum, bool bFlag, double dFit, int iDuration, ref double[] adMergedVariables, ref double[] adUtilities)
		{
			throw new NotImplementedException();
		}

		public void OpenRead(string strFileName)
		{
			throw new NotImplementedException();
		}

		public void ReadHeader(ref int iNumAttributes, ref int[] aiNumLevels, ref ENUM_LEGACY_FILE_ATT_CODING[] aenumCodings, ref int[] aiInteractions, ref string[] astrLabels, ref bool bNoneOption, ref int iMinGroups, ref int iMaxGroups)
		{
			throw new NotImplementedException();
		}

		public bool ReadNextRespondent(ref int iRespNum, ref bool bFlag, ref double dFit, ref int iDuration, ref double[] adMergedVariables, ref double[] adUtilities)
		{
			throw new NotImplementedException();
		}

		public void Close()
		{
			throw new NotImplementedException();
		}

	}

}
