// Stand-in for the framework's SSI.Data.IO, which can't be had.
using System;

namespace SSI.Data.IO
{
	/// <summary>
	/// Reads "key = value" lines (the .set files); '#' starts a comment line.
	/// </summary>
	public class TokenFileReader : IDisposable
	{
		/// <summary>A missing file throws FileNotFoundException.</summary>
		public static TokenFileReader Open(string strFileName)
		{
			throw new NotImplementedException();
		}

		/// <summary>The key's whole number, 0 or more; a missing key or another value throws.</summary>
		public int GetPositiveInteger(string strKey)
		{
			throw new NotImplementedException();
		}

		public void Dispose()
		{
		}
	}
}
