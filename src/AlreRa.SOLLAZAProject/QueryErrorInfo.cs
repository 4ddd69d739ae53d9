/*
 * Pairs a message text with whether it is a warning or an error.
 */
using System;

namespace AlreRa.SOLLAZAProject
{
	public struct QueryErrorInfo
	{
		public enum ErrorType
		{
			 Warning = 0,
			 Error = 1,
		}

		public ErrorType Type;
		public string Text;

		public QueryErrorInfo(ErrorType enumType, string strText)
		{
			Type = enumType;
			Text = String.Copy(strText);
		}
	}
}
