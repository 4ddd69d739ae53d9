/*
 * Offers two static entry points that estimate a project, both handing the work to
 * SOLLAZAProject.Estimate and returning its result.
 */
using System;

namespace AlreRa.SOLLAZAProject
{
	public sealed class SOLLAZAProjectEstimation
	{
		// This prevents instantiation
		private SOLLAZAProjectEstimation()
		{
		}

		/// <summary>
		/// Estimates the project without graphics.
		/// </summary>
        public static bool EstimateProject(string strProject, ZallaDex.IRequireUnlock IUnlock, ZallaDex.IUserID IUserID, ZallaDex.IApplicationSettings IAppSettings)
		{
			// The fourth argument is true here; the graph, status and callback are null, and the
			// window handle is zero.
			return SOLLAZAProject.Estimate(strProject, IUnlock, IUserID, true, null, IntPtr.Zero, null, null, IAppSettings);
		}

		/// <summary>
		/// Estimates the project with graphics.
		/// </summary>
        public static bool EstimateProject(string strProject, ZallaDex.IRequireUnlock IUnlock, ZallaDex.IUserID IUserID, CoUtilGraphLib.IUtilityGraph2 IUtilGraph, IntPtr ipParentWindowHandle, ZallaDex.IStatus IStatus, SSI.Application.IInterfaceRequest ICallback, ZallaDex.IApplicationSettings IAppSettings)
		{
			// Passes every caller object through unchanged, with the fourth argument false.
			return SOLLAZAProject.Estimate(strProject, IUnlock, IUserID, false, IUtilGraph, ipParentWindowHandle, IStatus, ICallback, IAppSettings);
		}
	}
}
