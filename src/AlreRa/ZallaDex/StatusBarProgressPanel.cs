using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AlreRa.ZallaDex 
{
    /// <summary>
    /// A status bar panel that shows progress from StartPoint to EndPoint. It draws itself through
    /// its status bar's DrawItem, so its Style is OwnerDraw; the status bar is hooked when the
    /// panel is initialized or its progress changes. BeginInit and EndInit come from
    /// StatusBarPanel's ISupportInitialize.
    /// </summary>
    public class StatusBarProgressPanel : StatusBarPanel, ISupportInitialize
    {
        private ProgressDisplayStyle enumStyle = ProgressDisplayStyle.LeftToRight;
        private TimeSpan tsAnimationTick = TimeSpan.FromMilliseconds(500);
        private long lStartPoint = 0;
        private long lEndPoint = 100;
        private long lStepSize = 1;
        private long lPosition = 0;
        private bool bShowText = false;
        private Font fontText = new Font("Arial", 8F);
        private StatusBar statusBarHooked = null;

        public StatusBarProgressPanel() 
        {
            this.Style = StatusBarPanelStyle.OwnerDraw;
        }

        #region Properties
        /// <summary>
        /// The direction the bar fills in; Infinite shows a block that moves on with each change
        /// of the position.
        /// </summary>
        public ProgressDisplayStyle AnimationStyle
        {
            get { return enumStyle; }
            set { enumStyle = value; Redraw(); }
        }

        /// <summary>
        /// Kept for the designer: the display advances with the progress, not with a clock.
        /// </summary>
        public TimeSpan AnimationTick
        {
            get { return tsAnimationTick; }
            set { tsAnimationTick = value; }
        }

        public long StartPoint
        {
            get { return lStartPoint; }
            set { lStartPoint = value; Redraw(); }
        }

        public long EndPoint
        {
            get { return lEndPoint; }
            set { lEndPoint = value; Redraw(); }
        }

        public long StepSize
        {
            get { return lStepSize; }
            set { lStepSize = value; }
        }

        public long ProgressPosition
        {
            get { return lPosition; }
            set { lPosition = value; Redraw(); }
        }

        /// <summary>
        /// Whether the percentage is written over the bar, in TextFont.
        /// </summary>
        public bool ShowText
        {
            get { return bShowText; }
            set { bShowText = value; Redraw(); }
        }

        public Font TextFont
        {
            get { return fontText; }
            set { fontText = value; Redraw(); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Advances the position by StepSize, up to EndPoint.
        /// </summary>
        public void Step()
        {
            ProgressPosition = Math.Min(lEndPoint, lPosition + lStepSize);
        }

        void ISupportInitialize.EndInit()
        {
            base.EndInit();
            HookStatusBar();
        }

        /// <summary>
        /// The done part, from 0 to 1.
        /// </summary>
        private float GetFraction()
        {
            if(lEndPoint <= lStartPoint)
                return 0f;
            return Math.Max(0f, Math.Min(1f, (float)(lPosition - lStartPoint) / (lEndPoint - lStartPoint)));
        }

        private void HookStatusBar()
        {
            if(this.Parent != null && this.Parent != statusBarHooked)
            {
                if(statusBarHooked != null)
                    statusBarHooked.DrawItem -= new StatusBarDrawItemEventHandler(StatusBar_DrawItem);
                statusBarHooked = this.Parent;
                statusBarHooked.DrawItem += new StatusBarDrawItemEventHandler(StatusBar_DrawItem);
            }
        }

        /// <summary>
        /// Repaints the status bar at once, since progress is mostly reported from a long job
        /// that runs on the window's own thread.
        /// </summary>
        private void Redraw()
        {
            HookStatusBar();
            if(statusBarHooked != null && statusBarHooked.IsHandleCreated)
                statusBarHooked.Refresh();
        }

        private void StatusBar_DrawItem(object sender, StatusBarDrawItemEventArgs e)
        {
            if(e.Panel != this)
                return;

            Rectangle rcBounds = e.Bounds;
            rcBounds.Inflate(-1, -1);
            e.Graphics.FillRectangle(SystemBrushes.Control, e.Bounds);

            float fDone = GetFraction();
            int iWidth = (int)(rcBounds.Width * fDone);
            int iHeight = (int)(rcBounds.Height * fDone);
            Rectangle rcBar;
            switch(enumStyle)
            {
                case ProgressDisplayStyle.RightToLeft:
                    rcBar = new Rectangle(rcBounds.Right - iWidth, rcBounds.Top, iWidth, rcBounds.Height);
                    break;
                case ProgressDisplayStyle.BottomToTop:
                    rcBar = new Rectangle(rcBounds.Left, rcBounds.Bottom - iHeight, rcBounds.Width, iHeight);
                    break;
                case ProgressDisplayStyle.TopToBottom:
                    rcBar = new Rectangle(rcBounds.Left, rcBounds.Top, rcBounds.Width, iHeight);
                    break;
                case ProgressDisplayStyle.Infinite:
                    // a block a fifth as wide as the panel, moved on by each position
                    int iBlock = Math.Max(1, rcBounds.Width / 5);
                    int iLeft = (int)(Math.Abs(lPosition) % 5) * iBlock;
                    rcBar = new Rectangle(rcBounds.Left + iLeft, rcBounds.Top, iBlock, rcBounds.Height);
                    break;
                default:
                    rcBar = new Rectangle(rcBounds.Left, rcBounds.Top, iWidth, rcBounds.Height);
                    break;
            }
            e.Graphics.FillRectangle(SystemBrushes.Highlight, rcBar);

            if(bShowText && enumStyle != ProgressDisplayStyle.Infinite)
            {
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                e.Graphics.DrawString(string.Format("{0}%", (int)(fDone * 100)), fontText, SystemBrushes.ControlText, rcBounds, format);
            }
        }
        #endregion
    }
}
