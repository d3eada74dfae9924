// Stands in for Crownwood DotNetMagic (not available from any registry).
using System.Collections.ObjectModel;
using System.Drawing;

namespace Crownwood.DotNetMagic.Controls
{
    /// <summary>One leaf of a TabbedGroups: its pages, shown by its TabControl.</summary>
    public class TabGroupLeaf
    {
        internal TabGroupLeaf(TabbedGroups owner)
        {
            TabControl = new TabControl(owner);
            Space = 100;
        }

        public TabControl TabControl { get; }

        public ObservableCollection<TabPage> TabPages => TabControl.Pages;

        /// <summary>Share of the free length; 0 keeps the MinimumSize length.</summary>
        public decimal Space { get; set; }

        public Size MinimumSize { get; set; }

        /// <summary>Kept for the caller; resize bars here cannot be dragged anyway.</summary>
        public bool ResizeBarLock { get; set; }
    }
}
