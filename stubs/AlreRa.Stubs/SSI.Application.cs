// Stand-in for the framework's SSI.Application, which can't be had.
using System.Windows.Forms;

namespace SSI.Application
{
	/// <summary>
	/// Lets a long job ask the user: a message, a report (objData is a StringBuilder), or a choice
	/// among options (returns the chosen option's index).
	/// </summary>
	public interface IInterfaceRequest
	{
		DialogResult Request(string strText, string strCaption, MessageBoxButtons buttons, MessageBoxIcon icon);
		DialogResult Request(string strType, object objData, MessageBoxButtons buttons, MessageBoxIcon icon);
		int Request(string strText, string strCaption, params string[] astrChoiceOptions);
	}
}
