/*
 * Builds a label dialog on EditIconDlg around a text box holding the icon's text. The private
 * constructor creates the box before the base call so it can be kept.
 */
using System.Windows.Forms;

namespace ELRIVIK
{
    /// <summary>
    /// Edits the text and font of a TradingLevels label icon
    /// </summary>
    public class EditTLIconDlg : EditIconDlg
    {
        private TextBox m_text;

        public EditTLIconDlg(TLIcons icon)
            : this(icon, new TextBox())
        {
        }

        private EditTLIconDlg(TLIcons icon, TextBox text)
            : base("Edit Label", text, icon.LabelFont.TextFont)
        {
            m_text = text;
            m_text.Name = "tbText";
            m_text.Text = icon.Text;
        }

        public string NewText
        {
            get { return m_text.Text; }
        }
    }
}
