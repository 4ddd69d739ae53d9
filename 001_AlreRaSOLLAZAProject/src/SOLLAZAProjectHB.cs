using System;
using AlreRa.ZallaDex;

namespace AlreRa.SOLLAZAProject
{
	public partial class SOLLAZAProject
	{
		/// <summary>
		/// SKELETON, to be written: estimates the project's part-worths by hierarchical Bayes.
		/// </summary>
		public static bool Estimate(string strProjectFile, IRequireUnlock IUnlock, IUserID IUserID, bool bNoGraphics,
			CoUtilGraphLib.IUtilityGraph2 IUtilGraph, IntPtr ipParentWindowHandle, IStatus IStatus,
			SSI.Application.IInterfaceRequest ICallback, IApplicationSettings IAppSettings)
		{
			throw new NotImplementedException();
		}
	}
}
