/*
 * Starts the application and holds its process-wide state: saved charts, watch lists, settings and
 * an icon list, each in a static field behind a read-only property. Main moves data files left by
 * earlier versions, checks for an update and runs Form1 unless an update is forced; an unhandled
 * exception ends in an error-report prompt. The Load methods read XML files from the per-user data
 * folder into the fields, and the Save methods write them back. A Save before its Load finds a
 * null field and writes nothing. Icons are built once, on first access.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using System.Reflection;
using ELRIVIK.Common;

namespace ELRIVIK
{
    static class Program
    {
        /// <summary>
        /// These fields are filled by the Load methods and the lazy AppIcons getter, and are
        /// reached only through the static properties below.
        /// </summary>
        private static List<ChartProperties> m_savedCharts;
        private static List<WatchList> m_watchLists;
        private static AppSettings m_settings;
        private static ImageList m_icons;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                // Holding Ctrl at startup offers to open the per-user data folder instead. On Yes
                // the folder is opened and Main returns without starting the main form; on No
                // startup continues normally.
                if (Control.ModifierKeys == Keys.Control)
                {
                    if (MessageBox.Show("Show:\n" + Application.LocalUserAppDataPath + "?", "Show settings", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        try
                        {
                            FireLink(Application.LocalUserAppDataPath);
                        }
                        catch (Exception xe)
                        {
                            MessageBox.Show("Sorry, could not open:\n" + Application.LocalUserAppDataPath + "\n" + xe.Message);
                        }
                        return;
                    }
                }
                // Each call pulls data files from the folder of one earlier version into the
                // current version's folder, then deletes the old folder. Calls run oldest first,
                // so when several old folders hold the same file, the oldest copy is kept and
                // later copies are deleted with their folders.
                Program.UpgradeSettings("1.0.0.0");
                Program.UpgradeSettings("1.0.0.2");
                Program.UpgradeSettings("1.0.0.3");
                Program.UpgradeSettings("1.0.4.0");
                Program.UpgradeSettings("1.0.5.0");
                Program.UpgradeSettings("1.0.6.0");
                Program.UpgradeSettings("1.0.7.0");
                Program.UpgradeSettings("1.0.7.1");
                Program.UpgradeSettings("1.0.8.1");
                Program.UpgradeSettings("1.0.8.2");
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                //Need to check if current version is up to date
                UpdateInfo upinfo = CheckVersion();
                bool forceUpdate = false;
                // If the version information is not usable or no update is available, forceUpdate
                // stays false and the application starts normally.
                if (upinfo.Good)
                {
                    if (upinfo.IsUpdateAvailable())
                    {
                        // ForceUpdate is read once; the same value goes to DoUpdate and to the
                        // check below, which decides whether the main form runs.
                        forceUpdate = upinfo.ForceUpdate();
                        upinfo.DoUpdate(upinfo, forceUpdate);
                    }
                }
                // After a forced update the main form is never created, so the process ends when
                // Main returns.
                if (!forceUpdate)
                {
                    Application.Run(new Form1());
                }                
            }
            catch (Exception xe)
            {
                // The report is prepared before the user is asked and is shown only on Yes; either
                // way Main then returns and the application exits.
                OnlineErrorReport oer = new OnlineErrorReport("errors.example/LogError.php");
                oer.PrepareReport(xe);
                DialogResult di = MessageBox.Show("An error has occurred that will result in the application exiting.\n\n" + xe.Message + "\n\nWould you like to see a full error report?", "Fatal error", MessageBoxButtons.YesNo);
                if (di == DialogResult.Yes)
                {
                    oer.ShowReport();
                }
            }
        }

        #region Public Properties
        /// <summary>
        /// Saved charts set
        /// </summary>
        public static List<ChartProperties> SavedCharts
        {
            // Null until LoadCharts runs; after that it is either the loaded list or an empty one.
            get { return m_savedCharts; }
        }

        /// <summary>
        /// Both locations are built by appending fixed relative paths to BaseURL, so overriding the
        /// base changes where the version file and the installer are fetched from.
        /// </summary>
        public static UpdateInfo CheckVersion()
        {
            string vfn = BaseURL + @"ELRIVIK\Updates\Version.txt";
            string nvf = BaseURL + @"ELRIVIK\Updates\TradingLevelsChartingInstaller.msi";
            return new UpdateInfo(vfn, nvf);
        }

        public static string BaseURL
        {
            get
            {
                // When this environment variable is set and not empty, it replaces the built-in
                // base address.
                string url = Environment.GetEnvironmentVariable("ELRIVIK_BASE_URL");
                if (!string.IsNullOrEmpty(url))
                {
                    return url;
                }
                return @"http:\\updates.example/";
            }
        }

        /// <summary>
        /// Loads saved chart from storage
        /// </summary>
        public static void LoadCharts()
        {
            try
            {
                // The field is set to an empty list first, so a missing file still leaves callers
                // a non-null list. An exception during deserializing skips the assignment below,
                // so the empty list stays in place.
                m_savedCharts = new List<ChartProperties>();
                XmlSerializer serializer = new XmlSerializer(m_savedCharts.GetType());
                string charts_fn = Program.DataRoot + @"\Charts.xml";
                if (File.Exists(charts_fn))
                {
                    using (FileStream fs = new FileStream(charts_fn, FileMode.Open))
                    {
                        if (fs != null)
                        {
                            XmlTextReader reader = new XmlTextReader(fs);
                            // Clearing the resolver stops the reader from fetching external
                            // resources, such as DTDs, that the file refers to.
                            reader.XmlResolver = null;
                            m_savedCharts = (List<ChartProperties>)serializer.Deserialize(reader);
                            reader.Close();
                        }
                    }
                }
            }
            catch (Exception xe)
            {
                // Load errors are shown and swallowed, and the application continues with whatever
                // the field holds.
                MessageBox.Show("Unable to load saved charts!\n" + xe.ToString());
            }
        }

        /// <summary>
        /// Saves chart settings to storage
        /// </summary>
        public static void SaveCharts()
        {
            try
            {
                // Returns without touching the file when LoadCharts has not run, so an existing
                // file is not replaced.
                if (m_savedCharts == null)
                    return;

                XmlSerializer serializer = new XmlSerializer(m_savedCharts.GetType());
                string charts_fn = Program.DataRoot + @"\Charts.xml";
                using (FileStream fs = new FileStream(charts_fn, FileMode.OpenOrCreate))
                {
                    if (fs != null)
                    {
                        // OpenOrCreate keeps the old content, so the stream is truncated first.
                        // Without this, a shorter new document would leave the tail of the old one
                        // after it.
                        fs.SetLength(0L);
                        XmlTextWriter writer = new XmlTextWriter(fs, System.Text.Encoding.UTF8);
                        // Serializes through the SavedCharts property, which returns the same
                        // field checked above.
                        serializer.Serialize(writer, SavedCharts);
                        writer.Close();
                    }
                    else
                    {
                        MessageBox.Show("Unable to save charts!\nFile could not be opened.");
                    }
                }
            }
            catch (Exception xe)
            {
                MessageBox.Show("Unable to save charts!\n" + xe.ToString());
            }
        }

        /// <summary>
        /// Retrieves root directory for data storage - for saved layouts
        /// </summary>
        public static string DataRoot
        {
            get
            {
                // LocalUserAppDataPath includes the product version, so each installed version has
                // its own data folder. UpgradeSettings relies on this to find the folders of older
                // versions next to it.
                return Application.LocalUserAppDataPath;
            }
        }

        /// <summary>
        /// Watch lists
        /// </summary>
        public static List<WatchList> WatchLists
        {
            get
            {
                return m_watchLists;
            }
        }

        /// <summary>
        /// Loads saved watch lists from storage
        /// </summary>
        public static void LoadWatchLists()
        {
            try
            {
                // Same pattern as LoadCharts: the empty list remains if WatchLists.xml is absent
                // or cannot be read.
                m_watchLists = new List<WatchList>();
                XmlSerializer serializer = new XmlSerializer(m_watchLists.GetType());
                string lists_fn = Program.DataRoot + @"\WatchLists.xml";

                if (File.Exists(lists_fn))
                {
                    using (FileStream fs = new FileStream(lists_fn, FileMode.Open))
                    {
                        if (fs != null)
                        {
                            XmlTextReader reader = new XmlTextReader(fs);
                            reader.XmlResolver = null;
                            m_watchLists = (List<WatchList>)serializer.Deserialize(reader);
                            reader.Close();
                        }
                    }
                }
            }
            catch (Exception xe)
            {
                MessageBox.Show("Unable to load saved watch lists!\n" + xe.ToString());
            }
        }

        /// <summary>
        /// Saves watch lists to storage
        /// </summary>
        public static void SaveWatchLists()
        {
            try
            {
                // Returns without touching the file when LoadWatchLists has not run.
                if (m_watchLists == null)
                    return;

                XmlSerializer serializer = new XmlSerializer(m_watchLists.GetType());
                string lists_fn = Program.DataRoot + @"\WatchLists.xml";
                using (FileStream fs = new FileStream(lists_fn, FileMode.OpenOrCreate))
                {
                    if (fs != null)
                    {
                        // The stream is truncated before writing, for the same reason as in
                        // SaveCharts.
                        fs.SetLength(0L);
                        XmlTextWriter writer = new XmlTextWriter(fs, System.Text.Encoding.UTF8);
                        serializer.Serialize(writer, WatchLists);
                        writer.Close();
                    }
                    else
                    {
                        MessageBox.Show("Unable to save watch lists!\nFile could not be opened.");
                    }
                }
            }
            catch (Exception xe)
            {
                MessageBox.Show("Unable to save watch lists!\n" + xe.ToString());
            }
        }

        /// <summary>
        /// App settings
        /// </summary>
        public static AppSettings Settings 
        { 
            get 
            { 
                return m_settings; 
            } 
        }

        /// <summary>
        /// Loads application setting from storage
        /// </summary>
        public static void LoadSettings()
        {
            try
            {
                // Starts from a default AppSettings, which stays in place if Settings.xml is
                // missing or fails to deserialize.
                m_settings = new AppSettings();
                XmlSerializer serializer = new XmlSerializer(m_settings.GetType());
                string settings_fn = Program.DataRoot + @"\Settings.xml";

                if (File.Exists(settings_fn))
                {
                    using (FileStream fs = new FileStream(settings_fn, FileMode.Open))
                    {
                        if (fs != null)
                        {
                            XmlTextReader reader = new XmlTextReader(fs);
                            reader.XmlResolver = null;
                            m_settings = (AppSettings)serializer.Deserialize(reader);
                            reader.Close();
                        }
                    }
                }
            }
            catch (Exception xe)
            {
                MessageBox.Show("Unable to load settings file!\n" + xe.ToString());
            }
        }

        /// <summary>
        /// Save application settings to storage
        /// </summary>
        public static void SaveSettings()
        {
            try
            {
                // Before LoadSettings runs the field is null, and nothing is written.
                if (m_settings == null)
                    return;

                XmlSerializer serializer = new XmlSerializer(m_settings.GetType());
                string settings_fn = Program.DataRoot + @"\Settings.xml";
                using (FileStream fs = new FileStream(settings_fn, FileMode.OpenOrCreate))
                {
                    if (fs != null)
                    {
                        // The stream is truncated so no bytes of a longer earlier file remain
                        // after the new XML.
                        fs.SetLength(0L);
                        XmlTextWriter writer = new XmlTextWriter(fs, System.Text.Encoding.UTF8);
                        serializer.Serialize(writer, Settings);
                        writer.Close();
                    }
                    else
                    {
                        MessageBox.Show("Unable to save settings file!\nFile could not be opened.");
                    }
                }
            }
            catch (Exception xe)
            {
                MessageBox.Show("Unable to save settings file!\n" + xe.ToString());
            }
        }

        /// <summary>
        /// Retrieves the app image group
        /// </summary>
        public static ImageList AppIcons
        {
            get
            {
                // The list is built on first access and cached; later reads return the same
                // ImageList.
                if (m_icons == null)
                {
                    m_icons = new ImageList();
                    // Images are added in array order. An icon's index in the ImageList therefore
                    // equals its position here only while every earlier name loads successfully.
                    string[] names = new string[]{
                            "TLLogo.ico",
                            "Down.ico",
                            "Up.ico",
                            "Plus.ico",
                            "Minus.ico",
                            "Layout.ico",
                            "Watch.ico",
                            "iconsAddWatchlist.ico",
                            "iconsDeleteWatchlist.ico",
                            "iconsDelStock.ico",
                            "iconsEdit.ico",
                            "iconsDrawTool.ico",
                            "iconsMedLev.ico",
                            "iconsMinorSubTLs.ico",
                            "iconsPastMonth.ico",
                            "iconsPastQuarter.ico",
                            "iconsPastWeek.ico",
                            "iconsPastYear.ico",
                            "iconsTraLev.ico",
                            "iconsZoomAll.ico",
                            "iconsZoomIn.ico",
                            "iconsZoomOut.ico",
                            "TL-32.ico",
                            "TL-DT.ico",
                            "iconsLeft.ico",
                            "iconsRight.ico",
                            "iconsSubL.ico",
                            "icons72.ico",
                            "iconsLabelTL.ico",
                            "iconsLabelML.ico",
                            "iconsLabelmTL.ico",
                            "iconsLabelsL.ico",
                            "iconsLabel72.ico",
                            "EW01.ico",
                            "EW02.ico",
                            "EW03.ico",
                            "EW04.ico",
                            "EW05.ico",
                            "EW06.ico",
                            "EW07.ico",
                            "EW08.ico",
                            "EW09.ico",
                            "EW10.ico",
                            "EW11.ico",
                            "EW12.ico"};

                    foreach (string n in names)
                    {
                        try
                        {                         
                            // Resource names are "ELRIVIK.Resources." plus the file name. If
                            // loading fails, the icon is skipped and its name is shown in a
                            // message box, and each later icon ends up one index lower.
                            Icon icon = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("ELRIVIK.Resources." + n));
                            m_icons.Images.Add(icon);
                        }
                        catch (Exception xe)
                        {
                            xe.ToString();
                            MessageBox.Show(n);
                        }
                    }
                }
                return m_icons;
            }
        }
        #endregion
        #region Settings Upgrade
        /// <summary>
        /// Moves one earlier version's data: each listed file and the Cache folder go into the
        /// current data folder when the old copy exists and the current one does not. The old
        /// version folder is then deleted with everything still in it. Errors are shown and
        /// swallowed, so one failing version does not stop the later calls in Main.
        /// </summary>
        public static void UpgradeSettings(string from_version)
        {
            try
            {
                MoveFile(from_version, "Settings.xml");
                MoveFile(from_version, "Charts.xml");
                MoveFile(from_version, "WatchLists.xml");
                MoveFile(from_version, "Exchanges.xml");
                MoveDirectory(from_version, "Cache");
                string old_fol = Application.LocalUserAppDataPath + @"\..\" + from_version + @"\";
                if (Directory.Exists(old_fol))
                {
                    Directory.Delete(old_fol, true);
                }
            }
            catch(Exception xe)
            {
                string x = "A error occurred while updating settings from previous version.";
                x += "\n";
                x += xe.Message;
                x += "If problems persist please seek technical help.";
                MessageBox.Show(x);
            }
        }

        public static void MoveFile(string old_version, string file)
        {
            // Never overwrites: a file already in the current folder wins, and the old copy is
            // deleted with its folder by UpgradeSettings.
            string old_fol = Application.LocalUserAppDataPath + @"\..\" + old_version + @"\";
            if (Directory.Exists(old_fol))
            {
                string old_path = old_fol + file;
                string new_path = Application.LocalUserAppDataPath + @"\" + file;
                if (File.Exists(old_path) && !File.Exists(new_path))
                {
                    File.Move(old_path, new_path);
                }
            }
        }

        /// <summary>
        /// Directory counterpart of MoveFile with the same rules; Directory.Move carries the whole
        /// tree.
        /// </summary>
        public static void MoveDirectory(string old_version, string folder)
        {
            string old_fol = Application.LocalUserAppDataPath + @"\..\" + old_version + @"\";
            if (Directory.Exists(old_fol))
            {
                string old_path = old_fol + folder;
                string new_path = Application.LocalUserAppDataPath + @"\" + folder;
                if (Directory.Exists(old_path) && !Directory.Exists(new_path))
                {
                    Directory.Move(old_path, new_path);
                }
            }
        }
        #endregion
        /// <summary>
        /// Opens a instance of the default browser with link specified
        /// </summary>
        /// <param name="url"></param>
        public static void FireLink(string url)
        {
            try 
            { 
                // Process.Start hands a path or URL to the shell, which opens it with the
                // associated program; for example, a folder path opens in the file browser.
                System.Diagnostics.Process.Start(url);
            }
            catch(Exception xe)
            {
                MessageBox.Show("Link error:" + url + "\n" + xe.Message);
            }
        }

        /// <summary>
        /// Converts a symbol to the text form of the configured data source, chosen by an exact,
        /// case-sensitive match on Settings.DataSource.Name. Any other name yields an empty string.
        /// Settings is null until LoadSettings has run.
        /// </summary>
        public static string ResolveSymbol(Symbol s)
        {
            string retVal = "";
            if(Settings.DataSource.Name == "Yahoo")
            {
                retVal = s.ToYahoo();
            }
            else if(Settings.DataSource.Name == "MetaStock")
            {
                retVal = s.ToMetaStock();
            }
            return retVal;
        }

        public static Symbol DefaultSymbol
        {
            get
            {
                // A new Symbol is created on every read, so changes a caller makes to the returned
                // instance do not reach other callers.
                return new Symbol(13, "CBA");
            }
        }
    }
}
