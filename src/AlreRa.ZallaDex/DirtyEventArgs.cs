using System;

namespace AlreRa.ZallaDex
{
	/// <summary>
	/// Carries whether the sender's content has unsaved changes, for DirtyEventHandler.
	/// </summary>
	public class DirtyEventArgs : EventArgs
	{
		public static readonly DirtyEventArgs Dirty=new DirtyEventArgs(true);
		public static readonly DirtyEventArgs NotDirty=new DirtyEventArgs(false);

		private bool bIsDirty;

		public DirtyEventArgs(bool bIsDirty)
		{
			this.bIsDirty=bIsDirty;
		}

		public bool IsDirty
		{
			get { return bIsDirty; }
		}
	}
}
