using System;
using System.Text;
using System.Windows.Forms;
using AlreRa.ZallaDex;

namespace AlreRa.SOLLAZAProject
{
	public partial class SOLLAZAProject
	{
		/// <summary>
		/// Estimates the project's part-worths by hierarchical Bayes and writes the output files
		/// beside the project file. The unlock and user id are passed on by callers and not used;
		/// the parent window is only handed to the graph. Returns whether it succeeded; a failure
		/// is reported through the callback and the status.
		/// </summary>
		public static bool Estimate(string strProjectFile, IRequireUnlock IUnlock, IUserID IUserID, bool bNoGraphics,
			CoUtilGraphLib.IUtilityGraph2 IUtilGraph, IntPtr ipParentWindowHandle, IStatus IStatus,
			SSI.Application.IInterfaceRequest ICallback, IApplicationSettings IAppSettings)
		{
			StringBuilder builderReport;
			try
			{
				HBEstimation estimation = new HBEstimation(strProjectFile, IStatus);
				estimation.ReadData();
				builderReport = estimation.Run(bNoGraphics, IUtilGraph, ipParentWindowHandle, IAppSettings);
			}
			catch (Exception ex)
			{
				if (IStatus != null)
				{
					IStatus.PopAllStatusMessages();
					IStatus.PushStatusMessage("Estimation failed: " + ex.Message);
				}
				if (ICallback != null)
					ICallback.Request("Estimation failed: " + ex.Message, "Estimation", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			if (IStatus != null)
				IStatus.PopAllStatusMessages();
			if (ICallback != null)
				ICallback.Request("Estimation Report", builderReport, MessageBoxButtons.OK, MessageBoxIcon.Information);
			return true;
		}
	}
}
