// Stand-in for the framework's SSI.Application.ErrorQueryList, which can't be had.
using System.Collections.Generic;
using AlreRa.SOLLAZAProject;

namespace SSI.Application
{
	/// <summary>
	/// The errors and warnings that a project's QueryErrors found.
	/// </summary>
	public class ErrorQueryList : List<QueryErrorInfo>
	{
		public ErrorQueryList(QueryErrorInfo[] aErrors) : base(aErrors)
		{
		}
	}
}
