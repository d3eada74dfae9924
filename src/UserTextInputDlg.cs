using System;
using System.Drawing;
using System.Windows.Forms;

namespace ELRIVIK
{
    /// <summary>
    /// Asks the user for one line of text; OK only closes when the verification delegate accepts it.
    /// </summary>
    public class UserTextInputDlg : Form
    {
        /// <summary>
        /// Return true to accept the text. A refusing delegate must tell the user why itself,
        /// because the dialog just stays open.
        /// </summary>
        public delegate bool VerificationDelegate(string value);

        private VerificationDelegate m_verify;
        private Label lbPrompt;
        private TextBox tbValue;
        private Button btnOK;
        private Button btnCancel;

        public UserTextInputDlg(string title, string label, string defaultValue, string okText,
                                string cancelText, VerificationDelegate verify)
        {
            m_verify = verify;
            InitializeComponent();
            this.Text = title;
            lbPrompt.Text = label;
            tbValue.Text = defaultValue;
            btnOK.Text = okText;
            btnCancel.Text = cancelText;
        }

        /// <summary>
        /// The text entered.
        /// </summary>
        public string Value
        {
            get
            {
                return tbValue.Text;
            }
        }

        private void InitializeComponent()
        {
            this.lbPrompt = new Label();
            this.tbValue = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.lbPrompt.AutoSize = true;
            this.lbPrompt.Location = new Point(12, 15);
            this.lbPrompt.Name = "lbPrompt";

            this.tbValue.Location = new Point(60, 12);
            this.tbValue.Name = "tbValue";
            this.tbValue.Size = new Size(220, 20);
            this.tbValue.TabIndex = 0;

            this.btnOK.Location = new Point(124, 44);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(205, 44);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 2;

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(292, 79);
            this.Controls.Add(this.lbPrompt);
            this.Controls.Add(this.tbValue);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "UserTextInputDlg";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// btnOK has no DialogResult of its own, so both a click and Enter (AcceptButton) pass
        /// through this check. Cancel closes without it.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // A verification delegate must be supplied. It receives the untrimmed text.
            if (m_verify(tbValue.Text))
            {
                this.DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
