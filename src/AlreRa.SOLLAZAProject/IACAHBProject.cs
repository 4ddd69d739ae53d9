using AlreRa.ZallaDex;
using SSI.Data.Conjoint;

namespace AlreRa.SOLLAZAProject
{
	/// <summary>
	/// A project: its file, notes, data files, attributes, constraints, respondent filters and
	/// estimation settings. Every Set..., Add... and Remove... returns whether it changed the
	/// project; a change makes the project dirty until it is saved. Attributes and levels are
	/// numbered from 0.
	/// </summary>
	public interface IACAHBProject
	{
		/// <summary>Saves to the project file; returns the dirty status afterwards (false).</summary>
		bool Save();
		/// <summary>Saves to a new project file, which becomes the project's; returns the dirty status afterwards.</summary>
		bool SaveAs(string strProjectFile);
		bool GetDirtyStatus();
		/// <summary>The project file's full path.</summary>
		string GetProjectFileName();
		/// <summary>The folder of the project file.</summary>
		string GetProjectPath();

		/// <summary>The notes as RTF.</summary>
		string GetNotes();
		bool SetNotes(string strNotes);
		string GetDataFile();
		bool SetDataFile(string strDataFile);
		string GetDemographicsFile();
		bool SetDemographicsFile(string strDemographicsFile);
		/// <summary>A text report of the data file; status may be null.</summary>
		string GetDataFileSummary(IStatus status);
		/// <summary>The errors and warnings; estimation can't run while there is an Error. Status may be null.</summary>
		QueryErrorInfo[] QueryErrors(IStatus status);

		int GetAttributeCount();
		string GetAttributeLabel(int iAtt);
		bool SetAttributeLabel(int iAtt, string strLabel);
		AttributeCodingMethod GetAttributeCodingMethod(int iAtt);
		bool SetAttributeCodingMethod(int iAtt, AttributeCodingMethod enumCoding);
		string GetAttributeCodingMethodString(int iAtt);
		string GetAttributeCodingMethodString(AttributeCodingMethod enumCoding);
		AttributeRankOrder GetAttributeRankOrder(int iAtt);
		bool AddAttribute(string strLabel, AttributeCodingMethod enumCoding, AttributeRankOrder enumRankOrder);
		bool RemoveAttribute(int iAtt);
		int GetAttributeLevelCount(int iAtt);
		string GetAttributeLevelLabel(int iAtt, int iLevel);
		bool SetAttributeLevelLabel(int iAtt, int iLevel, string strLabel);
		double GetAttributeLevelValue(int iAtt, int iLevel);
		bool AddAttributeLevel(int iAtt, string strLabel, double dValue);
		bool RemoveAttributeLevel(int iAtt, int iLevel);
		/// <summary>Replaces the attributes with those the data file's header names.</summary>
		bool BuildAttributeTableFromDataFile();

		void GetBurnInIterations(ref int iCurrent, ref int iDefault, ref int iMin, ref int iMax);
		bool SetBurnInIterations(int iValue);
		void GetSavedDraws(ref int iCurrent, ref int iDefault, ref int iMin, ref int iMax);
		bool SetSavedDraws(int iValue);
		void GetSkipDraws(ref int iCurrent, ref int iDefault, ref int iMin, ref int iMax);
		bool SetSkipDraws(int iValue);
		void GetSkipLog(ref int iCurrent, ref int iDefault, ref int iMin, ref int iMax);
		bool SetSkipLog(int iValue);
		void GetSaveRandomDraws(ref bool bValue, ref bool bDefault);
		bool SetSaveRandomDraws(bool bValue);
		void GetUseConstraints(ref bool bValue, ref bool bDefault);
		bool SetUseConstraints(bool bValue);
		void GetUseRespondentFilter(ref bool bValue, ref bool bDefault);
		bool SetUseRespondentFilter(bool bValue);

		/// <summary>Whether the attribute's part-worths are constrained by the respondents' priors.</summary>
		bool GetAttributeConstrained(int iAtt);
		bool SetAttributeConstrained(int iAtt, bool bConstrained);
		int GetConstrainedAttCount();
		int GetRespondentFilterCount();
		RespondentFilter GetRespondentFilter(int iFilter);
		bool AddRespondentFilter(RespondentFilter filter);
		bool SetRespondentFilter(int iFilter, RespondentFilter filter);
		bool RemoveRespondentFilter(int iFilter);
	}
}
