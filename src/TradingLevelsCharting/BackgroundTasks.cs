using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace ELRIVIK
{
    public class BackgroundTasks
    {
        private string user;
        private string pass;
        private Form1 form;
        private Process script_process;
        private volatile bool _shouldStop;

        public BackgroundTasks(string username, string password, Form1 main)
        {
            _shouldStop = false;
            user = username;
            pass = password;
            form = main;
        }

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

        private void ShowReport()
        {
        }

        private void RunMetaStockUpdate()
        {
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
        }

        public void RequestStop()
        {
            _shouldStop = true;
        }
    }
}
