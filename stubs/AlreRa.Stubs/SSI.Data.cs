// Stand-in for the framework's SSI.Data and SSI.Data.Conjoint, which can't be had.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace SSI.Data
{
	/// <summary>
	/// Converts user-typed text, in the current culture, with a fallback for text that is no number.
	/// </summary>
	public static class SafeConvert
	{
		public static int ToInt32(string strText, int iFallback)
		{
			int iValue;
			return int.TryParse(strText, NumberStyles.Integer, CultureInfo.CurrentCulture, out iValue) ? iValue : iFallback;
		}

		public static double ToDouble(string strText, double dFallback)
		{
			double dValue;
			return double.TryParse(strText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out dValue) ? dValue : dFallback;
		}
	}
}

namespace SSI.Data.Conjoint
{
	public enum RespondentFilterComparator
	{
		Equal,
		GreaterThan,
		LessThan
	}

	/// <summary>
	/// Compares one demographic variable of a respondent with a value. Variables are numbered
	/// from 1 over the values that follow the respondent number on a demographics line.
	/// </summary>
	public class RespondentFilter
	{
		public int Variable { get; set; }
		public RespondentFilterComparator Comparator { get; set; }
		public double CompareValue { get; set; }

		/// <summary>
		/// Whether the respondent's values pass this filter; a respondent without the variable fails.
		/// </summary>
		public bool Test(double[] adValues)
		{
			if (adValues == null || Variable < 1 || Variable > adValues.Length)
				return false;
			double dValue = adValues[Variable - 1];
			switch (Comparator)
			{
				case RespondentFilterComparator.GreaterThan:
					return dValue > CompareValue;
				case RespondentFilterComparator.LessThan:
					return dValue < CompareValue;
				default:
					return dValue == CompareValue;
			}
		}
	}

	/// <summary>
	/// Respondent filters that a respondent must all pass to be included.
	/// </summary>
	public class RespondentFilterList : List<RespondentFilter>
	{
		public bool Test(double[] adValues)
		{
			return TrueForAll(filter => filter.Test(adValues));
		}
	}
}
