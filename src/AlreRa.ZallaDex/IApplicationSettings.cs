using System.Globalization;

namespace AlreRa.ZallaDex
{
	/// <summary>
	/// The program's settings that estimation reads.
	/// </summary>
	public interface IApplicationSettings
	{
		/// <summary>
		/// The locale in which CSV output is written.
		/// </summary>
		CultureInfo CurrentCulture
		{
			get;
		}
	}
}
