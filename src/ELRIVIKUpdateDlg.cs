/*
 * Tells the user that a newer version is out, giving its version and release time from UpdateInfo.
 * Download opens UpdateURL through Program.FireLink and closes with OK. Later closes with Cancel.
 * When force is true, Later is hidden and the message says the program will close.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ELRIVIK
{
    /// <summary>
    /// Offers the new version; when forced the program closes after it.
    /// </summary>
    public class ELRIVIKUpdateDlg : Form
    {
        private UpdateInfo m_info;
        private Label lbMessage;
        private Button btnDownload;
        private Button btnLater;

        public ELRIVIKUpdateDlg(UpdateInfo info, bool force)
        {
            m_info = info;
            InitializeComponent();

            // The two line breaks leave a blank line before the follow-up sentence.
            lbMessage.Text = "Version " + info.Version + " of ELRIVIK is available (released " + info.ReleaseTime + ").\n\n";
            if (force)
            {
                lbMessage.Text += "This update is required: please download and install it. The program will now close.";
                btnLater.Visible = false;
            }
            else
            {
                lbMessage.Text += "Would you like to download it now?";
            }
        }

        private void InitializeComponent()
        {
            this.lbMessage = new Label();
            this.btnDownload = new Button();
            this.btnLater = new Button();
            this.SuspendLayout();

            this.lbMessage.Location = new Point(12, 12);
            this.lbMessage.Name = "lbMessage";
            this.lbMessage.Size = new Size(320, 80);

            this.btnDownload.Location = new Point(176, 100);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new Size(75, 23);
            this.btnDownload.TabIndex = 0;
            this.btnDownload.Text = "Download";
            this.btnDownload.Click += new EventHandler(this.btnDownload_Click);

            this.btnLater.DialogResult = DialogResult.Cancel;
            this.btnLater.Location = new Point(257, 100);
            this.btnLater.Name = "btnLater";
            this.btnLater.Size = new Size(75, 23);
            this.btnLater.TabIndex = 1;
            this.btnLater.Text = "Later";

            this.AcceptButton = this.btnDownload;
            this.CancelButton = this.btnLater;
            this.ClientSize = new Size(344, 135);
            this.Controls.Add(this.lbMessage);
            this.Controls.Add(this.btnDownload);
            this.Controls.Add(this.btnLater);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "ELRIVIKUpdateDlg";
            this.Text = "ELRIVIK Update";
            this.ResumeLayout(false);
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            Program.FireLink(m_info.UpdateURL);
            this.DialogResult = DialogResult.OK;
            Close();
        }
    }
}
