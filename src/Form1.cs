/*
 * Builds the main window. The chart fills the client area, a 220-pixel left panel holds three side
 * bars with one visible at a time, and the toolbar and menu sit above them. Settings, charts and
 * watch lists are loaded before any control is made and saved when the window closes. Toolbar
 * buttons switch bars, step through watch-list stocks, toggle level lines by type, or create a
 * label to place on the chart. OnLoad starts a background thread running BackgroundTasks, and
 * OnFormClosing asks it to stop.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using ELRIVIK.Common;
using WelneZa.OnlineUtils.HelpBuilder;

namespace ELRIVIK
{
    /// <summary>
    /// The main window: the chart, its three side bars, the toolbar and the menus
    /// </summary>
    public class Form1 : Form
    {
        private ChartControl m_chart;
        private Panel m_barPanel;
        private WatchListsBar m_watchListsBar;
        private ChartDesignBar m_chartDesignBar;
        private DrawingToolsBar m_drawingToolsBar;
        private ToolStrip m_toolBar;
        private MenuStrip m_menu;
        private ToolStripMenuItem m_helpMenu;
        private BackgroundTasks m_tasks;

        public Form1()
        {
            // the bars read these when they are made
            Program.LoadSettings();
            Program.LoadCharts();
            Program.LoadWatchLists();

            // The toolbar and menus are filled afterwards because their handlers refer to the
            // chart and bars that InitializeComponent creates.
            InitializeComponent();
            BuildToolBar();
            BuildMenus();
        }

        /// <summary>
        /// Controls are added fill-first because WinForms docks the last-added control first. The
        /// menu and toolbar take the top, the panel takes the left, and the chart fills what is
        /// left. Setting Chart on each bar subscribes it to the chart's ChartChanged event.
        /// </summary>
        private void InitializeComponent()
        {
            Text = "TradingLevels Charting";
            Size = new System.Drawing.Size(1024, 720);

            m_chart = new ChartControl();
            m_chart.Dock = DockStyle.Fill;
            m_chart.CurrentSymbol = Program.DefaultSymbol;

            m_watchListsBar = new WatchListsBar();
            m_chartDesignBar = new ChartDesignBar();
            m_drawingToolsBar = new DrawingToolsBar();
            m_barPanel = new Panel();
            m_barPanel.Dock = DockStyle.Left;
            m_barPanel.Width = 220;
            foreach (TLBar bar in new TLBar[] { m_watchListsBar, m_chartDesignBar, m_drawingToolsBar })
            {
                bar.Dock = DockStyle.Fill;
                m_barPanel.Controls.Add(bar);
                bar.Chart = m_chart;
            }
            ShowBar(m_watchListsBar);

            m_toolBar = new ToolStrip();
            m_toolBar.Name = "m_toolBar";
            m_menu = new MenuStrip();
            m_menu.Name = "m_menu";

            Controls.Add(m_chart);
            Controls.Add(m_barPanel);
            Controls.Add(m_toolBar);
            Controls.Add(m_menu);
            MainMenuStrip = m_menu;
        }

        /// <summary>
        /// Buttons appear in the order added. Separators split them into bar, stock, level, label
        /// and wave groups.
        /// </summary>
        private void BuildToolBar()
        {
            AddButton(AppIconImageIndexes.WATCH, "Watch lists", delegate { ShowBar(m_watchListsBar); });
            AddButton(AppIconImageIndexes.LAYOUT, "Chart design", delegate { ShowBar(m_chartDesignBar); });
            AddButton(AppIconImageIndexes.DRAW_TOOL, "Drawing tools", delegate { ShowBar(m_drawingToolsBar); });
            m_toolBar.Items.Add(new ToolStripSeparator());
            AddButton(AppIconImageIndexes.PREVIOUS_STOCK, "Previous stock", delegate { m_watchListsBar.PreviousStock(); });
            AddButton(AppIconImageIndexes.NEXT_STOCK, "Next stock", delegate { m_watchListsBar.NextStock(); });
            m_toolBar.Items.Add(new ToolStripSeparator());
            AddLevelsButton(AppIconImageIndexes.MAJOR_LEVELS, "Major trading levels", typeof(MajorTradingLevel));
            AddLevelsButton(AppIconImageIndexes.MEDIUM_LEVELS, "Medium trading levels", typeof(MediumTradingLevel));
            AddLevelsButton(AppIconImageIndexes.MINOR_LEVELS, "Minor trading levels", typeof(MinorTradingLevel));
            AddLevelsButton(AppIconImageIndexes.SUB_MINOR_LEVELS, "Sub-minor trading levels", typeof(SubMinorTradingLevel));
            AddLevelsButton(AppIconImageIndexes.SPECIAL_LEVELS, "Special 72 levels", typeof(SpecialNumbersLevel));
            m_toolBar.Items.Add(new ToolStripSeparator());
            AddLabelButton(AppIconImageIndexes.LABEL_TL, "Major TL label", delegate(TLIcons icon) { icon.InitMajorTL(); });
            AddLabelButton(AppIconImageIndexes.LABEL_ML, "Medium ML label", delegate(TLIcons icon) { icon.InitMediumTL(); });
            AddLabelButton(AppIconImageIndexes.LABEL_MTL, "Minor mTL label", delegate(TLIcons icon) { icon.InitMinorTL(); });
            AddLabelButton(AppIconImageIndexes.LABEL_SL, "Sub-minor label", delegate(TLIcons icon) { icon.InitSubMinorTL(); });
            AddLabelButton(AppIconImageIndexes.LABEL_72, "Special 72 label", delegate(TLIcons icon) { icon.InitSpecialTL(); });
            m_toolBar.Items.Add(new ToolStripSeparator());
            // ewType copies n so that each delegate captures its own value rather than the shared
            // loop variable, which would be 12 by the time any button is clicked.
            for (int n = 0; n < 12; n++)
            {
                int ewType = n;
                AddButton(AppIconImageIndexes.EW01 + n, "Elliott wave label " + (n + 1), delegate
                {
                    // Each click creates a new EWIcons of that type and calls EWIconsRun on it
                    // before handing it to the chart.
                    EWIcons icon = new EWIcons(ewType);
                    icon.EWIconsRun();
                    m_chart.PlaceObject(icon);
                });
            }
        }

        /// <summary>
        /// The enum value is cast to int to index Program.AppIcons.Images. The button is returned
        /// so callers can change it further.
        /// </summary>
        private ToolStripButton AddButton(AppIconImageIndexes icon, string tip, EventHandler click)
        {
            ToolStripButton button = new ToolStripButton(Program.AppIcons.Images[(int)icon]);
            button.ToolTipText = tip;
            button.Click += click;
            m_toolBar.Items.Add(button);
            return button;
        }

        private void AddLevelsButton(AppIconImageIndexes icon, string tip, Type levelType)
        {
            // With CheckOnClick, Checked flips before Click fires, so levelsButton_Click reads the
            // new state. The Tag holds the level type to show or hide.
            ToolStripButton button = AddButton(icon, tip, new EventHandler(levelsButton_Click));
            button.CheckOnClick = true;
            button.Tag = levelType;
        }

        private void levelsButton_Click(object sender, EventArgs e)
        {
            ToolStripButton button = (ToolStripButton)sender;
            m_chart.ShowLines((Type)button.Tag, button.Checked);
        }

        /// <summary>
        /// A button whose label, made by its Init method, is placed on the chart at the next click
        /// </summary>
        private void AddLabelButton(AppIconImageIndexes icon, string tip, Action<TLIcons> init)
        {
            // A new TLIcons is made on each click, so every placed label is a separate object.
            AddButton(icon, tip, delegate
            {
                TLIcons label = new TLIcons();
                init(label);
                m_chart.PlaceObject(label);
            });
        }

        private void ShowBar(TLBar shown)
        {
            // Hides every control in the panel except the given one. The panel holds only the
            // three bars.
            foreach (Control bar in m_barPanel.Controls)
            {
                bar.Visible = (bar == shown);
            }
        }

        private void BuildMenus()
        {
            ToolStripMenuItem fileMenu = new ToolStripMenuItem("&File");
            fileMenu.DropDownItems.Add("E&xit", null, delegate { Close(); });

            ToolStripMenuItem listsMenu = new ToolStripMenuItem("&Watch Lists");
            listsMenu.DropDownItems.Add("&Update Published Watch Lists", null, delegate { UpdatePublishedWatchLists(); });

            m_helpMenu = new ToolStripMenuItem("&Help");
            m_helpMenu.DropDownItems.Add(new ToolStripSeparator());
            m_helpMenu.DropDownItems.Add("&Exchanges", null, delegate { ExchangeCollection.Report(); });
            HelpMenuBuilder builder = new HelpMenuBuilder("No help available");
            // The help items are read from Help.xml under Program.BaseURL when the window is
            // built.
            builder.LoadFromUrl(Program.BaseURL + @"ELRIVIK\Help\Help.xml");
            builder.BuildMenu(m_helpMenu, 0);

            m_menu.Items.AddRange(new ToolStripItem[] { fileMenu, listsMenu, m_helpMenu });
        }

        /// <summary>
        /// Downloads the published watch lists into the watch lists bar and the local cache,
        /// or reads them from the cache when the site can not be reached
        /// </summary>
        private void UpdatePublishedWatchLists()
        {
            WatchListReferenceCollection published = new WatchListReferenceCollection();
            string cache = Program.DataRoot + @"\Cache\";
            if (published.LoadFromUrl(Program.BaseURL + @"ELRIVIK\WatchLists\", "WatchLists.xml", true))
            {
                // A successful download refreshes the cache file, so the last good copy is what a
                // later offline call reads.
                published.WriteToFile(cache, "WatchLists.xml", false, true);
            }
            else
            {
                published.ReadFromFile(cache, "WatchLists.xml", true);
            }

            foreach (WatchListReference reference in published)
            {
                WatchList list = new WatchList(reference.Name);
                list.WatchListRef = reference;
                list.WatchListItems = reference.WatchListItems;
                // Lists are matched by name. A published list replaces the existing list of the
                // same name at its position, and new names are appended. Lists not in the
                // published set are kept.
                int index = Program.WatchLists.FindIndex(delegate(WatchList old) { return old.Name == list.Name; });
                if (index >= 0)
                {
                    Program.WatchLists[index] = list;
                }
                else
                {
                    Program.WatchLists.Add(list);
                }
            }
            // The bar is reloaded after the merge so that it shows the replaced and added lists.
            m_watchListsBar.LoadWatchLists();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The credentials come from the settings loaded in the constructor.
            m_tasks = new BackgroundTasks(Program.Settings.UserName, Program.Settings.Password, this);
            Thread worker = new Thread(new ThreadStart(m_tasks.DoWork));
            // As a background thread, the worker does not keep the process alive after the window
            // closes.
            worker.IsBackground = true;
            worker.Start();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Asks the worker to stop, then writes settings, charts and watch lists back before
            // the base class raises FormClosing.
            m_tasks.RequestStop();
            Program.SaveSettings();
            Program.SaveCharts();
            Program.SaveWatchLists();
            base.OnFormClosing(e);
        }
    }
}
