/*
 * Runs two startup jobs in sequence, checking a stop flag before each one. First, if the data
 * source settings ask for it, it launches a configured command through cmd.exe. It does not wait
 * for that command; its exit is handled later by p_Exited, which reports a non-zero exit code and
 * disposes the process. Second, it posts the user's credentials to the report service. If the
 * reply carries a Message, it shows the message in a popup built on the main form's UI thread.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Xml;

namespace ELRIVIK
{
    public class BackgroundTasks
    {
        private string user;
        private string pass;
        private Form1 form;
        private Process script_process;
        /// <summary>
        /// Set by RequestStop and read by DoWork and ShowReport. It is volatile so a change made on
        /// another thread is seen. It only skips steps not yet started and never interrupts a
        /// running one.
        /// </summary>
        private volatile bool _shouldStop;

        public BackgroundTasks(string username, string password, Form1 main)
        {
            _shouldStop = false;
            user = username;
            pass = password;
            form = main;
        }

        /// <summary>
        /// The script is only started, not awaited, so the report request can run while the script
        /// is still going.
        /// </summary>
        public void DoWork()
        {
            if (!_shouldStop)
            {
                RunMetaStockUpdate();
            }
            if (!_shouldStop)
            {
                ShowReport();
            }
        }

        /// <summary>
        /// Asks the message service for the user's report and shows it
        /// </summary>
        private void ShowReport()
        {
            try
            {
                TLWebXmlMessage request = new TLWebXmlMessage(user, pass);
                // GetReply returns null when the status is not OK, so reply.DocumentElement then
                // throws; the catch below absorbs that like any network or parse error.
                XmlDocument reply = request.GetReply(Program.BaseURL + @"ELRIVIK\Report.php");
                string title = ELRIVIKUtils.GetXmlNodeContent("Title", reply.DocumentElement, false);
                string message = ELRIVIKUtils.GetXmlNodeContent("Message", reply.DocumentElement, false);
                // Only a missing Message suppresses the popup. The stop flag is checked again
                // because the web request may have taken a while.
                if (message != null && !_shouldStop)
                {
                    // BeginInvoke queues window creation on the form's UI thread and returns at
                    // once without waiting for the window.
                    form.BeginInvoke(new MethodInvoker(delegate
                    {
                        PopMsgWnd wnd = new PopMsgWnd();
                        wnd.SetContent(title, message);
                        wnd.Show(form);
                    }));
                }
            }
            catch (Exception)
            {
                // no report this time: the service could not be reached or answered badly
            }
        }

        private void RunMetaStockUpdate()
        {
            // All three conditions must hold; an empty command skips the step entirely.
            if (Program.Settings.DataSource.Name == "MetaStock" && Program.Settings.DataSource.RunScript && Program.Settings.DataSource.ScriptCommand != "")
            {
                string cmd = Program.Settings.DataSource.ScriptCommand;
                try
                {
                    script_process = new Process();
                    ProcessStartInfo start_info = new ProcessStartInfo("cmd.exe", "/C " + cmd);
                    start_info.CreateNoWindow = true;
                    start_info.UseShellExecute = false;
                    start_info.WorkingDirectory = cmd.Substring(0, cmd.LastIndexOf(@"\") + 1);
                    // Without this the Exited event never fires, and p_Exited would not run.
                    script_process.EnableRaisingEvents = true;
                    script_process.StartInfo = start_info;
                    script_process.Exited += new EventHandler(p_Exited);
                    script_process.Start();
                }
                catch (Exception x)
                {
                    MessageBox.Show("Startup command failed to run:\n" + cmd + "\n\n" + x.ToString());
                }
            }
        }

        void p_Exited(object sender, EventArgs e)
        {
            if (script_process.ExitCode != 0)
            {
                MessageBox.Show("The startup command failed with exit code " + script_process.ExitCode.ToString() + ".");
            }
            script_process.Dispose();
        }

        public void RequestStop()
        {
            _shouldStop = true;
        }
    }
}
