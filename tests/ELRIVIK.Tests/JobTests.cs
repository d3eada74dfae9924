/*
 * Drives each of the program's jobs end to end through its main window. Each test prepares data
 * files or settings, opens Form1 or one of its parts, and then works the controls. It clicks
 * buttons, sets combo boxes or calls private handlers by name through the shared Support helpers.
 * It then checks the chart, the saved lists and the dialog texts that result. The Program
 * collection keeps these tests from running in parallel with others in that collection, which
 * matters because they all change Program's static settings, saved charts and watch lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using Easychart.Finance;
using Easychart.Finance.Objects;
using Easychart.Finance.Win;
using ELRIVIK.Common;
using Xunit;
using static ELRIVIK.Tests.Support;

namespace ELRIVIK.Tests
{
    /// <summary>
    /// One test for each of the program's jobs, through the main window as the program joins its parts
    /// </summary>
    [Collection("Program")]
    public class JobTests
    {
        /// <summary>
        /// Finds the chart control inside the main window. The tests read its symbol, areas, skin,
        /// cycle and drawn objects.
        /// </summary>
        private static ChartWinControl ChartOf(Form1 form)
        {
            return Find<ChartWinControl>(form);
        }

        /// <summary>
        /// Toolbar buttons are found by tooltip text. First throws when no button has that tip, so
        /// a renamed tip fails the test at once rather than clicking the wrong button.
        /// </summary>
        private static ToolStripButton ToolButton(Form1 form, string tip)
        {
            return Find<ToolStrip>(form, "m_toolBar").Items.OfType<ToolStripButton>().First(b => b.ToolTipText == tip);
        }

        /// <summary>
        /// Invokes the chart's protected OnMouseDown directly with a left-button event, so no real
        /// mouse input or screen position is needed. clicks is the click count carried in the event
        /// args.
        /// </summary>
        private static void ClickChart(ChartWinControl chart, int x, int y, int clicks)
        {
            Call(chart, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, clicks, x, y, 0));
        }

        [Fact]
        public void Start_MovesOldSettingsChecksVersionAndOpensOnDefaultSymbol()
        {
            // The test site is used and saved data is cleared, so start-up finds no settings of
            // its own in the current data root.
            UseSite();
            ResetData();
            // A folder named like an earlier version, beside the current local app data folder.
            // Start-up is expected to take its settings and then remove the folder, as the last
            // assert checks.
            string oldFolder = Application.LocalUserAppDataPath + @"\..\1.0.8.2\";
            Directory.CreateDirectory(oldFolder);
            File.WriteAllText(oldFolder + "Settings.xml", "<Settings UserName=\"old\" Password=\"\"><DataSource Name=\"Yahoo\" /></Settings>");
            File.WriteAllText(Path.Combine(oldFolder, "Charts.xml"), "<ArrayOfChartProperties />");
            // An empty chart list is also written in the current data root, so charts files exist
            // in both the old and the current place.
            File.WriteAllText(Program.DataRoot + @"\Charts.xml", "<ArrayOfChartProperties />");

            string shown = null;
            string user = null;
            // Main runs its own message loop and returns only after its window closes. This
            // WinForms timer ticks every 100 ms on that loop, waits until the main window is
            // visible, records what it shows, and then closes it so Main can return.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                Form1 main = OpenForms().OfType<Form1>().FirstOrDefault();
                if (main != null && main.Visible)
                {
                    timer.Stop();
                    // Recorded as the symbol followed by the comma-joined area names, so one
                    // string checks both the default symbol and the default areas.
                    shown = ChartOf(main).Symbol + " " + string.Join(",", ChartOf(main).Areas.Select(a => a.Name));
                    user = Program.Settings.UserName;
                    main.Close();
                }
            };
            timer.Start();
            // Main is private and static, so it is reached by reflection. The version check, the
            // settings move and the main window all run inside this call.
            List<string> seen = Dialogs(() => typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null));

            // A normal start raises no dialog at all, including none from the version check or the
            // settings move.
            Assert.Empty(seen);
            Assert.Equal("CBA.AX MAIN,VOLUME", shown);
            // The user name comes from the old folder's settings, which shows that they were moved
            // in.
            Assert.Equal("old", user);
            Assert.False(Directory.Exists(oldFolder));
        }

        [Fact]
        public void SettingsChartsAndWatchListsLoadAtStartAndSaveAtClose()
        {
            Form1 form = OpenMainWindow();
            // Changes are made to the live static data while the window is open. Closing the
            // window is what saves them, and a fresh Form1 loads them again.
            Program.Settings.DataSource.BaseDirectory = "/data/metastock";
            ChartProperties chart = new ChartProperties();
            chart.Name = "Kept chart";
            Program.SavedCharts.Add(chart);
            Program.WatchLists.Add(new WatchList("Kept list"));
            form.Close();

            form = new Form1();
            Assert.Equal("/data/metastock", Program.Settings.DataSource.BaseDirectory);
            Assert.Equal("Kept chart", Program.SavedCharts.Single().Name);
            // The default list is created ahead of any loaded one, so the saved list comes back
            // second.
            Assert.Equal(new[] { "My Watch List", "Kept list" }, Program.WatchLists.Select(l => l.Name));
            form.Dispose();
        }

        [Fact]
        public void Chart_ShowsTheCsvBarsOfTheSymbolOrSaysTheCodeCannotBeLoaded()
        {
            UseSite();
            ResetData();
            // Each row of values is read back, per the asserts below, as close, low, high, open
            // and volume. For example, the first row gives close 10, low 9, high 11, open 9.5 and
            // volume 1000.
            WriteBars("TST.AX", new[] { 10.0, 9, 11, 9.5, 1000 }, new[] { 12.0, 10, 12.5, 10, 2000 });
            ChartControl chart = new ChartControl();
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // The symbol is loaded under German culture, where the decimal separator is a comma.
            // The exact values below therefore show that parsing does not follow the current
            // culture. The culture is restored in finally so later tests are unaffected.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                // Exchange 13 adds the .AX suffix, as the file name written above and the error
                // text below both show.
                chart.CurrentSymbol = new Symbol(13, "TST");
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
            ChartWinControl win = Find<ChartWinControl>(chart);
            Assert.Equal(new[] { 10.0, 12.0 }, win.DataProvider["CLOSE"]);
            Assert.Equal(new[] { 9.0, 10.0 }, win.DataProvider["LOW"]);
            Assert.Equal(new[] { 11.0, 12.5 }, win.DataProvider["HIGH"]);
            Assert.Equal(new[] { 9.5, 10.0 }, win.DataProvider["OPEN"]);
            Assert.Equal(new[] { 1000.0, 2000.0 }, win.DataProvider["VOLUME"]);

            // A code with no csv file gives one message box, answered with OK, and leaves the
            // provider with no bars.
            List<string> seen = Dialogs(() => chart.CurrentSymbol = new Symbol(13, "NONE"), Press("OK"));
            Assert.Equal("NONE.AX can not be loaded.  Please check that you have entered a valid stock code.", seen.Single());
            Assert.Equal(0, win.DataProvider.Count);
        }

        [Fact]
        public void ChartDesignBar_EditsAreasSkinCycleBarTypeAndTemplates()
        {
            Form1 form = OpenMainWindow();
            // The design bar is opened from its toolbar button before it is looked up.
            ToolButton(form, "Chart design").PerformClick();
            ChartDesignBar design = Find<ChartDesignBar>(form);
            // The watch lists bar keeps its own list of chart templates. It is checked below to
            // follow the saves and deletes made in the design bar.
            ComboBox watchCharts = Find<ComboBox>(Find<WatchListsBar>(form), "cbCharts");
            ChartWinControl chart = ChartOf(form);
            ListBox areas = Find<ListBox>(design, "chartAreas");
            ListBox templates = Find<ListBox>(design, "lbCharts");

            // Adding an area asks for its formula name in a text dialog. DoEvents lets the queued
            // list refresh run before the list is read.
            Dialogs(() => Click(design, "btnAddArea"), Enter("tbValue", "RSI", "btnOK"));
            Application.DoEvents();
            Assert.Equal(new[] { "MAIN", "VOLUME", "RSI" }, areas.Items.Cast<string>());
            // Moving the third area up swaps it with the second in the chart, and the selection
            // follows the moved item to index 1.
            areas.SelectedIndex = 2;
            Click(design, "btnMoveUp");
            Application.DoEvents();
            Assert.Equal(new[] { "MAIN", "RSI", "VOLUME" }, chart.Areas.Select(a => a.Name));
            Assert.Equal(1, areas.SelectedIndex);
            // Editing renames the selected area in place, so the name at index 1 changes and the
            // order stays.
            Dialogs(() => Click(design, "btnEditArea"), Enter("tbValue", "MACD", "btnOK"));
            Assert.Equal("MACD", chart.Areas[1].Name);
            // Delete removes the selected area, the renamed one at index 1, leaving the two
            // default areas.
            Click(design, "btnDeleteArea");
            Assert.Equal(new[] { "MAIN", "VOLUME" }, chart.Areas.Select(a => a.Name));

            Find<ComboBox>(design, "cbChartSkin").SelectedItem = "Black";
            // Setting SelectedItem from code does not raise SelectionChangeCommitted, which fires
            // only on a user change, so each handler is called by name after its box is set.
            Call(design, "cbChartSkin_SelectionChangeCommitted", null, EventArgs.Empty);
            Find<ComboBox>(design, "cbCycle").SelectedItem = "Week";
            Call(design, "cbCycle_SelectionChangeCommitted", null, EventArgs.Empty);
            Find<ComboBox>(design, "cbBarType").SelectedItem = "OHLCBars";
            Call(design, "cbBarType_SelectionChangeCommitted", null, EventArgs.Empty);
            Assert.Equal("Black Week1 OHLCBars", chart.Skin + " " + chart.Cycle + " " + chart.StockRenderType);

            // The saved template records its name, the area names, the area heights as percents
            // (here 75 and 25), the skin, the cycle and the bar type.
            Dialogs(() => Click(design, "btnSaveAs"), Enter("tbValue", "Weekly", "btnOK"));
            ChartProperties saved = Program.SavedCharts.Single();
            Assert.Equal("Weekly MAIN,VOLUME 75;25 Black Week1 OHLCBars", string.Join(" ", saved.Name,
                string.Join(",", saved.FormulaAreas), saved.AreaPercents, saved.Skin, saved.Cycle, saved.BarType));
            Assert.Equal("Weekly", templates.Items.Cast<string>().Single());
            Assert.Equal("Weekly", watchCharts.Items.Cast<string>().Single());

            ChartControl control = Find<ChartControl>(form);
            // Resetting to the defaults first shows that selecting the template, not leftover
            // state, is what brings back Black, Week1 and OHLC bars.
            control.ApplyChartProperties(control.DefaultChartProperties);
            Assert.Equal(StockRenderType.Candle, chart.StockRenderType);
            templates.SelectedIndex = 0;
            Assert.Equal("Black Week1 OHLCBars", chart.Skin + " " + chart.Cycle + " " + chart.StockRenderType);

            // Delete asks for confirmation by name. On Yes it empties the saved charts and both
            // template lists.
            List<string> seen = Dialogs(() => Click(design, "btnDeleteChart"), Press("Yes"));
            Assert.Equal("Are you sure you wish to delete 'Weekly'?", seen.Single());
            Assert.Empty(Program.SavedCharts);
            Assert.Empty(templates.Items);
            Assert.Empty(watchCharts.Items);
            form.Close();
        }

        [Fact]
        public void WatchListsBar_KeepsListsAndStocksAndChartsThePickedOne()
        {
            // Bars are written for both codes so that each can be charted without an error
            // message.
            WriteBars("WBC.AX", new[] { 30.0, 29, 31, 30, 100 });
            WriteBars("NAB.AX", new[] { 40.0, 39, 41, 40, 100 });
            Form1 form = OpenMainWindow();
            WatchListsBar watch = Find<WatchListsBar>(form);
            ChartControl chart = Find<ChartControl>(form);
            TextBox code = Find<TextBox>(watch, "tbCode");
            ComboBox exchange = Find<ComboBox>(watch, "cbExchange");
            // A fresh start has one default list. The exchange box lists three exchanges, with the
            // default code's exchange selected.
            Assert.Equal("My Watch List", Program.WatchLists.Single().Name);
            Assert.Equal(new[] { "Australian Securities Exchange", "New Zealand Exchange", "New York Stock Exchange" },
                exchange.Items.Cast<Exchange>().Select(x => x.ToString()));
            Assert.Equal("CBA 13", code.Text + " " + ((Exchange)exchange.SelectedItem).EX_ID);

            // The key-press handler upper-cases the typed character in the event args themselves.
            KeyPressEventArgs key = new KeyPressEventArgs('w');
            Call(watch, "tbCode_KeyPress", code, key);
            Assert.Equal('W', key.KeyChar);
            // Leaving the code box trims and upper-cases the text, so "wbc " becomes WBC, and that
            // symbol is charted.
            code.Text = "wbc ";
            Call(watch, "tbCode_Leave", code, EventArgs.Empty);
            Assert.Equal("WBC", chart.CurrentSymbol.Code);

            Dialogs(() => Click(watch, "btnAddGroup"), Enter("tbValue", "Banks", "btnOK"));
            Assert.Equal(new[] { "My Watch List", "Banks" }, Program.WatchLists.Select(l => l.Name));
            // The newly added list becomes the active one, at index 1.
            Assert.Equal(1, watch.ActiveWatchList);

            // A template with its own skin is used, so that charting a watch list item shows
            // whether the item's template is applied.
            ChartProperties template = chart.DefaultChartProperties;
            template.Name = "Ocean";
            template.Skin = "Ocean";
            Program.SavedCharts.Add(template);
            chart.OnChartTemplatesChanged();
            Find<ComboBox>(watch, "cbCharts").SelectedIndex = 0;
            // Each code is saved to the active list under a name entered in the dialog. The item
            // is shown as that name followed by the code in brackets.
            foreach (string stock in new[] { "WBC", "NAB" })
            {
                code.Text = stock;
                Dialogs(() => Click(watch, "btnSave"), Enter("tbValue", stock + " bank", "btnOK"));
            }
            Assert.Equal(new[] { "WBC bank (WBC)", "NAB bank (NAB)" }, Program.WatchLists[1].WatchListItems.Select(i => i.ToString()));
            // The chart is reset to defaults so that the next step can show the item's template
            // being applied.
            chart.ApplyChartProperties(chart.DefaultChartProperties);

            // The first Next stock charts the first item with its saved template, so the skin
            // becomes Ocean.
            ToolButton(form, "Next stock").PerformClick();
            Assert.Equal("WBC Ocean", chart.CurrentSymbol.Code + " " + chart.Skin);
            // Two more steps over a two-item list still end on the second item, so Next stops at
            // the end of the list rather than wrapping.
            ToolButton(form, "Next stock").PerformClick();
            ToolButton(form, "Next stock").PerformClick();
            Assert.Equal("NAB", chart.CurrentSymbol.Code);
            ToolButton(form, "Previous stock").PerformClick();
            Assert.Equal("WBC", chart.CurrentSymbol.Code);

            // Delete asks about the current item by its name and removes only that item.
            List<string> seen = Dialogs(() => Click(watch, "btnDeleteStock"), Press("Yes"));
            Assert.Equal("Delete 'WBC bank'?", seen.Single());
            Assert.Equal("NAB bank", Program.WatchLists[1].WatchListItems.Single().Name);
            // Deleting the active list leaves the default list and removes the list's tab, so one
            // tab remains.
            Dialogs(() => Click(watch, "btnDeleteGroup"), Press("Yes"));
            Assert.Equal("My Watch List", Program.WatchLists.Single().Name);
            Assert.Equal(1, Find<TabbedGroups>(watch).RootSequence.Count);
            form.Close();
        }

        [Fact]
        public void FindStock_ListsMetaStockMasterFilesOfVisibleExchanges()
        {
            // A temporary data folder with one subfolder per exchange, each holding its own master
            // file.
            string data = Path.Combine(Path.GetTempPath(), "elrivik-metastock");
            WriteMaster(Path.Combine(data, "ASX"), "BHP GROUP", "BHP", "RIO TINTO LIMITED", "RIO");
            // The index folder also gets a master file, yet its entry is absent from the list
            // checked below, which holds only the two entries from the first folder.
            WriteMaster(Path.Combine(data, "Indices"), "ASX 200", "XJO");
            WriteBars("CBA", new[] { 100.0, 99, 101, 100, 100 });
            WriteBars("RIO", new[] { 120.0, 119, 121, 120, 100 });
            // The data source is set before the window opens, so the search reads this folder.
            Form1 form = OpenMainWindow(s => { s.DataSource.Name = "MetaStock"; s.DataSource.BaseDirectory = data; });
            WatchListsBar watch = Find<WatchListsBar>(form);

            List<string> rows = null;
            List<string> all = null;
            // The handler reads the full list, then filters by a lower-case fragment, picks the
            // first remaining row and confirms the dialog.
            Dialogs(() => Click(watch, "btnSearch"), delegate(Form dlg)
            {
                ListView stocks = Find<ListView>(dlg, "lvStocks");
                all = stocks.Items.Cast<ListViewItem>().Select(i => i.Text).ToList();
                Find<TextBox>(dlg, "tbFilter").Text = "tinto";
                rows = stocks.Items.Cast<ListViewItem>().Select(i => i.Text).ToList();
                stocks.Items[0].Selected = true;
                Click(dlg, "btnOK");
            });
            // Rows show code, name and folder. Names are cut to 16 characters by WriteMaster, so
            // the 17-character name loses its last letter.
            Assert.Equal(new[] { "BHP - BHP GROUP (ASX)", "RIO - RIO TINTO LIMITE (ASX)" }, all);
            // The lower-case filter matched an upper-case name, so filtering ignores case.
            Assert.Equal(new[] { "RIO - RIO TINTO LIMITE (ASX)" }, rows);
            Assert.Equal("RIO", Find<TextBox>(watch, "tbCode").Text);
            Assert.Equal("RIO", ChartOf(form).Symbol);
            form.Close();
        }

        /// <summary>
        /// Builds a master file of fixed 53-byte records. The first record is left unwritten. Each
        /// name and symbol pair fills the next record: the name is cut or padded to 16 ASCII bytes
        /// at offset 7, and the symbol is padded to 14 bytes at offset 36. For two pairs the array
        /// is 53 × 3 = 159 bytes.
        /// </summary>
        private static void WriteMaster(string folder, params string[] nameSymbolPairs)
        {
            byte[] master = new byte[53 * (nameSymbolPairs.Length / 2 + 1)];
            for (int i = 0; i < nameSymbolPairs.Length; i += 2)
            {
                // i steps by 2, so i / 2 is the pair index, and adding 1 skips the first record.
                // Pair 0 starts at byte 53 and pair 1 at byte 106.
                int record = 53 * (i / 2 + 1);
                System.Text.Encoding.ASCII.GetBytes(nameSymbolPairs[i].PadRight(16).Substring(0, 16)).CopyTo(master, record + 7);
                System.Text.Encoding.ASCII.GetBytes(nameSymbolPairs[i + 1].PadRight(14)).CopyTo(master, record + 36);
            }
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, "MASTER"), master);
        }

        [Fact]
        public void DrawingTools_PlaceSelectAndEditLabelAndWaveIcons()
        {
            Form1 form = OpenMainWindow();
            ToolButton(form, "Drawing tools").PerformClick();
            DrawingToolsBar tools = Find<DrawingToolsBar>(form);
            ChartWinControl chart = ChartOf(form);
            List<BaseObject> objects = chart.ObjectManager.Objects;

            // The tool panel holds a single button. Clicking it arms the label tool, so the next
            // chart click places one label.
            Button tool = Find<ObjectToolPanel>(tools).Controls.OfType<Button>().Single();
            Assert.Equal("TLIcons", tool.Text);
            tool.PerformClick();
            ClickChart(chart, 100, 100, 1);
            TLIcons placed = (TLIcons)objects.Single();
            // The newly placed object becomes the property grid's selection.
            Assert.Same(placed, Find<PropertyGrid>(tools).SelectedObject);

            string[] labels = { "Major TL label", "Medium ML label", "Minor mTL label", "Sub-minor label", "Special 72 label" };
            // Each label button arms its own kind of label, and one click then places it. The
            // texts checked below show which text each button gives.
            foreach (string tip in labels)
            {
                ToolButton(form, tip).PerformClick();
                ClickChart(chart, 300, 200, 1);
            }
            Assert.Equal(new[] { "TL", "ML", "mTL", "smTL", "72" }, objects.Skip(1).Cast<TLIcons>().Select(i => i.Text));
            // The twelve Elliott wave buttons, numbered from 1 in their tips, give wave types 0 to
            // 11 in order. The second button's label shows (I).
            for (int n = 1; n <= 12; n++)
            {
                ToolButton(form, "Elliott wave label " + n).PerformClick();
                ClickChart(chart, 300, 200, 1);
            }
            Assert.Equal(Enumerable.Range(0, 12), objects.Skip(6).Cast<EWIcons>().Select(i => i.EWType));
            Assert.Equal("(I)", ((EWIcons)objects[7]).Text);

            // The chart is refreshed, and then a click at 103,103, close to where the first label
            // was placed at 100,100, selects that label.
            chart.Refresh();
            ClickChart(chart, 103, 103, 1);
            // Double-clicking the selected label opens its text dialog, and the entered text
            // replaces the label's text.
            Dialogs(() => Call(chart, "OnDoubleClick", EventArgs.Empty), Enter("tbText", "Top", "btnOK"));
            Assert.Equal("Top", placed.Text);
            // All the later objects sit at 300,200. The check on the last one shows that this
            // click picks the object placed last, and choosing caption index 2 sets its MText to
            // 3.
            ClickChart(chart, 300, 200, 1);
            Dialogs(() => Call(chart, "OnDoubleClick", EventArgs.Empty), delegate(Form dlg)
            {
                Find<ComboBox>(dlg, "cbCaption").SelectedIndex = 2;
                Click(dlg, "btnOK");
            });
            Assert.Equal("3", ((EWIcons)objects.Last()).MText);
            form.Close();
        }

        [Fact]
        public void TradingLevelLines_EachSetIsShownAndHiddenFromTheToolbar()
        {
            Form1 form = OpenMainWindow();
            List<BaseObject> objects = ChartOf(form).ObjectManager.Objects;
            // Maps each toolbar tooltip to the level type that the button shows.
            Dictionary<string, Type> sets = new Dictionary<string, Type>
            {
                { "Major trading levels", typeof(MajorTradingLevel) },
                { "Medium trading levels", typeof(MediumTradingLevel) },
                { "Minor trading levels", typeof(MinorTradingLevel) },
                { "Sub-minor trading levels", typeof(SubMinorTradingLevel) },
                { "Special 72 levels", typeof(SpecialNumbersLevel) }
            };
            foreach (KeyValuePair<string, Type> set in sets)
            {
                ToolButton(form, set.Key).PerformClick();
                // Switching a set on adds one chart object per line of that type in the shared
                // level table, and nothing of any other type. Switching it off removes them all,
                // so each set starts from an empty chart.
                Assert.Equal(TradingLevelLines.Lines.Cast<object>().Count(l => l.GetType() == set.Value), objects.Count);
                Assert.All(objects, o => Assert.IsType(set.Value, o));
                ToolButton(form, set.Key).PerformClick();
                Assert.Empty(objects);
            }
            form.Close();
        }

        [Fact]
        public void BackgroundTasks_RunTheUpdateCommandAndShowTheUsersReport()
        {
            // A folder of the repository is put first on the colon-separated PATH, so that is
            // where the update command is looked up first.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(RepoRoot, "stubs") + ":" + Environment.GetEnvironmentVariable("PATH"));
            WriteBars("CBA", new[] { 100.0, 99, 101, 100, 100 });
            // Credentials are needed for the user report. The data source runs a script command
            // that exits with code 3.
            Form1 form = OpenMainWindow(delegate(AppSettings s)
            {
                s.UserName = "demo";
                s.Password = "demo";
                s.DataSource.Name = "MetaStock";
                s.DataSource.RunScript = true;
                s.DataSource.ScriptCommand = "exit 3";
            });

            // The failure is shown in a form whose text names the exit code. It is waited for for
            // up to 10000 ms.
            Form failed = WaitForForm<Form>(f => Describe(f).StartsWith("The startup command"), 10000);
            Assert.Equal("The startup command failed with exit code 3.", Describe(failed));
            // Close goes through BeginInvoke, so it runs on the thread that owns the form.
            failed.BeginInvoke(new MethodInvoker(failed.Close));
            // After the failure, the user's report still appears as a pop-up with its welcome
            // title.
            PopMsgWnd report = WaitForForm<PopMsgWnd>(w => true, 10000);
            Assert.Equal("Welcome to TradingLevels Charting", report.Text);
            report.Close();
            form.Close();
        }

        [Fact]
        public void HelpMenu_IsBuiltFromTheOnlineIndexOrSaysThereIsNoHelp()
        {
            Form1 form = OpenMainWindow();
            ToolStripMenuItem help = Menu(form, "&Help");
            // Items from the online help index are inserted ahead of the existing Exchanges item.
            // The empty text is the separator between them.
            Assert.Equal(new[] { "Getting started", "Charts", "", "&Exchanges" }, help.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            // Each help item keeps its page address in Tag.
            Assert.Equal("https://help.tradinglevels.example/start.html", help.DropDownItems[0].Tag);
            ToolStripMenuItem charts = (ToolStripMenuItem)help.DropDownItems[1];
            Assert.Equal(new[] { "Drawing tools", "Trading levels" }, charts.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            Assert.Equal("Elliott wave labels", ((ToolStripMenuItem)charts.DropDownItems[0]).DropDownItems[0].Text);
            form.Close();

            // With the site down, building a new window raises one message, and the menu gets a
            // single disabled placeholder item instead of help items.
            UseDeadSite();
            Dialogs(() => form = new Form1(), Press("OK"));
            help = Menu(form, "&Help");
            Assert.Equal("No help available", help.DropDownItems[0].Text);
            Assert.False(help.DropDownItems[0].Enabled);
            form.Dispose();
        }

        private static ToolStripMenuItem Menu(Form1 form, string text)
        {
            // Single throws when the menu text is missing or repeated, so either case fails the
            // test.
            return Find<MenuStrip>(form, "m_menu").Items.OfType<ToolStripMenuItem>().Single(m => m.Text == text);
        }

        [Fact]
        public void PublishedWatchLists_AreDownloadedCachedAndReadBackWhenTheSiteIsDown()
        {
            Form1 form = OpenMainWindow();
            // The first item of the Watch Lists menu downloads the published lists.
            ToolStripItem update = Menu(form, "&Watch Lists").DropDownItems[0];
            update.PerformClick();
            // Published lists are added after the user's own list, each with its stocks, and each
            // gets its own tab.
            Assert.Equal(new[] { "My Watch List", "ASX Banks", "ASX Miners" }, Program.WatchLists.Select(l => l.Name));
            Assert.Equal(new[] { "CBA", "WBC", "NAB" }, Program.WatchLists[1].WatchListItems.Select(i => i.Symbol.Code));
            Assert.Equal(3, Find<TabbedGroups>(Find<WatchListsBar>(form)).RootSequence.Count);

            // One published list is removed and another emptied before updating with the site
            // down. Both come back with their stocks after a single message, which shows that the
            // cached copies are read back.
            Program.WatchLists.RemoveAt(2);
            Program.WatchLists[1].WatchListItems.Clear();
            UseDeadSite();
            Assert.Single(Dialogs(() => update.PerformClick()));
            Assert.Equal(new[] { "My Watch List", "ASX Banks", "ASX Miners" }, Program.WatchLists.Select(l => l.Name));
            Assert.Equal(new[] { "BHP", "RIO" }, Program.WatchLists[2].WatchListItems.Select(i => i.Symbol.Code));
            form.Close();

            WatchListReferenceCollection published = new WatchListReferenceCollection();
            List<ListChangedType> changes = new List<ListChangedType>();
            published.ListChanged += (sender, e) => changes.Add(e.ListChangedType);
            // AddNew returns the item it appended and raises a single ItemAdded change.
            Assert.Same(published.AddNew(), published[0]);
            Assert.Equal(ListChangedType.ItemAdded, changes.Single());
        }

        [Fact]
        public void ExchangesReport_ListsEachExchange()
        {
            Form1 form = OpenMainWindow();
            // The exchanges report is the last help item. Its message has one line per exchange,
            // with tab-separated id, name, codes and a symbol format in which {0} stands for the
            // code.
            List<string> seen = Dialogs(() => Menu(form, "&Help").DropDownItems.Cast<ToolStripItem>().Last().PerformClick(), Press("OK"));
            Assert.StartsWith("13\tAustralian Securities Exchange\tASX\tASX\t{0}.AX\n14\t", seen.Single());
            Assert.Contains("20\tASX Indices\tIDX\tIndices\t^{0}\n", seen.Single());
            form.Close();
        }
    }
}
