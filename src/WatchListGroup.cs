/*
 * Shows one watch list as a title bar above a details list view whose single column has no header.
 * The caller's handlers receive title clicks and every item selection change. InsertItem adds rows
 * tagged with their WatchListItem. The previous and next methods move the single selection one
 * row.
 */
using System;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;

using Common = ELRIVIK.Common;

namespace ELRIVIK
{
    /// <summary>
    /// One watch list in the watch lists bar: a title bar over a list of its stocks.
    /// </summary>
    public class WatchListGroup : UserControl
    {
        private TitleBar m_titleBar;
        private ListView m_list;

        public WatchListGroup(string name, EventHandler titleClickHandler, EventHandler selectionChangedHandler)
        {
            m_titleBar = new TitleBar();
            m_titleBar.Name = "TitleBar";
            m_titleBar.Text = name;
            m_titleBar.Dock = DockStyle.Top;
            m_titleBar.Height = 22;
            m_titleBar.Click += titleClickHandler;

            m_list = new ListView();
            m_list.Name = "ListCtrl";
            m_list.View = View.Details;
            m_list.HeaderStyle = ColumnHeaderStyle.None;
            // A width of -2 sizes the column to its header at creation. The Resize handler below
            // then keeps it as wide as the client area.
            m_list.Columns.Add(name, -2);
            m_list.MultiSelect = false;
            m_list.HideSelection = false;
            m_list.FullRowSelect = true;
            m_list.Dock = DockStyle.Fill;
            // ItemSelectionChanged fires when a row is selected and also when it is deselected, so
            // the caller's handler gets both.
            m_list.ItemSelectionChanged += delegate(object sender, ListViewItemSelectionChangedEventArgs e)
            {
                selectionChangedHandler(sender, e);
            };
            m_list.Resize += delegate(object sender, EventArgs e)
            {
                m_list.Columns[0].Width = m_list.ClientSize.Width;
            };

            this.Name = "WatchListGroup";
            // The list is added before the title bar so the top-docked title bar takes its edge
            // first and the list fills the rest.
            this.Controls.Add(m_list);
            this.Controls.Add(m_titleBar);
        }

        public TitleBar TitleBar
        {
            get
            {
                return m_titleBar;
            }
        }

        public ListView ListCtrl
        {
            get
            {
                return m_list;
            }
        }

        /// <summary>
        /// Adds a stock at the end of the list; the item's Tag is the WatchListItem.
        /// </summary>
        public void InsertItem(Common.WatchListItem item)
        {
            ListViewItem lvi = new ListViewItem(item.ToString());
            lvi.Tag = item;
            m_list.Items.Add(lvi);
        }

        public void SelectPreviousStock()
        {
            MoveSelection(-1);
        }

        public void SelectNextStock()
        {
            MoveSelection(1);
        }

        private void MoveSelection(int step)
        {
            if (m_list.Items.Count == 0)
            {
                return;
            }

            // With no selection, Next starts at row 0 and Previous at the last row. Otherwise it
            // steps from the selected row; for example, row 4 with a step of -1 gives row 3.
            int index = (m_list.SelectedIndices.Count == 0) ? (step > 0 ? 0 : m_list.Items.Count - 1)
                                                            : m_list.SelectedIndices[0] + step;

            // Stepping past either end does nothing, so there is no wrap-around. Next on the last
            // row leaves it selected.
            if (index >= 0 && index < m_list.Items.Count)
            {
                // With MultiSelect off, selecting this row clears the old one and raises
                // ItemSelectionChanged. EnsureVisible scrolls the row into view.
                m_list.Items[index].Selected = true;
                m_list.Items[index].Focused = true;
                m_list.EnsureVisible(index);
            }
        }
    }
}
