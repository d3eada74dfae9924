// Stands in for Crownwood DotNetMagic (not available from any registry).
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Controls
{
    /// <summary>A page of a leaf: a title and the control it shows.</summary>
    public class TabPage
    {
        public TabPage(string title, Control control)
        {
            Title = title;
            Control = control;
        }

        public string Title { get; }

        public Control Control { get; }
    }
}
