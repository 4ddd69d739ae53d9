using System;

namespace AlreRa
{
	/// <summary>
	/// What estimation is given to unlock a project. It holds no key: it asks for nothing and
	/// reports that nothing was unlocked.
	/// </summary>
	public class SOLLAZAProjectLock : ZallaDex.IRequireUnlock
	{
		public void RequestUnlockA(ref int[] aiKey)
		{
		}

		public bool ReturnUnlockA(bool bSuccess, int[] aiKey)
		{
			return false;
		}

		public void RequestUnlockB(ref int[] aiKey)
		{
		}

		public void ReturnUnlockB(bool bSuccess)
		{
		}
	}
}
