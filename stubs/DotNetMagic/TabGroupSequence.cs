// Stands in for Crownwood DotNetMagic (not available from any registry).
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Crownwood.DotNetMagic.Controls
{
    /// <summary>The leaves of a TabbedGroups, stacked in its RootDirection.</summary>
    public class TabGroupSequence
    {
        private readonly TabbedGroups m_owner;
        internal readonly List<TabGroupLeaf> Leaves = new List<TabGroupLeaf>();

        internal TabGroupSequence(TabbedGroups owner)
        {
            m_owner = owner;
        }

        public int Count => Leaves.Count;

        /// <summary>Adds a leaf at the end and raises TabControlCreated with its TabControl.</summary>
        public TabGroupLeaf AddNewLeaf()
        {
            TabGroupLeaf leaf = new TabGroupLeaf(m_owner);
            Leaves.Add(leaf);
            m_owner.Controls.Add(leaf.TabControl);
            m_owner.OnTabControlCreated(leaf.TabControl);
            return leaf;
        }

        public void Remove(TabGroupLeaf leaf)
        {
            Leaves.Remove(leaf);
            m_owner.Controls.Remove(leaf.TabControl);
        }

        public void Clear()
        {
            Leaves.Clear();
            m_owner.Controls.Clear();
        }

        /// <summary>Lays the leaves out: Space 0 keeps the MinimumSize length, the rest share what is left by Space.</summary>
        public void Reposition()
        {
            bool vertical = m_owner.RootDirection == Common.LayoutDirection.Vertical;
            Rectangle area = m_owner.DisplayRectangle;
            int free = (vertical ? area.Height : area.Width) - m_owner.ResizeBarVector * Math.Max(0, Count - 1);
            decimal space = 0;
            foreach (TabGroupLeaf leaf in Leaves)
            {
                space += leaf.Space;
                free -= leaf.Space > 0 ? 0 : (vertical ? leaf.MinimumSize.Height : leaf.MinimumSize.Width);
            }
            free = Math.Max(0, free);
            int pos = vertical ? area.Top : area.Left;
            decimal done = 0;
            foreach (TabGroupLeaf leaf in Leaves)
            {
                int length = vertical ? leaf.MinimumSize.Height : leaf.MinimumSize.Width;
                if (leaf.Space > 0)
                {
                    length = (int)(free * (done + leaf.Space) / space) - (int)(free * done / space);
                    done += leaf.Space;
                }
                if (vertical)
                {
                    leaf.TabControl.SetBounds(area.Left, pos, area.Width, length);
                }
                else
                {
                    leaf.TabControl.SetBounds(pos, area.Top, length, area.Height);
                }
                pos += length + m_owner.ResizeBarVector;
            }
        }
    }
}
