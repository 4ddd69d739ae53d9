using System;
using AlreRa.ZallaDex;
using SSI.Data.Conjoint;

namespace AlreRa.SOLLAZAProject
{
	/// <summary>
	/// The project: SKELETON, to be written.
	/// </summary>
	public partial class SOLLAZAProject : IACAHBProject, IAdvEstimationSettings, ICalibrateUtilities
	{
		public static string FileExtension { get { return "sollaza"; } }
		public static string FileFilter { get { throw new NotImplementedException(); } }
		public static string DataFileFilter { get { throw new NotImplementedException(); } }
		public static string DemographicsFileFilter { get { throw new NotImplementedException(); } }

		public static string CreateProjectFileName(string strDataFile)
		{
			throw new NotImplementedException();
		}

		public static IACAHBProject Create(string[] astrFiles, bool bAddBakExtensions, IProgressMeter IProgress)
		{
			throw new NotImplementedException();
		}

		public static IACAHBProject Open(string strProjectFile)
		{
			throw new NotImplementedException();
		}

		#region IACAHBProject

		public bool Save()
		{
			throw new NotImplementedException();
		}

		public bool SaveAs(string strProjectFile)
		{
			throw new NotImplementedException();
		}

		public bool GetDirtyStatus()
		{
			throw new NotImplementedException();
		}

		public string GetProjectFileName()
		{
			throw new NotImplementedException();
		}

		public string GetProjectPath()
		{
			throw new NotImplementedException();
		}

		public string GetNotes()
		{
			throw new NotImplementedException();
		}

		public bool SetNotes(string strNotes)
		{
			throw new NotImplementedException();
		}

		public string GetDataFile()
		{
			throw new NotImplementedException();
		}

		public bool SetDataFile(string strDataFile)
		{
			throw new NotImplementedException();
		}

		public string GetDemographicsFile()
		{
			throw new NotImplementedException();
		}

		public bool SetDemographicsFile(string strDemographicsFile)
		{
			throw new NotImplementedException();
		}

		public string GetDataFileSummary(IStatus status)
		{
			throw new NotImplementedException();
		}

		public QueryErrorInfo[] QueryErrors(IStatus status)
		{
			throw new NotImplementedException();
		}

		public int GetAttributeCount()
		{
			throw new NotImplementedException();
		}

		public string GetAttributeLabel(int iAtt)
		{
			throw new NotImplementedException();
		}

		public bool SetAttributeLabel(int iAtt, string strLabel)
		{
			throw new NotImplementedException();
		}

		public AttributeCodingMethod GetAttributeCodingMethod(int iAtt)
		{
			throw new NotImplementedException();
		}

		public bool SetAttributeCodingMethod(int iAtt, AttributeCodingMethod enumCoding)
		{
			throw new NotImplementedException();
		}

		public string GetAttributeCodingMethodString(int iAtt)
		{
			throw new NotImplementedException();
		}

		public string GetAttributeCodingMethodString(AttributeCodingMethod enumCoding)
		{
			throw new NotImplementedException();
		}

		public AttributeRankOrder GetAttributeRankOrder(int iAtt)
		{
			throw new NotImplementedException();
		}

		public bool AddAttribute(string strLabel, AttributeCodingMethod enumCoding, AttributeRankOrder enumRankOrder)
		{
			throw new NotImplementedException();
		}

		public bool RemoveAttribute(int iAtt)
		{
			throw new NotImplementedException();
		}

		public int GetAttributeLevelCount(int iAtt)
		{
			throw new NotImplementedException();
		}

		public string GetAttributeLevelLabel(int iAtt, int iLevel)
		{
			throw new NotImplementedException();
		}

		public bool SetAttributeLevelLabel(int iAtt, int iLevel, string strLabel)
		{
			throw new NotImplementedException();
		}

		public double GetAttributeLevelValue(int iAtt, int iLevel)
		{
			throw new NotImplementedException();
		}

		public bool AddAttributeLevel(int iAtt, string strLabel, double dValue)
		{
			throw new NotImplementedException();
		}

