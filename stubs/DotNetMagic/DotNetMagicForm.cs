// Stands in for Crownwood DotNetMagic (not available from any registry).
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Common;

namespace Crownwood.DotNetMagic.Forms
{
    /// <summary>A Form whose Style picks its back colour.</summary>
    public class DotNetMagicForm : Form
    {
        private static readonly Color[] s_backColors =
        {
            SystemColors.Control, Color.FromArgb(196, 218, 250), Color.FromArgb(191, 219, 255), Color.FromArgb(208, 212, 221)
        };
        private VisualStyle m_style;

        public VisualStyle Style
        {
            get { return m_style; }
            set
            {
                m_style = value;
                BackColor = s_backColors[(int)value];
            }
        }
    }
}
