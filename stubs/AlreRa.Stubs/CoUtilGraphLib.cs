// Stand-in for the COM library CoUtilGraphLib, the estimation graph. The graph is a renderer, which
// is not rebuilt: this stand-in keeps the series labels and the last point it is given, draws
// nothing and never throws.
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
		private string[] astrLabels;
		private int iLastIteration;
		private double[] adLastValues;

		public void Initialize(IntPtr ipParentWindow, string strTitle, ref string[] astrSeriesLabels)
		{
			astrLabels = astrSeriesLabels == null ? null : (string[])astrSeriesLabels.Clone();
		}

		public void AddPoint(int iIteration, ref double[] adValues)
		{
			iLastIteration = iIteration;
			adLastValues = adValues == null ? null : (double[])adValues.Clone();
		}

		public void Close()
		{
		}
	}
}
