/*
 * Shows a report in a read-only multiline box with scroll bars and no wrapping. Enter and Escape
 * both close it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ELRIVIK
{
    /// <summary>
    /// Shows the error report read-only so that the user can copy it.
    /// </summary>
    public class ErrorReportDlg : Form
    {
        private TextBox tbReport;
        private Button btnClose;

        public ErrorReportDlg()
        {
            InitializeComponent();
        }

        public string Report
        {
            get
            {
                return tbReport.Text;
            }
            set
            {
                tbReport.Text = value;
                // Puts the caret at the start with nothing selected.
                tbReport.Select(0, 0);
            }
        }

        private void InitializeComponent()
        {
            this.tbReport = new TextBox();
            this.btnClose = new Button();
            this.SuspendLayout();

            this.tbReport.Location = new Point(12, 12);
            this.tbReport.Multiline = true;
            this.tbReport.Name = "tbReport";
            this.tbReport.ReadOnly = true;
            this.tbReport.ScrollBars = ScrollBars.Both;
            this.tbReport.WordWrap = false;
            this.tbReport.Size = new Size(520, 300);
            this.tbReport.TabIndex = 0;

            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new Point(457, 322);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Close";

            this.AcceptButton = this.btnClose;
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(544, 357);
            this.Controls.Add(this.tbReport);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "ErrorReportDlg";
            this.Text = "Error Report";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
