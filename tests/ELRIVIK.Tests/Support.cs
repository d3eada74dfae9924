using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Easychart.Finance;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ELRIVIK.Tests
{
    /// <summary>
    /// What the tests share: the stand-in web site, the program's data, answering dialogs, reaching controls
    /// </summary>
    static class Support
    {
        /// <summary>
        /// The site is started once per run and shared by every test.
        /// </summary>
        private static string s_siteUrl;
        private static Process s_site;

        static Support()
        {
            // the sample data of the default symbol, where the program reads it
            File.Copy(Path.Combine(RepoRoot, "src", "Data", "CBA.AX.csv"), FormulaHelper.Root + "Data\\CBA.AX.csv", true);
        }

        public static string RepoRoot
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                // Walks up from the test binaries until the repository root is found. If no folder
                // has the file, the path becomes null at the drive root and Path.Combine throws.
                while (!File.Exists(Path.Combine(dir, "stubs", "webserver.py")))
                {
                    // BaseDirectory ends in a separator, for example C:\a\b\. Without the trim,
                    // GetDirectoryName would return C:\a\b, the same folder, instead of C:\a.
                    dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
                }
                return dir;
            }
        }

        /// <summary>
        /// Starts stubs/webserver.py once on a free port and points the program at it
        /// </summary>
        public static void UseSite()
        {
            if (s_siteUrl == null)
            {
                int port = FreePort();
                ProcessStartInfo info = new ProcessStartInfo("python3", "\"" + Path.Combine(RepoRoot, "stubs", "webserver.py") + "\" " + port);
                info.UseShellExecute = false;
                s_site = Process.Start(info);
                // Waits at most 100 × 100 ms = 10 s for the server to accept, then goes on either
                // way.
                for (int i = 0; i < 100 && !Listening(port); i++)
                {
                    Thread.Sleep(100);
                }
                s_siteUrl = "http://127.0.0.1:" + port + "/";
            }
            // Set on every call because ServeVersion and UseDeadSite point the variable elsewhere.
            Environment.SetEnvironmentVariable("ELRIVIK_BASE_URL", s_siteUrl);
        }

        /// <summary>
        /// Stops the stand-in web site if UseSite started it
        /// </summary>
        public static void StopSite()
        {
            if (s_site != null)
            {
                s_site.Kill();
            }
        }

        /// <summary>
        /// Points the program at a port where nothing listens
        /// </summary>
        public static void UseDeadSite()
        {
            // The port was just released, so connections to it are refused.
            Environment.SetEnvironmentVariable("ELRIVIK_BASE_URL", "http://127.0.0.1:" + FreePort() + "/");
        }

        public static int FreePort()
        {
            // Port 0 lets the system choose an unused port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static bool Listening(int port)
        {
            try
            {
                new TcpClient("127.0.0.1", port).Close();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes the saved settings, charts and watch lists (and cache) and loads the empty ones
        /// </summary>
        public static void ResetData()
        {
            foreach (string name in new string[] { "Settings.xml", "Charts.xml", "WatchLists.xml" })
            {
                // File.Delete does nothing for a missing file, so a first run needs no checks.
                File.Delete(Program.DataRoot + @"\" + name);
            }
            if (Directory.Exists(Program.DataRoot + @"\Cache\"))
            {
                Directory.Delete(Program.DataRoot + @"\Cache\", true);
            }
            Program.LoadSettings();
            Program.LoadCharts();
            Program.LoadWatchLists();
        }

        /// <summary>
        /// The main window on fresh data against the stand-in site, shown
        /// </summary>
        public static Form1 OpenMainWindow(Action<AppSettings> settings = null)
        {
            UseSite();
            ResetData();
            // Settings are saved before Form1 is built, so the new window reads them.
            if (settings != null)
            {
                settings(Program.Settings);
                Program.SaveSettings();
            }
            Form1 form = new Form1();
            form.Show();
            // Lets the load and show handlers run before the test acts.
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Writes the bars (oldest first: close, low, high, open, volume a day) as the program's CSV file of the code
        /// </summary>
        public static void WriteBars(string code, params double[][] bars)
        {
            List<string> lines = new List<string>();
            DateTime day = new DateTime(2026, 1, 5);
            foreach (double[] bar in bars)
            {
                // Inserting at 0 writes the file newest first. Two bars give a 2026-01-06 line
                // above a 2026-01-05 line, and invariant culture keeps '.' as the decimal point.
                lines.Insert(0, day.ToString("yyyy-MM-dd") + " 0:00,0," + string.Join(",", Array.ConvertAll(bar, v => v.ToString(System.Globalization.CultureInfo.InvariantCulture))));
                day = day.AddDays(1);
            }
            File.WriteAllLines(FormulaHelper.Root + "Data\\" + code + ".csv", lines.ToArray());
        }

        /// <summary>
        /// Runs the action on this thread; the n-th modal form that opens meanwhile is handed to answers[n]
        /// (one with no answer is closed). Returns what each showed: a message box's text, another form's title.
        /// </summary>
        public static List<string> Dialogs(Action action, params Action<Form>[] answers)
        {
            List<string> seen = new List<string>();
            List<Form> handled = new List<Form>();
            Exception failure = null;
            // A WinForms timer ticks on this thread, including inside a modal dialog's message
            // loop, so it can answer while action is blocked.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                // The list is copied because answers may close forms.
                foreach (Form form in new List<Form>(OpenForms()))
                {
                    // Each modal form is answered once, however many ticks see it.
                    if (!form.Modal || !form.Visible || handled.Contains(form))
                    {
                        continue;
                    }
                    handled.Add(form);
                    seen.Add(Describe(form));
                    try
                    {
                        if (seen.Count <= answers.Length)
                        {
                            answers[seen.Count - 1](form);
                        }
                        else
                        {
                            // A form beyond the answers is closed so that action can return.
                            form.Close();
                        }
                    }
                    catch (Exception xe)
                    {
                        // Keeps the first failure and closes the form. The failure is rethrown
                        // only after action has returned.
                        failure = failure ?? xe;
                        form.Close();
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            if (failure != null)
            {
                throw new Exception("answering a dialog failed", failure);
            }
            return seen;
        }

        /// <summary>
        /// Waits, pumping messages, for a form that another thread or a posted call opens
        /// </summary>
        public static T WaitForForm<T>(Func<T, bool> match, int milliseconds) where T : Form
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                foreach (Form form in OpenForms())
                {
                    if (form is T && match((T)form))
                    {
                        return (T)form;
                    }
                }
                Thread.Sleep(20);
            }
            return null;
        }

        public static List<Form> OpenForms()
        {
            List<Form> forms = new List<Form>();
            // Copied because Application.OpenForms changes as forms open and close.
            foreach (Form form in Application.OpenForms)
            {
                forms.Add(form);
            }
            return forms;
        }

        public static string Describe(Form form)
        {
            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            // A form with a private msgbox_text field is a message box, so its text is returned
            // instead of its title.
            return text != null ? (string)text.GetValue(form) : form.Text;
        }

        /// <summary>
        /// Answer: clicks the button with this name or text
        /// </summary>
        public static Action<Form> Press(string button)
        {
            return delegate(Form form) { Later(form, button); };
        }

        /// <summary>
        /// Clicks once the handler that called this has returned, so that a dialog the click opens is answered too
        /// </summary>
        public static void Later(Form form, string button)
        {
            form.BeginInvoke(new MethodInvoker(delegate { Click(form, button); }));
        }

        /// <summary>
        /// Answer: types the text into the named box, then clicks the button
        /// </summary>
        public static Action<Form> Enter(string box, string text, string button)
        {
            return delegate(Form form)
            {
                Find<Control>(form, box).Text = text;
                Later(form, button);
            };
        }

        public static void Click(Control root, string nameOrText)
        {
            ((Button)FindWhere(root, c => c is Button && (c.Name == nameOrText || c.Text == nameOrText))).PerformClick();
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            return (T)FindWhere(root, c => c.Name == name);
        }

        public static T Find<T>(Control root) where T : Control
        {
            return (T)FindWhere(root, c => c is T);
        }

        private static Control FindWhere(Control root, Predicate<Control> match)
        {
            foreach (Control child in root.Controls)
            {
                // Searches depth first, so a match inside an earlier child wins over a later
                // sibling. Null comes back when nothing matches.
                Control found = match(child) ? child : FindWhere(child, match);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Calls a method the program's own events call (a handler, an overridden On... method)
        /// </summary>
        public static object Call(object target, string method, params object[] args)
        {
            MethodInfo found = null;
            // DeclaredOnly with the walk up the base types reaches private methods declared in
            // base classes. A name found nowhere ends in a null type and an exception.
            for (Type type = target.GetType(); found == null; type = type.BaseType)
            {
                found = type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            }
            try
            {
                return found.Invoke(target, args);
            }
            catch (TargetInvocationException xe)
            {
                // Unwraps the exception so tests see the program's own exception type.
                throw xe.InnerException;
            }
        }

        public static object Field(object target, string name)
        {
            // Only fields declared on the object's own type are found, not those of its base
            // classes.
            return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }
    }

    /// <summary>
    /// The tests run as one collection, so that the stand-in web site is stopped when the run ends
    /// </summary>
    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramCollection.SiteStopper>
    {
        public class SiteStopper : IDisposable
        {
            public void Dispose()
            {
                Support.StopSite();
            }
        }
    }
}
