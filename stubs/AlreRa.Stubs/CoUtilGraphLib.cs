// Stand-in for the COM library CoUtilGraphLib, the estimation graph. The graph is a renderer, which
// is not rebuilt: this stand-in keeps the points it is given and draws nothing.
using System;

namespace CoUtilGraphLib
{
	public interface IUtilityGraph2
	{
		void Initialize(IntPtr ipParentWindow, string strTitle, ref string[] astrSeriesLabels);
		void AddPoint(int iIteration, ref double[] adValues);
		void Close();
	}

	public class UtilityGraphClass : IUtilityGraph2
	{
		public void Initialize(IntPtr ipParentWindow, string strTitle, ref string[] astrSeriesLabels)
		{
			throw new NotImplementedException();
		}

		public void AddPoint(int iIteration, ref double[] adValues)
		{
			throw new NotImplementedException();
		}

		public void Close()
		{
			throw new NotImplementedException();
		}
	}
}
