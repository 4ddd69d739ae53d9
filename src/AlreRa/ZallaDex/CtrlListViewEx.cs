using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlreRa.ZallaDex 
{
    /// <summary>
    /// Summary description for CtrlListViewEx.
    /// </summary>
    public class CtrlListViewEx : ListView 
    {
        /// <summary>
        /// EnabledChanged is hooked so items are recoloured on every toggle of Enabled.
        /// </summary>
        public CtrlListViewEx() 
        {
            this.EnabledChanged += new EventHandler(CtrlListViewEx_EnabledChanged);
        }

        /// <summary>
        /// For sub items that are not colored (ie have the INHERITED back color),
        /// this gets around the issue where the InherritedBackColor property of SubItem
        /// does not work (at least in the WinForms ListView).  When the listview
        /// gets disabled, will directly set the sub item back AND fore colors.
        /// </summary>
        void CtrlListViewEx_EnabledChanged(object sender, EventArgs e) 
        {
            if (this.Enabled) 
            {
                // set each subitem's style back to the default cycle
                foreach (ListViewItem item in this.Items) 
                {
                    foreach (ListViewItem.ListViewSubItem li in item.SubItems) 
                    {
                        // ResetStyle discards any colours set on a subitem before it was disabled,
                        // not just the greyed ones.
                        li.ResetStyle();
                    }
                }
            }
            else 
            {
                // not hooked... don't colors like BackColor.Empty (transparent) ... black
                // --> hence the SystemColors.Control
                // note the text color... these are all "hard set"

                foreach (ListViewItem item in this.Items) 
                {
                    foreach (ListViewItem.ListViewSubItem li in item.SubItems) 
                    {
                        // Only items present when Enabled changes are greyed. Items added while
                        // disabled keep their normal colours.
                        li.BackColor = SystemColors.Control;
                        li.ForeColor = SystemColors.InactiveCaptionText;
                    }
                }
            }
        }
    }
}
