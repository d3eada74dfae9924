// Stands in for Crownwood DotNetMagic (not available from any registry).
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Common;

namespace Crownwood.DotNetMagic.Controls
{
    /// <summary>A panel of leaves (RootSequence) laid out on Reposition and on resize.</summary>
    public class TabbedGroups : Control
    {
        public delegate void TabControlCreatedHandler(TabbedGroups tg, TabControl tc);

        /// <summary>Raised by RootSequence.AddNewLeaf with the new leaf's TabControl.</summary>
        public event TabControlCreatedHandler TabControlCreated;

        public TabbedGroups()
        {
            RootSequence = new TabGroupSequence(this);
        }

        public TabGroupSequence RootSequence { get; }

        /// <summary>Kept for the caller; a sequence may always be empty here.</summary>
        public bool AtLeastOneLeaf { get; set; }

        /// <summary>Kept for the caller; no leaf is laid out differently here.</summary>
        public TabGroupLeaf ProminentLeaf { get; set; }

        /// <summary>The colour between the leaves.</summary>
        public Color ResizeBarColor
        {
            get { return BackColor; }
            set { BackColor = value; }
        }

        public LayoutDirection RootDirection { get; set; }

        /// <summary>The gap between the leaves, in pixels.</summary>
        public int ResizeBarVector { get; set; } = 4;

        public DisplayTabModes DisplayTabMode { get; set; }

        public TabGroupLeaf FirstLeaf()
        {
            return RootSequence.Count > 0 ? RootSequence.Leaves[0] : null;
        }

        /// <summary>The leaf after the given one, null at the end.</summary>
        public TabGroupLeaf NextLeaf(TabGroupLeaf leaf)
        {
            int next = RootSequence.Leaves.IndexOf(leaf) + 1;
            return next > 0 && next < RootSequence.Count ? RootSequence.Leaves[next] : null;
        }

        internal void OnTabControlCreated(TabControl tc)
        {
            TabControlCreated?.Invoke(this, tc);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            RootSequence.Reposition();
        }
    }
}
