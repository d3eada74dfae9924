using System;
using System.Drawing;
using System.Windows.Forms;

namespace ELRIVIK
{
    /// <summary>
    /// Base of the label icon edit dialogs: a caption control chosen by the dialog, the font, OK and Cancel
    /// </summary>
    public class EditIconDlg : Form
    {
        private Label lbFont;
        private Button btnFont;
        private Button btnOK;
        private Button btnCancel;
        private Font m_font;

        /// <summary>
        /// The caller's caption control is positioned and added to this form's controls, so it is
        /// disposed along with the form.
        /// </summary>
        public EditIconDlg(string title, Control captionCtrl, Font font)
        {
            // NewFont returns this font unchanged unless a font is picked and confirmed.
            m_font = font;
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(240, 110);

            Label lbCaption = new Label();
            lbCaption.Text = "Text:";
            lbCaption.SetBounds(8, 11, 50, 20);
            captionCtrl.SetBounds(64, 8, 168, 20);

            lbFont = new Label();
            lbFont.Name = "lbFont";
            lbFont.SetBounds(8, 42, 140, 20);
            btnFont = new Button();
            btnFont.Name = "btnFont";
            btnFont.Text = "Font...";
            btnFont.SetBounds(157, 38, 75, 23);
            btnFont.Click += new EventHandler(btnFont_Click);

            btnOK = new Button();
            btnOK.Name = "btnOK";
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.SetBounds(76, 78, 75, 23);
            btnCancel = new Button();
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(157, 78, 75, 23);
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            Controls.AddRange(new Control[] { lbCaption, captionCtrl, lbFont, btnFont, btnOK, btnCancel });
            ShowFont();
        }

        public Font NewFont
        {
            get { return m_font; }
        }

        private void ShowFont()
        {
            // For example, "Arial Black, 10pt".
            lbFont.Text = m_font.Name + ", " + m_font.SizeInPoints + "pt";
        }

        private void btnFont_Click(object sender, EventArgs e)
        {
            using (FontDialog dlg = new FontDialog())
            {
                dlg.Font = m_font;
                // If the font dialog is cancelled, the previous font and label are kept.
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    m_font = dlg.Font;
                    ShowFont();
                }
            }
        }
    }
}
