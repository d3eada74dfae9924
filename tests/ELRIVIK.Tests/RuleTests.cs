/*
 * Checks the rules that the jobs depend on: name and stock validation, chart area edges, csv bar
 * parsing, the version check against a local HTTP server, error reports, unreadable or misplaced
 * saved files, the exchange list, help menu building, the user report and the trading level price
 * table. Private state is reached by reflection, and dialogs are driven through the shared Support
 * helpers. The Program collection keeps these tests apart from the other tests that change
 * Program's static data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Easychart.Finance;
using Easychart.Finance.DataProvider;
using ELRIVIK.Common;
using WelneZa.OnlineUtils.HelpBuilder;
using Xunit;
using static ELRIVIK.Tests.Support;

namespace ELRIVIK.Tests
{
    /// <summary>
    /// The rules, branches and error paths that the jobs rest on
    /// </summary>
    [Collection("Program")]
    public class RuleTests
    {
        /// <summary>
        /// Enters the value in the name dialog that open shows; returns the message that rejects it
        /// </summary>
        private static string Rejection(Action open, string value)
        {
            // Three handlers act in turn. The name dialog gets the value and OK. The rejection
            // message is answered with OK, and the name dialog, still open after the refusal, is
            // cancelled so the save ends without a second try. Index 1 is the message, seen after
            // the name dialog itself.
            List<string> seen = Dialogs(open, Enter("tbValue", value, "btnOK"), delegate(Form message)
            {
                Later(message, "OK");
                Later(OpenForms().OfType<UserTextInputDlg>().Single(), "btnCancel");
            });
            return seen[1];
        }

        [Fact]
        public void NameRules_RejectBlankBadAndTakenChartWatchListAndStockNames()
        {
            Form1 form = OpenMainWindow();
            ToolStrip toolBar = Find<ToolStrip>(form, "m_toolBar");
            toolBar.Items.OfType<ToolStripButton>().First(b => b.ToolTipText == "Chart design").PerformClick();
            ChartDesignBar design = Find<ChartDesignBar>(form);
            WatchListsBar watch = Find<WatchListsBar>(form);
            // A saved chart named Taken gives the duplicate check something to match.
            // OnChartTemplatesChanged refreshes the lists that show templates.
            ChartProperties taken = new ChartProperties();
            taken.Name = "Taken";
            Program.SavedCharts.Add(taken);
            Find<ChartControl>(form).OnChartTemplatesChanged();

            string badChart = "Sorry, chart names can not be blank and may only contain letters, numbers, spaces, dashes (-) and underscore (_).";
            Action saveChart = () => Click(design, "btnSaveAs");
            // Whitespace only counts as blank, and '/' is outside the allowed letters, digits,
            // spaces, dashes and underscores.
            Assert.Equal(badChart, Rejection(saveChart, "   "));
            Assert.Equal(badChart, Rejection(saveChart, "Bad/Name"));
            // The name is trimmed before the duplicate check, so " Taken " clashes with Taken.
            Assert.Equal("Sorry a chart with that name already exists!", Rejection(saveChart, " Taken "));

            toolBar.Items.OfType<ToolStripButton>().First(b => b.ToolTipText == "Watch lists").PerformClick();
            string badList = "Sorry, watch list names can not be blank and may only contain letters, numbers, spaces, dashes (-) and underscore (_).";
            Action addList = () => Click(watch, "btnAddGroup");
            // Watch list names follow the same rules as chart names, each with its own message,
            // and the default list's name counts as taken.
            Assert.Equal(badList, Rejection(addList, ""));
            Assert.Equal(badList, Rejection(addList, "Banks!"));
            Assert.Equal("Sorry a watch list with that name already exists!", Rejection(addList, "My Watch List"));

            // Stock item names also allow '.' and '^', so the later name is accepted while '*' is
            // refused.
            Find<ComboBox>(watch, "cbCharts").SelectedIndex = 0;
            Assert.Equal("Sorry, names can not be blank and may only contain letters, numbers, spaces, '-', '_', '.' and '^'.",
                Rejection(() => Click(watch, "btnSave"), "CBA*"));
            Dialogs(() => Click(watch, "btnSave"), Enter("tbValue", "All Ords ^AORD.v2", "btnOK"));

            // None of the rejected chart names was saved, and only the accepted stock name reached
            // the list.
            Assert.Equal(new[] { "Taken" }, Program.SavedCharts.Select(c => c.Name));
            Assert.Equal("All Ords ^AORD.v2 (CBA)", Program.WatchLists.Single().WatchListItems.Single().ToString());
            form.Close();
        }

        [Fact]
        public void WatchListStock_NeedsSymbolChartAndExchange()
        {
            Form1 form = OpenMainWindow();
            WatchListsBar watch = Find<WatchListsBar>(form);
            TextBox code = Find<TextBox>(watch, "tbCode");
            ComboBox exchange = Find<ComboBox>(watch, "cbExchange");

            // Saving a stock is checked in order: first a code, then a selected chart template,
            // then an exchange. Each failure gives one message and adds nothing.
            code.Text = "";
            Assert.Equal("Please enter a stock symbol!", Dialogs(() => Click(watch, "btnSave")).Single());
            code.Text = "CBA";
            Assert.Equal("Please select a chart!", Dialogs(() => Click(watch, "btnSave")).Single());
            ChartProperties template = new ChartProperties();
            template.Name = "Any";
            Program.SavedCharts.Add(template);
            Find<ChartControl>(form).OnChartTemplatesChanged();
            Find<ComboBox>(watch, "cbCharts").SelectedIndex = 0;
            exchange.SelectedIndex = -1;
            Assert.Equal("Please select a exchange!", Dialogs(() => Click(watch, "btnSave")).Single());
            Assert.Empty(Program.WatchLists.Single().WatchListItems);
            form.Close();
        }

        [Fact]
        public void ChartAreas_DoNotMovePastTheEdges()
        {
            ChartControl chart = new ChartControl();
            // Moving the first area up or the last area down returns false and leaves the order
            // unchanged. Moving index 0 down swaps the two areas.
            Assert.False(chart.ShiftAreaUp(0));
            Assert.False(chart.ShiftAreaDown(1));
            Assert.Equal(new[] { "MAIN", "VOLUME" }, chart.GetAreas());
            Assert.True(chart.ShiftAreaDown(0));
            Assert.Equal(new[] { "VOLUME", "MAIN" }, chart.GetAreas());
        }

        [Fact]
        public void BondTextData_SkipsBlankLinesAndRefusesAMalformedFile()
        {
            // Rows are written newest first, with empty and space-only lines between them. Read
            // back, they come oldest first, and dates are given as OLE automation values.
            File.WriteAllText(FormulaHelper.Root + "Data\\GAP.AX.csv", "2026-01-06 0:00,0,2,1,3,2,20\n\n \n2026-01-05 0:00,0,1,1,1,1,10\n\n");
            IDataProvider data = new BondTextDataManager().GetData("GAP.AX", 0);
            Assert.Equal(new[] { 1.0, 2.0 }, data["CLOSE"]);
            Assert.Equal(new[] { new DateTime(2026, 1, 5).ToOADate(), new DateTime(2026, 1, 6).ToOADate() }, data["DATE"]);
            Assert.Equal("GAP.AX", data.GetStringData("Code"));

            // A slash-separated, day-first date fails to parse. The message carries the parser's
            // own text, and the provider comes back empty.
            File.WriteAllText(FormulaHelper.Root + "Data\\BAD.AX.csv", "05/01/2026,0,1,1,1,1,10\n");
            List<string> seen = Dialogs(() => data = new BondTextDataManager().GetData("BAD.AX", 0), Press("OK"));
            Assert.Equal("BAD.AX can not be loaded.  String was not recognized as a valid DateTime.", seen.Single());
            Assert.Equal(0, data.Count);
        }

        /// <summary>
        /// Serves the version file with this version and release day at ELRIVIK/Updates/Version.txt until disposed
        /// </summary>
        private static HttpListener ServeVersion(string version, DateTime released)
        {
            // The listener binds to the loopback address on a port from FreePort, so nothing
            // outside this machine is involved.
            HttpListener listener = new HttpListener();
            string url = "http://127.0.0.1:" + FreePort() + "/";
            listener.Prefixes.Add(url);
            listener.Start();
            // A background thread answers requests one at a time. The version path gets the
            // version and the release day, in d/M/yyyy form, on two lines. Any other path gets an
            // empty 404.
            new Thread(delegate()
            {
                try
                {
                    // Disposing the listener makes GetContext throw, which ends this loop. Both
                    // exception types are caught for that reason alone.
                    while (true)
                    {
                        HttpListenerContext context = listener.GetContext();
                        byte[] text = System.Text.Encoding.ASCII.GetBytes(context.Request.Url.AbsolutePath == "/ELRIVIK/Updates/Version.txt"
                            ? version + "\n" + released.ToString("d/M/yyyy") + "\n" : "");
                        context.Response.StatusCode = text.Length > 0 ? 200 : 404;
                        context.Response.OutputStream.Write(text, 0, text.Length);
                        context.Response.Close();
                    }
                }
                catch (HttpListenerException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            }) { IsBackground = true }.Start();
            // The program's version check is pointed at this server through the variable, which
            // the CheckVersion calls below rely on.
            Environment.SetEnvironmentVariable("ELRIVIK_BASE_URL", url);
            return listener;
        }

        [Fact]
        public void UpdateCheck_OffersNewVersionsForcesThemAfterTheGraceDaysAndSurvivesNoSite()
        {
            using (ServeVersion("1.0.9.0", DateTime.Today.AddDays(-100)))
            {
                UpdateInfo info = Program.CheckVersion();
                Assert.True(info.Good);
                Assert.False(info.IsUpdateAvailable());
            }
            // A newer version released 30 days ago is offered but not forced. Its installer
            // address ends in a backslashed path, and the offer dialog shows Later.
            using (ServeVersion("1.1.0.0", DateTime.Today.AddDays(-30)))
            {
                UpdateInfo info = Program.CheckVersion();
                Assert.True(info.IsUpdateAvailable());
                Assert.False(info.ForceUpdate());
                Assert.EndsWith("/ELRIVIK\\Updates\\TradingLevelsChartingInstaller.msi", info.UpdateURL);
                bool later = false;
                Dialogs(() => info.DoUpdate(info, false), dlg => { later = Find<Button>(dlg, "btnLater").Visible; Later(dlg, "btnLater"); });
                Assert.True(later);
            }
            // At 31 days the update is forced. Main shows the message without Later, says it will
            // close, and never opens the main window. The timer closes any main window that does
            // open, so a failure cannot hang the test.
            using (ServeVersion("1.1.0.0", DateTime.Today.AddDays(-31)))
            {
                Assert.True(Program.CheckVersion().ForceUpdate());
                bool mainWindow = false;
                System.Windows.Forms.Timer watch = new System.Windows.Forms.Timer();
                watch.Tick += delegate
                {
                    foreach (Form1 main in OpenForms().OfType<Form1>())
                    {
                        mainWindow = true;
                        main.Close();
                    }
                };
                watch.Start();
                string message = null;
                Dialogs(() => typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null), delegate(Form dlg)
                {
                    message = Find<Label>(dlg, "lbMessage").Text;
                    Assert.False(Find<Button>(dlg, "btnLater").Visible);
                    dlg.Close();
                });
                watch.Stop();
                Assert.Contains("1.1.0.0", message);
                Assert.Contains("will now close", message);
                Assert.False(mainWindow);
            }

            // With no site, the check shows one message and returns an info that is not Good.
            UseDeadSite();
            List<string> seen = null;
            UpdateInfo none = null;
            seen = Dialogs(() => none = Program.CheckVersion(), Press("OK"));
            Assert.False(none.Good);
            Assert.Single(seen);
        }

        [Fact]
        public void FatalError_ReportIsShownReadOnly()
        {
            // The report is built from the exception and shown in a read-only box. Its lines are
            // key=value separated by CRLF, starting with the application name and version.
            OnlineErrorReport report = new OnlineErrorReport("errors.example/LogError.php");
            report.PrepareReport(new InvalidOperationException("boom"));
            TextBox shown = null;
            Dialogs(() => report.ShowReport(), dlg => { shown = Find<TextBox>(dlg, "tbReport"); dlg.Close(); });
            Assert.True(shown.ReadOnly);
            Assert.StartsWith("[ApplicationName]=ELRIVIK\r\n[Version]=1.0.9.0\r\n", shown.Text);
            Assert.Contains("[ErrorMessage]=boom\r\n[Exception]=System.InvalidOperationException: boom", shown.Text);
        }

        [Fact]
        public void SavedFiles_ThatCannotBeReadGiveTheirMessageAndEmptyLists()
        {
            ResetData();
            // A truncated XML charts file and a non-XML watch lists file each give their own
            // message, in load order, and leave both lists empty. The closing ResetData keeps the
            // bad files from reaching later tests.
            File.WriteAllText(Program.DataRoot + @"\Charts.xml", "<ArrayOfChartProperties><ChartProperties");
            File.WriteAllText(Program.DataRoot + @"\WatchLists.xml", "not xml");
            List<string> seen = Dialogs(() => { Program.LoadCharts(); Program.LoadWatchLists(); }, Press("OK"), Press("OK"));
            Assert.StartsWith("Unable to load saved charts!", seen[0]);
            Assert.StartsWith("Unable to load saved watch lists!", seen[1]);
            Assert.Empty(Program.SavedCharts);
            Assert.Empty(Program.WatchLists);
            ResetData();
        }

        [Fact]
        public void PublishedListFiles_OutsideTheCacheFolderAreRefused()
        {
            string root = Path.Combine(Path.GetTempPath(), "elrivik-refs");
            string cache = Path.Combine(root, "cache") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(cache);
            WatchListReference escape = new WatchListReference();
            // The relative name resolves to the parent of the cache folder, so writing is refused
            // with a message and no file is created.
            escape.FileName = "../escape.xml";
            escape.WatchListItems.Add(new WatchListItem("Out", new Symbol(13, "OUT"), null));
            // Any earlier run's file is removed, so the File.Exists check reflects this run.
            File.Delete(Path.Combine(root, "escape.xml"));

            bool written = true;
            List<string> seen = Dialogs(() => written = escape.WriteToFile(cache, false), Press("OK"));
            Assert.False(written);
            Assert.Equal("File name is outside the folder: ../escape.xml", seen.Single());
            Assert.False(File.Exists(Path.Combine(root, "escape.xml")));

            // Even with a file actually present at that spot, loading through the relative name
            // returns false.
            File.WriteAllText(Path.Combine(root, "escape.xml"), "<ArrayOfWatchListItem />");
            Assert.False(escape.LoadFromFile(cache));
        }

        [Fact]
        public void Exchanges_KeepTheFirstOfEachIdAndSayWhenThereAreNone()
        {
            string folder = Path.Combine(Path.GetTempPath(), "elrivik-exchanges");
            Directory.CreateDirectory(folder);
            // The exchanges are cached in a private static field. Clearing it by reflection forces
            // a reload from Exchanges.xml in the working directory.
            FieldInfo loaded = typeof(ExchangeCollection).GetField("m_Exchanges", BindingFlags.NonPublic | BindingFlags.Static);
            string cwd = Environment.CurrentDirectory;
            try
            {
                Environment.CurrentDirectory = folder;
                // Two entries share id 13, and only the first of them is kept.
                File.WriteAllText("Exchanges.xml", "<ArrayOfExchange><Exchange EX_ID=\"13\" Name=\"First\" /><Exchange EX_ID=\"14\" Name=\"Other\" />"
                    + "<Exchange EX_ID=\"13\" Name=\"Second\" /></ArrayOfExchange>");
                loaded.SetValue(null, null);
                Assert.Equal(new[] { "First", "Other" }, ExchangeCollection.Exchanges.Select(x => x.ToString()));

                // An empty list and a missing file give the same message and an empty collection.
                File.WriteAllText("Exchanges.xml", "<ArrayOfExchange />");
                loaded.SetValue(null, null);
                List<string> seen = Dialogs(() => Assert.Empty(ExchangeCollection.Exchanges), Press("OK"));
                Assert.Equal("Sorry, the Exchanges.xml file appears to be empty.", seen.Single());

                File.Delete("Exchanges.xml");
                loaded.SetValue(null, null);
                seen = Dialogs(() => Assert.Empty(ExchangeCollection.Exchanges), Press("OK"));
                Assert.Equal("Sorry, the Exchanges.xml file appears to be empty.", seen.Single());
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
                // The working directory is restored and the cache cleared, so later tests reload
                // their own exchanges.
                loaded.SetValue(null, null);
            }
        }

        [Fact]
        public void HelpMenu_SharesCategoriesAndIgnoresASubCategoryWithoutOne()
        {
            XmlDocument doc = new XmlDocument();
            // An item with an empty category goes straight into the menu, even though it names a
            // subcategory. Items with the same category and subcategory share one submenu pair, in
            // file order.
            doc.LoadXml("<Help><HelpItem url='u1' catagory='' subcatagory='Lost'>One</HelpItem>"
                + "<HelpItem url='u2' catagory='A' subcatagory='B'>Two</HelpItem><HelpItem url='u3' catagory='A' subcatagory='B'>Three</HelpItem></Help>");
            HelpMenuBuilder builder = new HelpMenuBuilder("No help");
            builder.HelpDoc = doc;
            ToolStripMenuItem help = new ToolStripMenuItem("Help");
            help.DropDownItems.Add("Tail");
            // Index 0 is the insertion point, so the existing Tail item ends up after the built
            // items.
            builder.BuildMenu(help, 0);

            Assert.Equal(new[] { "One", "A", "Tail" }, help.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            ToolStripMenuItem b = (ToolStripMenuItem)((ToolStripMenuItem)help.DropDownItems[1]).DropDownItems.Cast<ToolStripItem>().Single();
            Assert.Equal(new[] { "Two", "Three" }, b.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            // Each item keeps its url in Tag.
            Assert.Equal("u3", b.DropDownItems[1].Tag);
        }

        [Fact]
        public void Report_NothingIsShownForARefusedUserOrWhenTheServiceIsDown()
        {
            Form1 form = OpenMainWindow();
            // A refused login and a down site both end the background work without showing the
            // report pop-up, which is waited for for one second.
            new BackgroundTasks("demo", "wrong", form).DoWork();
            UseDeadSite();
            new BackgroundTasks("demo", "demo", form).DoWork();
            Assert.Null(WaitForForm<PopMsgWnd>(w => true, 1000));
            form.Close();
        }

        [Fact]
        public void TradingLevels_CoverTheirPublishedPricesFromACentToTenThousand()
        {
            List<double> majors = Levels<MajorTradingLevel>();
            // Major levels run from 0.01 to 10000 across 31 prices.
            Assert.Equal(31, majors.Count);
            Assert.Equal(new[] { 0.01, 0.02, 0.03, 0.05, 0.08, 0.1 }, majors.Take(6));
            Assert.Equal(new[] { 5000.0, 8000, 10000 }, majors.Skip(28));
            Assert.Equal(new[] { 0.015, 0.025, 0.04, 0.065, 0.09, 0.15 }, Levels<MediumTradingLevel>().Take(6));
            Assert.Equal(9000, Levels<MediumTradingLevel>().Max());
            Assert.Equal(new[] { 1.1, 1.2, 1.3, 1.5, 1.8, 2.1 }, Levels<MinorTradingLevel>().Where(p => p > 1).Take(6));
            // There are 270 minor levels and 2700 sub-minor levels, ten times as many, and the
            // finest sub-minor level is 0.0101.
            Assert.Equal(270, Levels<MinorTradingLevel>().Count);
            Assert.Equal(new[] { 1.01, 1.02, 1.03, 1.05, 1.08, 1.11 }, Levels<SubMinorTradingLevel>().Where(p => p > 1).Take(6));
            Assert.Equal(0.0101, Levels<SubMinorTradingLevel>().Min());
            Assert.Equal(2700, Levels<SubMinorTradingLevel>().Count);
            List<double> specials = Levels<SpecialNumbersLevel>();
            // The special levels number 60, and the last four run from 7200 to 9720.
            Assert.Equal(60, specials.Count);
            Assert.Equal(new[] { 0.0172, 0.0272 }, specials.Take(2));
            Assert.Equal(new[] { 0.0672, 0.072, 0.0772 }, specials.Where(p => p > 0.06).Take(3));
            Assert.Equal(new[] { 7200.0, 7720, 8720, 9720 }, specials.Skip(56));

            // The display format follows the table: the first sub-minor line uses four decimals
            // (f4), and the last major line uses two (f2).
            SubMinorTradingLevel finest = TradingLevelLines.Lines.OfType<SubMinorTradingLevel>().First();
            Assert.Equal("f4", finest.DataFormat);
            Assert.Equal("f2", TradingLevelLines.Lines.OfType<MajorTradingLevel>().Last().DataFormat);
        }

        private static List<double> Levels<T>()
        {
            // Each line's price is the Y of its first control point, sorted ascending. The cast
            // goes through object because T is unconstrained, and it throws for any line type that
            // is not a SingleLineObject.
            return TradingLevelLines.Lines.OfType<T>().Select(l => ((Easychart.Finance.Objects.SingleLineObject)(object)l).ControlPoints[0].Y).OrderBy(p => p).ToList();
        }
    }
}
