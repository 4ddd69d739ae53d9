/*
 * Provides a Windows Forms extender that gives each TextBox on a form three designer properties
 * and, when enabled, checks on every text change that the text names an existing file with an
 * allowed extension. Settings live in a hashtable keyed by the box and are created on first
 * access, so getters, setters, the change handler and IsValid all share one record per box. The
 * handler recolors the text and sets a shared tooltip, while IsValid runs the same test without
 * touching the UI. A ListView subclass grays or restores its subitems when its enabled state
 * changes, and the remaining enums, delegate and interfaces declare contracts only.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace AlreRa.ZallaDex
{
	/// <summary>
	/// The designer pairs each ProvideProperty name with the Get/Set methods of the same name
	/// below, and offers them only on controls CanExtend accepts.
	/// </summary>
	[ProvideProperty("Enabled",typeof(TextBox))]
	[ProvideProperty("ErrorColor",typeof(TextBox))]
	[ProvideProperty("Extensions",typeof(TextBox))]
	public class FileNameTextBoxExtender : System.ComponentModel.Component, System.ComponentModel.IExtenderProvider
	{
		/// <summary>
		/// Defaults leave a new box unchecked, with red as the error color and no extension limit.
		/// </summary>
		private class TextBoxProperties
		{
			public bool Enabled=false;
			/// <summary>
			/// Holds the color to put back once the text becomes valid again.
			/// </summary>
			public Color ForeColorCache=SystemColors.ControlText;
			public Color ErrorColor=Color.Red;
			public string[] Extensions=new string[0];
		}

		/// <summary>
		/// Entries are added lazily and are never removed while the extender lives.
		/// </summary>
		private Hashtable hashProperties=new Hashtable();
		/// <summary>
		/// One tooltip serves all boxes; SetToolTip stores a separate message per box.
		/// </summary>
		private ToolTip toolTip=new ToolTip();

		public FileNameTextBoxExtender() : base()
		{
		}

		public FileNameTextBoxExtender(System.ComponentModel.IContainer parent) : this()
		{
			// Joining the container lets the form dispose the extender along with its other
			// components.
			parent.Add(this);
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				toolTip.Dispose();
			}
			base.Dispose(disposing);
		}

		public bool CanExtend(System.Object extendee)
		{
			// The exact type test means classes derived from TextBox are not extended.
			if(extendee.GetType()==typeof(TextBox))
			{
				return true;
			}
			return false;
		}
 
		private TextBoxProperties EnsurePropertiesExist(object key)
		{
			TextBoxProperties props=(TextBoxProperties)this.hashProperties[key];
			if (props == null)
			{
				props=new TextBoxProperties();
				this.hashProperties[key] = props;
			}
			return props;
		}

		/// <summary>
		/// Three outcomes: allowed extension but no such file, extension not allowed, or valid. For
		/// example, with Extensions {".dat"} and text "a.txt", no entry matches, so the box turns
		/// ErrorColor and the tooltip names '.dat'.
		/// </summary>
		private void box_FileNameTextChanged(object sender, EventArgs e)
		{
			TextBox box=sender as TextBox;

			bool bHasValidExt=false;
			foreach(string strExt in EnsurePropertiesExist(box).Extensions)
			{
				// The comparison ignores case and includes the dot Path.GetExtension returns. For
				// example, "model.DAT" yields ".DAT", which matches an entry ".dat". A name with
				// characters no path may hold matches none.
				if(box.Text.IndexOfAny(Path.GetInvalidPathChars())<0 && strExt.ToLower()==Path.GetExtension(box.Text).ToLower())
				{
					bHasValidExt=true;
					break;
				}
			}
			// An empty list accepts any name, so only the File.Exists test below remains.
			if(EnsurePropertiesExist(box).Extensions.Length==0)
			{
				bHasValidExt=true;
			}

			if(bHasValidExt && !File.Exists(box.Text))
			{
				// The color is cached only when the box is not already showing the error color, so
				// repeated bad edits keep the original color rather than caching the error color.
				if(box.ForeColor != EnsurePropertiesExist(box).ErrorColor)
				{
					EnsurePropertiesExist(box).ForeColorCache=box.ForeColor;
				}
				box.ForeColor=EnsurePropertiesExist(box).ErrorColor;
				toolTip.SetToolTip(box,"The specified file does not exist");
			}
			else if(!bHasValidExt)
			{
				if(box.ForeColor != EnsurePropertiesExist(box).ErrorColor)
				{
					EnsurePropertiesExist(box).ForeColorCache=box.ForeColor;
				}
				if(EnsurePropertiesExist(box).Extensions.Length==1)
				{
					box.ForeColor=EnsurePropertiesExist(box).ErrorColor;
					toolTip.SetToolTip(box,string.Format("The file must have a '{0}' extension",
						EnsurePropertiesExist(box).Extensions[0]));
				}
				else if (EnsurePropertiesExist(box).Extensions.Length > 1)
				{
					box.ForeColor=EnsurePropertiesExist(box).ErrorColor;
					toolTip.SetToolTip(box,string.Format("The file must have one of the following extensions: {0}",
						string.Join("; ",EnsurePropertiesExist(box).Extensions)));
				}
			}
			else
			{
				// The tooltip is cleared only when the error color was showing, so valid edits
				// leave other colors alone.
				if(box.ForeColor==EnsurePropertiesExist(box).ErrorColor)
				{
					box.ForeColor=EnsurePropertiesExist(box).ForeColorCache;
					toolTip.SetToolTip(box,string.Empty);
				}
			}
		}

		[DescriptionAttribute("This sets whether this is a numeric text box")]
		[CategoryAttribute("FileNameTextBoxExtender")]
		public bool GetEnabled(TextBox box)
		{
			return EnsurePropertiesExist(box).Enabled;
		}

		/// <summary>
		/// Handlers attach or detach here, and no check runs until the next TextChanged.
		/// </summary>
		public void SetEnabled(TextBox box, bool bEnabled)
		{
			EnsurePropertiesExist(box).Enabled=bEnabled;
			if(bEnabled)
			{
				box.TextChanged+=new EventHandler(box_FileNameTextChanged);
			}
			else
			{
				box.TextChanged-=new EventHandler(box_FileNameTextChanged);
			}

		}

		[DescriptionAttribute("Specifies the color when the numeric text boxe value is out of range")]
		[CategoryAttribute("FileNameTextBoxExtender")]
		public Color GetErrorColor(TextBox box)
		{
			return EnsurePropertiesExist(box).ErrorColor;
		}

		public void SetErrorColor(TextBox box, Color cr)
		{
			EnsurePropertiesExist(box).ErrorColor=cr;
		}

		[DescriptionAttribute("Specifies what extension must be present")]
		[CategoryAttribute("FileNameTextBoxExtender")]
		public string GetExtensions(TextBox box)
		{
			if(EnsurePropertiesExist(box).Extensions.Length==0)
			{
				return "";
			}
			else
			{
				// The "; " separator round-trips: SetExtensions strips the spaces and splits on
				// ';'.
				return string.Join("; ",EnsurePropertiesExist(box).Extensions);
			}
		}

		/// <summary>
		/// Example: " .dat; .bin" becomes {".dat", ".bin"}. A trailing ';' leaves an empty entry,
		/// which matches names with no extension.
		/// </summary>
		public void SetExtensions(TextBox box, string strExt)
		{
			// Blank or whitespace-only input keeps the previous list, so this setter cannot empty
			// it.
			if(strExt.Trim().Length>0)
			{
				EnsurePropertiesExist(box).Extensions=strExt.Replace(" ","").Split(';');
			}
		}

		/// <summary>
		/// Returns true only when the extension is allowed (or none are set) and the file exists,
		/// whatever the box's Enabled setting.
		/// </summary>
		public bool IsValid(TextBox box)
		{
			bool bHasValidExt=false;
			foreach(string strExt in EnsurePropertiesExist(box).Extensions)
			{
				if(box.Text.IndexOfAny(Path.GetInvalidPathChars())<0 && strExt.ToLower()==Path.GetExtension(box.Text).ToLower())
				{
					bHasValidExt=true;
					break;
				}
			}
			if(EnsurePropertiesExist(box).Extensions.Length==0)
			{
				bHasValidExt=true;
			}

			if(bHasValidExt && !File.Exists(box.Text))
			{
				return false;
			}
			else if(!bHasValidExt)
			{
				// This is reached only with a non-empty list, since an empty one set bHasValidExt
				// above.
				if(EnsurePropertiesExist(box).Extensions.Length>0)
				{
					return false;
				}
			}
			return true;
		}
	}

	// This class is used to do away with the need for the "EnabledChanged" processing 
	// in all Listviews whose items contain subitems rather than checkboxes
	public class CtrlListViewEx : ListView
	{
		public CtrlListViewEx() : base()
		{
			// Subscribing in the constructor makes every instance react without any wiring in the
			// form.
			this.EnabledChanged+=new EventHandler(CtrlListViewEx_EnabledChanged);
		}

		private void CtrlListViewEx_EnabledChanged(object sender, EventArgs e)
		{
			if(Enabled)
			{	
				foreach(ListViewItem lvi in this.Items)
				{
					foreach(ListViewItem.ListViewSubItem subitem in lvi.SubItems)
					{
						// ResetStyle puts the subitems back to the list's default colors and font,
						// dropping any custom subitem style set before disabling.
						subitem.ResetStyle();
					}
				}
			}
			else
			{
				// Only items present now are grayed; items added later while disabled keep their
				// own colors.
				foreach(ListViewItem lvi in this.Items)
				{
					foreach(ListViewItem.ListViewSubItem subitem in lvi.SubItems)
					{
						subitem.BackColor=SystemColors.Control;
						subitem.ForeColor=SystemColors.InactiveCaptionText;
					}
				}
			}
		}
	}

	public delegate void DirtyEventHandler(object sender,DirtyEventArgs e);

	public enum GraphData
	{
		Normal=0,
		ExponentialAverages=1
	}

	public enum InterfaceFeedbackOptions
	{
		OK,
		Cancel,
		OKCancel,
		YesNo,
		YesNoCancel
	};
	public enum InterfaceFeedbackStyle
	{
		Simple,
		Extended
	}
		
	public enum MemoryManagementScheme
	{
		Automatic,
		Manual
	}
	
	public enum ProductSize
	{
		NotLicensed,
		Academic,
		Full
	};

	public enum ProgressDisplayStyle
	{
		Infinite,
		LeftToRight,
		RightToLeft,
		BottomToTop,
		TopToBottom
	}

	public interface IGraphData
	{
		GraphData GraphData
		{
			get;
		}
	}


	public interface IInterfaceFeedback
	{
		DialogResult RequestFeedback(InterfaceFeedbackStyle enumStyle,
			string strText,string strCaption,InterfaceFeedbackOptions enumOptions);
	}

	public interface IMemoryManagement
	{
		MemoryManagementScheme MemoryScheme
		{
			get;
		}

		int[] Sizes
		{
			get;
		}
	}

	public interface IOptionalFiles
	{
		bool[] Include
		{
			get;
		}

		bool ShouldWriteExt(string strExt);
		void SetFileOption(string strExt, bool bInclude);
	}

	public interface IProgressMeter
	{
		void Begin();
		void End();
		void SetParameters(int iMin, int iMax);
		void SetParameters(int iMin, int iMax, int iIncrement);
		void SetPosition(int iPosition);
		void SetPosition(int iPosition, string strMsg);
		void IncrementPosition();
		void IncrementPosition(string strMsg);

		bool CheckForCancel();
	};

	public interface IRequireUnlock
	{
		/// <summary>
		/// The ref parameter lets an implementation replace the caller's array, not just change its
		/// elements.
		/// </summary>
		void RequestUnlockA(ref int[] aiKey);
		bool ReturnUnlockA(bool bSuccess,int[] aiKey);
		void RequestUnlockB(ref int[] aiKey);
		void ReturnUnlockB(bool bSuccess);
	};

	public interface IStatus
	{
		void PushStatusMessage(string strMsg);
		void PopStatusMessage();
		void PopAllStatusMessages();
	}

	public interface IUserID
	{
		bool CheckUserIdInfo(string strLine1,string strLine2,string strSerial);
		bool SetUserIdInfo(string strLine1,string strLine2,string strSerial);
		bool ImportFromFile(string strFile);

		string Line1
		{
			get;
		}

		string Line2
		{
			get;
		}

		string Serial
		{
			get;
		}

		ProductSize Size
		{
			get;
		}
	};
// end AlreRa.ZallaDex
}