		public bool RemoveAttributeLevel(int iAtt, int iLevel)
		{
			throw new NotImplementedException();
		}

		public bool BuildAttributeTableFromDataFile()
		{
			throw new NotImplementedException();
		}

		public void GetBurnInIterations(ref int iCurrent, ref int iDefault, ref int iMin, ref int iMax)
		{
			throw new NotImplementedException();
		}

		public bool SetBurnInIterations(int iValue)
		{
			throw new NotImplementedException();
		}

		public void GetSavedDraws(ref int iCurrent, ref int iDefault, ref int iMin, ref int iMax)
		{
			throw new NotImplementedException();
		}

		public bool SetSavedDraws(int iValue)
		{
			throw new NotImplementedException();
		}

		public void GetSkipDraws(ref int iCurrent, ref int iDefault, ref int iMin, ref int iMax)
		{
			throw new NotImplementedException();
		}

		public bool SetSkipDraws(int iValue)
		{
			throw new NotImplementedException();
		}

		public void GetSkipLog(ref int iCurrent, ref int iDefault, ref int iMin, ref int iMax)
		{
			throw new NotImplementedException();
		}

		public bool SetSkipLog(int iValue)
		{
			throw new NotImplementedException();
		}

		public void GetSaveRandomDraws(ref bool bValue, ref bool bDefault)
		{
			throw new NotImplementedException();
		}

		public bool SetSaveRandomDraws(bool bValue)
		{
			throw new NotImplementedException();
		}

		public void GetUseConstraints(ref bool bValue, ref bool bDefault)
		{
			throw new NotImplementedException();
		}

		public bool SetUseConstraints(bool bValue)
		{
			throw new NotImplementedException();
		}

		public void GetUseRespondentFilter(ref bool bValue, ref bool bDefault)
		{
			throw new NotImplementedException();
		}

		public bool SetUseRespondentFilter(bool bValue)
		{
			throw new NotImplementedException();
		}

		public bool GetAttributeConstrained(int iAtt)
		{
			throw new NotImplementedException();
		}

		public bool SetAttributeConstrained(int iAtt, bool bConstrained)
		{
			throw new NotImplementedException();
		}

		public int GetConstrainedAttCount()
		{
			throw new NotImplementedException();
		}

		public int GetRespondentFilterCount()
		{
			throw new NotImplementedException();
		}

		public RespondentFilter GetRespondentFilter(int iFilter)
		{
			throw new NotImplementedException();
		}

		public bool AddRespondentFilter(RespondentFilter filter)
		{
			throw new NotImplementedException();
		}

		public bool SetRespondentFilter(int iFilter, RespondentFilter filter)
		{
			throw new NotImplementedException();
		}

		public bool RemoveRespondentFilter(int iFilter)
		{
			throw new NotImplementedException();
		}

		#endregion

		#region IAdvEstimationSettings

		public void GetFittingScheme(ref FittingScheme enumScheme, ref FittingScheme enumDefault)
		{
			throw new NotImplementedException();
		}

		public bool SetFittingScheme(FittingScheme enumScheme)
		{
			throw new NotImplementedException();
		}

		public void GetSetImportancesEqual(ref bool bValue, ref bool bDefault)
		{
			throw new NotImplementedException();
		}

		public bool SetSetImportancesEqual(bool bValue)
		{
			throw new NotImplementedException();
		}

		public void GetUnacceptableExtrapolation(ref double dCurrent, ref double dDefault, ref double dMin, ref double dMax)
		{
			throw new NotImplementedException();
		}

		public bool SetUnacceptableExtrapolation(double dValue)
		{
			throw new NotImplementedException();
		}

		public void GetRandomSeed(ref int iCurrent, ref int iDefault, ref int iMin, ref int iMax)
		{
			throw new NotImplementedException();
		}

		public bool SetRandomSeed(int iValue)
		{
			throw new NotImplementedException();
		}

		#endregion

		#region ICalibrateUtilities

		public bool Calibrate(string strHbu, string strOutput, bool bGenerateDefaultConcepts, IProgressMeter IProgress, ref string strResults)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}
