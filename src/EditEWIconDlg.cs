/*
 * Builds a wave-label dialog on EditIconDlg around a drop-down list of captions. The private
 * constructor creates the combo box before the base call so it can be kept. NewText gives an
 * index, not text.
 */
using System;
using System.Windows.Forms;

namespace ELRIVIK
{
    /// <summary>
    /// Chooses the caption and font of an Elliott wave icon
    /// </summary>
    public class EditEWIconDlg : EditIconDlg
    {
        private ComboBox m_captions;

        public EditEWIconDlg(EWIcons icon, string[] captions)
            : this(icon, captions, new ComboBox())
        {
        }

        private EditEWIconDlg(EWIcons icon, string[] captions, ComboBox captionBox)
            : base("Edit Wave Label", captionBox, icon.LabelFont.TextFont)
        {
            m_captions = captionBox;
            m_captions.Name = "cbCaption";
            m_captions.DropDownStyle = ComboBoxStyle.DropDownList;
            m_captions.Items.AddRange(captions);
            // Selects the caption that equals the icon's current text. If none matches, the icon's
            // CaptionIndex is used instead.
            int index = Array.IndexOf(captions, icon.MText);
            m_captions.SelectedIndex = index >= 0 ? index : icon.CaptionIndex;
        }

        /// <summary>
        /// Index of the chosen caption
        /// </summary>
        public int NewText
        {
            get { return m_captions.SelectedIndex; }
        }
    }
}
