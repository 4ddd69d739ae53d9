// Stand-in for the framework's SSI.Forms.Controls.StatusStripEx, which can't be had.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using AlreRa.ZallaDex;

namespace SSI.Forms.Controls
{
	/// <summary>
	/// A status bar with one message. SetMessage and RestoreDefaultMessage ("Ready") set the
	/// window's own message; long jobs push their messages over it through IStatus, and the bar
	/// shows the newest until it is popped. Each change is painted at once, so it is seen while
	/// the job keeps the window busy.
	/// </summary>
	public class StatusStripEx : StatusStrip, IStatus
	{
		private const string strDefaultMessage = "Ready";
		private ToolStripStatusLabel labelMessage;
		private string strMessage = strDefaultMessage;
		private Stack<string> stackMessages = new Stack<string>();

		public StatusStripEx()
		{
			this.labelMessage = new ToolStripStatusLabel();
			this.labelMessage.Spring = true;
			this.labelMessage.TextAlign = ContentAlignment.MiddleLeft;
			this.Items.Add(this.labelMessage);
			ShowMessage();
		}

		public void SetMessage(string strText)
		{
			strMessage = strText;
			ShowMessage();
		}

		public void RestoreDefaultMessage()
		{
			SetMessage(strDefaultMessage);
		}

		#region IStatus Members
		public void PushStatusMessage(string strMsg)
		{
			stackMessages.Push(strMsg);
			ShowMessage();
		}

		public void PopStatusMessage()
		{
			if (stackMessages.Count > 0)
				stackMessages.Pop();
			ShowMessage();
		}

		public void PopAllStatusMessages()
		{
			stackMessages.Clear();
			ShowMessage();
		}
		#endregion

		/// <summary>
		/// Shows the newest pushed message, or the window's own message when none is pushed.
		/// </summary>
		private void ShowMessage()
		{
			labelMessage.Text = stackMessages.Count > 0 ? stackMessages.Peek() : strMessage;
			if (IsHandleCreated)
			{
				Refresh();
				// Mono's X11 driver keeps the drawing in its buffer until the next call to the
				// display; flushing a Graphics of the strip sends it, so the message is seen while
				// a long job keeps the window from its message loop.
				using (Graphics g = CreateGraphics())
					g.Flush(FlushIntention.Sync);
			}
		}
	}
}
