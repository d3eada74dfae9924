/*
 * A side bar that shows every watch list in Program.WatchLists as a vertically stacked leaf of
 * m_lists, each hosting a WatchListGroup, above a "Current Stock" box for entering a symbol,
 * exchange and chart. Leaf order always matches list order, and the active list is the leaf whose
 * Space is 100 while the others are 0. The add, delete, insert and lookup methods therefore walk
 * the leaves with a counter to reach the model index. Picking an item pushes its symbol and saved
 * chart into m_chart. Saving, adding or deleting updates both Program.WatchLists and the matching
 * leaf.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Crownwood.DotNetMagic.Controls;
using System.Text.RegularExpressions;

using Common = ELRIVIK.Common;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace ELRIVIK
{
    public partial class WatchListsBar : TLBar
    {
        /// <summary>
        /// One leaf per watch list, in Program.WatchLists order; a leaf's position is the only link
        /// between it and its model list.
        /// </summary>
        private TabbedGroups m_lists;
        /// <summary>
        /// Last symbol chosen in the lookup dialog; btnSave_Click offers its name only while the
        /// code and exchange still match it.
        /// </summary>
        private Common.WatchListItem m_searchResult;
        
        public WatchListsBar()
        {
            m_lists = new TabbedGroups();

            // ConfigureListsCtrl adds m_lists to Controls before the designer controls are
            // created; LayoutControls must follow InitializeComponent because it positions those
            // controls.
            ConfigureListsCtrl();
            InitializeComponent();
            LayoutControls();

            // The lookup button is shown only for the MetaStock data source, the only source
            // btnSearch_Click acts on.
            if(Program.Settings.DataSource.Name == "Yahoo")
            {
                btnSearch.Visible = false;                
            }
            else if ( Program.Settings.DataSource.Name == "MetaStock" )
            {
                btnSearch.Visible = true;                
            }
            else
            {
                btnSearch.Visible = false;
            }

            BindExchangeCtrl();
            BindChartTemplatesCtrl();            
            LoadWatchLists();

            // AddWatchList leaves the last loaded list expanded, so index 0 is made active here
            // whenever at least one leaf exists.
            TabGroupLeaf firstLeaf = m_lists.FirstLeaf();

            if ( firstLeaf != null)
            {
                ActiveWatchList = 0;
            }
        }

        /// <summary>
        /// Rebuilds every leaf from Program.WatchLists, first adding a default list when the model
        /// is empty. Clearing RootSequence first keeps leaf order equal to model order.
        /// </summary>
        public void LoadWatchLists()
        {
            //Will make default list if there are none
            if(Program.WatchLists.Count == 0)
            {
                Program.WatchLists.Add(new Common.WatchList("My Watch List"));
            }

            m_lists.RootSequence.Clear();

            foreach(Common.WatchList list in Program.WatchLists)
            {
                AddWatchList(list);
            }

            m_lists.RootSequence.Reposition();
        }

        private void LayoutControls()
        {
            cbExchange.Enabled = true;
            
            gbCurrentStock.Top =  8;
            gbCurrentStock.Left = 8;

            // Places the code box half a font height plus 16 pixels below the group box top, below
            // its caption.
            tbCode.Top = (gbCurrentStock.Font.Height/2) + 16;
            lbChart.Left = 8;            
            
            lbCode.Left = 8;
            lbCode.Height = tbCode.Height;
            lbCode.Top = tbCode.Top;
            // Width is set before Left so btnSearch, placed from tbCode.Right, sits one pixel to
            // its right.
            tbCode.Width = 50;
            tbCode.Left= lbCode.Right + 8;
            btnSearch.Left = tbCode.Right + 1;
            btnSearch.Top = tbCode.Top + 1;
            cbExchange.Top = tbCode.Bottom + 8;            

            lbChart.Top = cbExchange.Bottom + 8;
            lbChart.Height = cbCharts.Height;
            cbCharts.Left = lbChart.Right + 8;
            cbCharts.Top = lbChart.Top;

            btnSave.Top = cbCharts.Bottom + 8;            
            
            // The group box height follows its last control, and m_lists is then placed from
            // gbCurrentStock.Bottom.
            gbCurrentStock.Height = btnSave.Bottom + 8;

            ToolTip tips = new ToolTip();            
            tips.AutoPopDelay = 2000;
            tips.InitialDelay = 1000;
            tips.ReshowDelay = 500;
            tips.ShowAlways = true;
            tips.SetToolTip(btnDeleteGroup, "Delete Watch List");
            tips.SetToolTip(btnAddGroup, "Add Watch List");
            tips.SetToolTip(btnDeleteStock, "Delete Stock");
            tips.SetToolTip(btnSearch, "Lookup Stock");

            btnDeleteGroup.ImageList = Program.AppIcons;
            btnDeleteGroup.ImageIndex = 8;
            
            btnAddGroup.ImageList = Program.AppIcons;
            btnAddGroup.ImageIndex = 7;

            btnDeleteStock.ImageList = Program.AppIcons;
            btnDeleteStock.ImageIndex = 9;

            btnSearch.ImageList = Program.AppIcons;
            btnSearch.ImageIndex = (int)AppIconImageIndexes.WATCH;            

            // The lists start 8 pixels below the Current Stock box; their size is set in
            // WatchListsBar_Resize.
            m_lists.Location = new System.Drawing.Point(8, gbCurrentStock.Bottom + 8);
        }

        void m_chart_ChartTemplatesUpdated(object sender, EventArgs e)
        {
            BindChartTemplatesCtrl();
        }

        /// <summary>
        /// Mirrors the chart's current symbol into the code box and exchange combo; does nothing
        /// while no chart is attached.
        /// </summary>
        protected override void BindToCurrentChart()
        {
            if(m_chart != null)
            {
                tbCode.Text = m_chart.CurrentSymbol.Code;
                cbExchange.SelectedItem = Common.ExchangeCollection.GetExchange(m_chart.CurrentSymbol.ExchangeID);
            }            
        }

        /// <summary>
        /// Subscribes once the chart is attached, so cbCharts is refilled whenever the chart
        /// reports template changes.
        /// </summary>
        protected override void ChartInited()
        {
            m_chart.ChartTemplatesUpdated +=new ChartControl.ChartTemplatesUpdatedEventHandler(m_chart_ChartTemplatesUpdated);
        }

        /// <summary>
        /// Lists template names in Program.SavedCharts order, so a combo index is also a
        /// SavedCharts index. OnItemSelectionChanged and cbCharts_SelectionChangeCommitted rely on
        /// that match.
        /// </summary>
        private void BindChartTemplatesCtrl()
        {
            if (Program.SavedCharts == null || cbCharts == null)
            {
                return;
            }

            cbCharts.Items.Clear();

            foreach (ChartProperties templ in Program.SavedCharts)
            {
                cbCharts.Items.Add(templ.Name);
            }
        }

        private void ConfigureListsCtrl()
        {
            this.m_lists.AllowDrop = true;
            this.m_lists.AtLeastOneLeaf = false;
            // Tabs are hidden, so each leaf shows only its WatchListGroup, and leaves are stacked
            // vertically.
            this.m_lists.DisplayTabMode = DisplayTabModes.HideAll;
            this.m_lists.Name = "m_lists";
            this.m_lists.ProminentLeaf = null;
            this.m_lists.ResizeBarColor = System.Drawing.SystemColors.Control;
            this.m_lists.TabIndex = 0;
            this.Controls.Add(this.m_lists);

            //Remove all root tab groups
            this.m_lists.RootSequence.Clear();

            //Set the direction that the root tab groups are laid out in
            this.m_lists.RootDirection = Crownwood.DotNetMagic.Common.LayoutDirection.Vertical;

            this.m_lists.ResizeBarVector = 0;

            this.m_lists.RootSequence.Reposition();
            
            this.m_lists.TabControlCreated += new TabbedGroups.TabControlCreatedHandler(OnTabCreated);            
        }

        private void OnTabCreated(TabbedGroups tg, TabControl tc)
        {            
            tc.ControlBottomOffset = -1;                
        }
        
        /// <summary>
        /// Creates a leaf with one untitled tab hosting a WatchListGroup filled with the list's
        /// items. It then collapses every leaf to Space 0 and gives the new one 100, which makes it
        /// the active list under ActiveWatchList's rule. It does not add to Program.WatchLists;
        /// callers must do that.
        /// </summary>
        public void AddWatchList(Common.WatchList group)
        {
            TabGroupLeaf newLeaf = m_lists.RootSequence.AddNewLeaf();
            WatchListGroup listGroup = new WatchListGroup(group.Name, new EventHandler(OnListTitleClick), 
                                        new EventHandler(OnItemSelectionChanged));

            foreach (Common.WatchListItem item in group.WatchListItems)
            {
                listGroup.InsertItem(item);
            }

            newLeaf.TabPages.Add(new TabPage(string.Empty, listGroup));

            // Keeps collapsed leaves (Space 0) at least 24 pixels tall.
            newLeaf.MinimumSize = new System.Drawing.Size(0, 24);

            for ( TabGroupLeaf leaf = m_lists.FirstLeaf(); leaf != null; leaf = m_lists.NextLeaf(leaf))
            {
                leaf.Space = 0;
            }
            newLeaf.Space = 100;
            newLeaf.ResizeBarLock = true;

            m_lists.RootSequence.Reposition();
        }

        /// <summary>
        /// Acts only when an item becomes selected; deselection also raises this event and is
        /// ignored. The item's symbol goes to the code box, exchange combo and chart.
        /// </summary>
        private void OnItemSelectionChanged(object sender, EventArgs e)
        {
            ListViewItemSelectionChangedEventArgs selection =
                                            (ListViewItemSelectionChangedEventArgs)e;

            if (selection.IsSelected)
            {
                Common.WatchListItem item = (Common.WatchListItem)selection.Item.Tag;

                tbCode.Text = item.Symbol.Code;
                cbExchange.SelectedItem = Common.ExchangeCollection.GetExchange(item.Symbol.ExchangeID);
                m_chart.CurrentSymbol = item.Symbol;

                // Exact match on the chart name: a found index applies that saved chart, and a
                // null name applies the default properties. An unknown name clears the combo
                // (index -1) and leaves the chart's properties as they were.
                int chartIndex = cbCharts.FindStringExact(item.Chart);
                cbCharts.SelectedIndex = chartIndex;

                if (chartIndex >= 0 && chartIndex < Program.SavedCharts.Count)
                {
                    m_chart.ApplyChartProperties(Program.SavedCharts[chartIndex]);
                }
                else if (item.Chart == null)
                {
                    m_chart.ApplyChartProperties(m_chart.DefaultChartProperties);
                }
            }
        }

        /// <summary>
        /// Two passes: first count leaves up to the one whose title bar was clicked, then mark only
        /// that leaf active and give it Space 100. If no title bar matches, groupIndex ends equal
        /// to the leaf count, so every leaf collapses and ActiveWatchList then returns -1.
        /// </summary>
        private void OnListTitleClick(object sender, EventArgs e)
        {
            TitleBar titleBarClicked = sender as TitleBar;

            int groupIndex = 0;
            for (TabGroupLeaf leaf = m_lists.FirstLeaf(); leaf != null; leaf = m_lists.NextLeaf(leaf))
            {
                TitleBar titleBar = (leaf.TabPages[0].Control as WatchListGroup).TitleBar;

                if (titleBar == titleBarClicked)
                {
                    break;
                }

                groupIndex++;
            }

            int groupEnumerated = 0;
            for (TabGroupLeaf leaf = m_lists.FirstLeaf(); leaf != null; leaf = m_lists.NextLeaf(leaf))
            {
                TitleBar titleBar = (leaf.TabPages[0].Control as WatchListGroup).TitleBar;

                titleBar.Active = (groupIndex == groupEnumerated);
                leaf.Space = (groupIndex == groupEnumerated) ? 100 : 0;

                groupEnumerated++;
            }

            m_lists.RootSequence.Reposition();

        }

        /// <summary>
        /// Adds Exchange objects themselves, skipping hidden ones, so SelectedItem can be cast back
        /// to Common.Exchange.
        /// </summary>
        private void BindExchangeCtrl()
        {
            cbExchange.DropDownWidth = 240;

            foreach (Common.Exchange exchange in Common.ExchangeCollection.Exchanges)
            {
                if (exchange.Visible)
                {
                    cbExchange.Items.Add(exchange);
                }
            }
        }

        /// <summary>
        /// Checks symbol, chart and exchange in that order, focusing the first missing control. It
        /// then asks for a display name and appends the new item to the active list.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (tbCode.Text.Length == 0)
            {
                MessageBox.Show("Please enter a stock symbol!");
                tbCode.Focus();
                return;
            }

            string sCode = tbCode.Text;

            if (cbCharts.SelectedIndex == -1)
            {
                MessageBox.Show("Please select a chart!");
                cbCharts.Focus();
                return;
            }

            string sChart = cbCharts.SelectedItem.ToString();

            if (cbExchange.SelectedIndex == -1)
            {
                MessageBox.Show("Please select a exchange!");
                cbExchange.Focus();
                return;
            }

            string sName;
            int exchangeID = ((Common.Exchange)cbExchange.SelectedItem).EX_ID;
            string possibleName = sCode;

            // For example, after a lookup returns code X on exchange 2, saving X with exchange 2
            // offers the looked-up name; if either value is changed, the dialog offers the code X
            // itself.
            if (m_searchResult != null && m_searchResult.Symbol.ExchangeID == exchangeID &&
                    m_searchResult.Symbol.Code == sCode)
            {
                possibleName = m_searchResult.Name;
            }
            using (UserTextInputDlg dlg = new UserTextInputDlg("New Watch List Stock", "Name:",
                possibleName, "Save", "Cancel", new UserTextInputDlg.VerificationDelegate(VerifyWatchListItemName)))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    sName = dlg.Value.Trim();     
                    // The code is stored as it appears in tbCode; it is not trimmed here.
                    Common.WatchListItem item = new Common.WatchListItem(sName, new Common.Symbol(exchangeID, sCode), sChart);
                    InsertIntoCurrentWatchList(item);
                }
            }
        }

        /// <summary>
        /// Appends to the model list and to the WatchListGroup at the same leaf index. When no list
        /// is active (-1), the item is dropped without any message.
        /// </summary>
        private void InsertIntoCurrentWatchList(Common.WatchListItem item)
        {
            int watchListIndex = ActiveWatchList;
            int groupEnumerated = 0;

            //Update the model
            if (watchListIndex != -1 && watchListIndex < Program.WatchLists.Count)
            {
                Program.WatchLists[watchListIndex].WatchListItems.Add(item);

                for (TabGroupLeaf leaf = m_lists.FirstLeaf(); leaf != null; leaf = m_lists.NextLeaf(leaf))
                {
                    if (watchListIndex == groupEnumerated)
                    {
                        WatchListGroup group = leaf.TabPages[0].Control as WatchListGroup;
                        group.InsertItem(item);
                        break;
                    }
                    groupEnumerated++;
                }
            }
        }

        /// <summary>
        /// The committed combo index is used directly as a SavedCharts index; this works because
        /// BindChartTemplatesCtrl fills both in the same order.
        /// </summary>
        private void cbCharts_SelectionChangeCommitted(object sender, EventArgs e)
        {
            int chartIndex = cbCharts.SelectedIndex;

            if (chartIndex >= 0 && chartIndex < Program.SavedCharts.Count)
            {
                m_chart.ApplyChartProperties(Program.SavedCharts[chartIndex]);
            }
        }

        /// <summary>
        /// Below 180 pixels wide the group box stays 164; otherwise it is 16 narrower than the bar,
        /// e.g. 208 gives 192. The list height is what remains after the logo, the group box, the
        /// button row and a 32 pixel margin.
        /// </summary>
        private void WatchListsBar_Resize(object sender, EventArgs e)
        {
            this.gbCurrentStock.Width = (this.Width < 180) ? 164 : this.Width - 16;

            cbExchange.Left = 8;
            cbExchange.Width = gbCurrentStock.Width - 16;

            cbCharts.Width = gbCurrentStock.Width - (24 + lbChart.Width);
            cbCharts.Left = lbChart.Right + 8;
            cbCharts.Width = gbCurrentStock.Width - (24 + lbChart.Width);

            btnSave.Left = gbCurrentStock.Width - (btnSave.Width + 8);

            m_lists.Width = gbCurrentStock.Width;

            m_lists.Height = this.Height - (this.LogoBox.Height + gbCurrentStock.Height + 32 + btnAddGroup.Height);

            btnAddGroup.Top = m_lists.Bottom + 8;
            btnDeleteGroup.Top = btnAddGroup.Top;
            btnDeleteStock.Top = btnAddGroup.Top;

            // With 16-pixel buttons and a 192 width: 192 - 64 = 128, then 128 - 32 = 96. Add Group
            // sits at 96, Delete Group at 120 and Delete Stock at 144.
            btnAddGroup.Left = m_lists.Width - (btnAddGroup.Width * 3 + 8 + 8);
            btnAddGroup.Left -= (btnAddGroup.Width + (btnAddGroup.Width/2) + 8);
            btnDeleteGroup.Left = btnAddGroup.Right + 8;
            btnDeleteStock.Left = btnDeleteGroup.Right + 8;            
        }

        /// <summary>
        /// Sends the trimmed, upper-cased code to the chart, but only once an exchange is selected.
        /// </summary>
        private void tbCode_Leave(object sender, EventArgs e)
        {
            string sCode = tbCode.Text.Trim().ToUpper();
            Common.Exchange exchange = (Common.Exchange)cbExchange.SelectedItem;

            if (exchange == null)
            {
                return;
            }

            m_chart.CurrentSymbol = new Common.Symbol(exchange.EX_ID, sCode);
        }

        /// <summary>
        /// Upper-cases each typed character as it arrives. Text that does not arrive through
        /// KeyPress keeps its case in the box; tbCode_Leave upper-cases it for the chart.
        /// </summary>
        private void tbCode_KeyPress(object sender, KeyPressEventArgs e)
        {
            //Makes the contents all upper case as we go along
            string sChar = e.KeyChar.ToString().ToUpper();

            if (sChar.Length > 0)
            {
                e.KeyChar = sChar[0];
            }
        }
       
        /// <summary>
        /// Adds the list to the model before creating its leaf, so leaf and model indices stay
        /// aligned; the new leaf becomes the active list.
        /// </summary>
        private void btnAddGroup_Click(object sender, EventArgs e)
        {                        
            using (UserTextInputDlg dlg = new UserTextInputDlg("New Watch List", "Name:",
                "My Watch List", "Create", "Cancel", new UserTextInputDlg.VerificationDelegate(VerifyWatchListName)))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {                
                    Common.WatchList group = new Common.WatchList(dlg.Value.Trim());
                    Program.WatchLists.Add(group);
                    AddWatchList(group);
                }            
            }
        }

        /// <summary>
        /// A name is accepted only when, after trimming, it is non-blank, uses letters, digits,
        /// spaces, '_' or '-', and differs from every existing list name (case-sensitive). A format
        /// failure and a duplicate each show their own message.
        /// </summary>
        private bool VerifyWatchListName(string name)
        {
            bool goodName = false;
            bool nameExists = false;

            name = name.Trim();
            
            if (name.Length > 0)
            {
                Regex r = new Regex("^[a-zA-Z0-9 _-]*$");

                if (r.IsMatch(name))
                {
                    //check for uniqueness - no need for dirty flag here.
                    foreach (Common.WatchList group in Program.WatchLists)
                    {
                        if (group.Name == name)
                        {
                            nameExists = true;                            
                            goodName = false;
                            break;
                        }
                    }

                    if (nameExists == false)
                    {
                        goodName = true;
                    }
                }
            }

            if ( goodName == false && nameExists == false)
            {
                MessageBox.Show("Sorry, watch list names can not be blank and may only contain letters, numbers, spaces, dashes (-) and underscore (_).");
            }
            else if (goodName == false)
            {
                if (nameExists == true)
                {
                    MessageBox.Show("Sorry a watch list with that name already exists!");
                }
            }

            return goodName;

        }

        /// <summary>
        /// Item names also allow '.' and '^', and are not checked for uniqueness within a list.
        /// </summary>
        private bool VerifyWatchListItemName(string name)
        {
            bool bGoodName = false;

            name = name.Trim();

            if (name.Length > 0)
            {
                Regex r = new Regex(@"^[a-zA-Z0-9 _\-.\^]*$");

                if (r.IsMatch(name))
                {
                    bGoodName = true;
                }
            }

            if (bGoodName == false)
            {
                MessageBox.Show("Sorry, names can not be blank and may only contain letters, numbers, spaces, '-', '_', '.' and '^'.");
            }

            return bGoodName;
        }

        /// <summary>
        /// The getter returns the index of the first leaf with Space 100, or -1 when none is
        /// expanded. The setter expands the leaf at the given index and collapses the rest. A value
        /// past the last leaf collapses them all, and a negative value only repositions.
        /// </summary>
        public int ActiveWatchList
        {
            get
            {
                int iSelected = 0;
                bool bFoundSelected = false;
                for (TabGroupLeaf leaf = m_lists.FirstLeaf(); leaf != null; leaf = m_lists.NextLeaf(leaf))
                {
                    if (leaf.Space == 100)
                    {
                        bFoundSelected = true;
                        break;
                    }
                    iSelected++;
                }

                if (!bFoundSelected)
                {
                    iSelected = -1;
                }
                return iSelected;
            }
            set
            {
                if (value >= 0)
                {
                    int iCursor = 0;
                    for (TabGroupLeaf leaf = m_lists.FirstLeaf(); leaf != null; leaf = m_lists.NextLeaf(leaf))
                    {                        
                        if (iCursor == value)
                        {
                            leaf.Space = 100;
                        }
                        else
                        {
                            leaf.Space = 0;
                        }

                        iCursor++;
                    }
                }
                m_lists.RootSequence.Reposition();
            }
        }

        /// <summary>
        /// After confirmation, removes the model list and the leaf at the same index. It then
        /// activates the previous list, or the new first list when index 0 was removed. For
        /// example, deleting index 2 activates 1, and deleting index 0 activates the list that
        /// moves into 0. The loop breaks with groupEnumerated equal to the deleted index, which the
        /// step back relies on.
        /// </summary>
        private void btnDeleteGroup_Click(object sender, EventArgs e)
        {
            int watchListIndex = ActiveWatchList;
            int groupEnumerated = 0;

            //Update the model
            if (watchListIndex != -1 && watchListIndex < Program.WatchLists.Count)
            {
                string watchListName = "'" + Program.WatchLists[watchListIndex].Name + "'";

                if (MessageBox.Show("Are you sure you wish to delete " + watchListName +
                    "?\nAll items in " + watchListName + " will be removed.","Delete Watch List",MessageBoxButtons.YesNo)
                   == DialogResult.Yes)                    
                {
                    Program.WatchLists.RemoveAt(watchListIndex);

                    for (TabGroupLeaf leaf = m_lists.FirstLeaf(); leaf != null; leaf = m_lists.NextLeaf(leaf))
                    {
                        if (watchListIndex == groupEnumerated)
                        {
                            m_lists.RootSequence.Remove(leaf);
                            break;
                        }
                        groupEnumerated++;
                    }

                    //Find another tab group to be active
                    if ((groupEnumerated - 1) >= 0)
                    {
                        groupEnumerated--;
                    }

                    ActiveWatchList = groupEnumerated;

                    m_lists.RootSequence.Reposition();
                }
            }

            
        }

        /// <summary>
        /// Returns the WatchListGroup of the expanded leaf, or null when no list is active.
        /// </summary>
        private WatchListGroup GetActiveWatchListGroup()
        {
            WatchListGroup activeList = null;

            int watchListIndex = ActiveWatchList;
            int groupEnumerated = 0;

            if (watchListIndex != -1)
            {
                for (TabGroupLeaf leaf = m_lists.FirstLeaf(); leaf != null; leaf = m_lists.NextLeaf(leaf))
                {
                    if (watchListIndex == groupEnumerated)
                    {
                        activeList = leaf.TabPages[0].Control as WatchListGroup;
                        break;
                    }
                    groupEnumerated++;
                }
            }

            return activeList;
        }        

        /// <summary>
        /// Requires exactly one selected row; the row's Tag supplies the model item, so the
        /// ListView row and the entry in Program.WatchLists are removed together.
        /// </summary>
        private void btnDeleteStock_Click(object sender, EventArgs e)
        {
            int watchListIndex = ActiveWatchList;
            int groupEnumerated = 0;

            //Update the model
            if (watchListIndex != -1 && watchListIndex < Program.WatchLists.Count)
            {
                for (TabGroupLeaf leaf = m_lists.FirstLeaf(); leaf != null; leaf = m_lists.NextLeaf(leaf))
                {
                    if (watchListIndex == groupEnumerated)
                    {
                        WatchListGroup group = leaf.TabPages[0].Control as WatchListGroup;

                        if (group.ListCtrl.SelectedIndices.Count == 1)
                        {
                            ListViewItem deletedItem = group.ListCtrl.SelectedItems[0];
                            Common.WatchListItem item = deletedItem.Tag as Common.WatchListItem;
                            string itemName = "'" + item.Name + "'";
                            itemName = "Delete " + itemName + "?";

                            if (MessageBox.Show(itemName, "Delete Stock",
                                MessageBoxButtons.YesNo) == DialogResult.Yes)
                            {
                                group.ListCtrl.Items.Remove(deletedItem);
                                Program.WatchLists[watchListIndex].WatchListItems.Remove(item);
                            }
                        }
                        else
                        {
                            MessageBox.Show("Please select a stock to delete first!");
                        }
                        break;
                    }
                    groupEnumerated++;
                }
            }
        }

        /// <summary>
        /// Moves the selection in the active list, which raises OnItemSelectionChanged; does
        /// nothing when no list is active.
        /// </summary>
        public void PreviousStock()
        {
            WatchListGroup activeList = GetActiveWatchListGroup();

            if (activeList != null)
            {
                activeList.SelectPreviousStock();
            }
        }

        public void NextStock()
        {
            WatchListGroup activeList = GetActiveWatchListGroup();

            if (activeList != null)
            {
                activeList.SelectNextStock();
            }
        }

        /// <summary>
        /// Only for MetaStock: opens the stock finder on the data source's base directory. A chosen
        /// symbol fills the exchange and code controls and is applied to the chart. The result is
        /// also kept in m_searchResult for btnSave_Click.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            if (Program.Settings.DataSource.Name == "MetaStock")
            {
                using (Common.FindStockDlg dlg = new Common.FindStockDlg (
                    Program.Settings.DataSource.BaseDirectory, false))
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        m_searchResult = dlg.SelectedSymbol;

                        if (m_searchResult != null )
                        {                        
                            cbExchange.SelectedItem = Common.ExchangeCollection.GetExchange(m_searchResult.Symbol.ExchangeID);
                            tbCode.Text = m_searchResult.Symbol.Code;
                            m_chart.CurrentSymbol = m_searchResult.Symbol;                        
                        }
                    }                
                }
            }
        }
    }
}
