// Stands in for Crownwood DotNetMagic (not available from any registry).
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Controls
{
    /// <summary>Shows the first page's control filling it, its bottom less ControlBottomOffset.</summary>
    public class TabControl : Control
    {
        private readonly TabbedGroups m_owner;
        private int m_controlBottomOffset;
        internal readonly ObservableCollection<TabPage> Pages = new ObservableCollection<TabPage>();

        internal TabControl(TabbedGroups owner)
        {
            m_owner = owner;
            Pages.CollectionChanged += delegate { PerformLayout(); };
        }

        public int ControlBottomOffset
        {
            get { return m_controlBottomOffset; }
            set
            {
                m_controlBottomOffset = value;
                PerformLayout();
            }
        }

        private int StripHeight => m_owner.DisplayTabMode == DisplayTabModes.ShowAll ? Font.Height + 6 : 0;

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            Control shown = Pages.Count > 0 ? Pages[0].Control : null;
            if (shown == null ? Controls.Count > 0 : shown.Parent != this)
            {
                Controls.Clear();
                if (shown != null)
                {
                    Controls.Add(shown);
                }
            }
            if (shown != null)
            {
                shown.SetBounds(0, StripHeight, Width, Height - StripHeight - m_controlBottomOffset);
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int x = 0;
            for (int i = 0; StripHeight > 0 && i < Pages.Count; i++)
            {
                int width = TextRenderer.MeasureText(Pages[i].Title, Font).Width + 12;
                e.Graphics.DrawRectangle(SystemPens.ControlDark, x, 0, width, StripHeight - 1);
                TextRenderer.DrawText(e.Graphics, Pages[i].Title, Font, new Point(x + 6, 3), ForeColor);
                x += width;
            }
        }
    }
}
