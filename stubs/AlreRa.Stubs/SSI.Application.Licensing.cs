// Stand-in for the framework's SSI.Application.Licensing, which can't be had. DemonstrationLicense
// is the stand-in of a licence that always refuses: an unlicensed demonstration licence whose
// every check, set and import returns false. No licence check exists in this code.
using AlreRa.ZallaDex;

namespace SSI.Application.Licensing
{
	public enum LicenseTypes
	{
		Commercial,
		Education,
		Demonstration
	}

	/// <summary>
	/// What the splash screen shows of the licence.
	/// </summary>
	public interface ILicense
	{
		string User { get; }
		LicenseTypes LicenseType { get; }
		string AdditionalInfo { get; }
	}

	/// <summary>
	/// The licence of the program: a demonstration licence that names no user and accepts no user
	/// information.
	/// </summary>
	public class DemonstrationLicense : ILicense, IUserID
	{
		#region ILicense Members
		public string User { get { return string.Empty; } }
		public LicenseTypes LicenseType { get { return LicenseTypes.Demonstration; } }
		public string AdditionalInfo { get { return string.Empty; } }
		#endregion

		#region IUserID Members
		public bool CheckUserIdInfo(string strLine1, string strLine2, string strSerial)
		{
			return false;
		}

		public bool SetUserIdInfo(string strLine1, string strLine2, string strSerial)
		{
			return false;
		}

		public bool ImportFromFile(string strFile)
		{
			return false;
		}

		public string Line1 { get { return string.Empty; } }
		public string Line2 { get { return string.Empty; } }
		public string Serial { get { return string.Empty; } }
		public ProductSize Size { get { return ProductSize.NotLicensed; } }
		#endregion
	}
}
