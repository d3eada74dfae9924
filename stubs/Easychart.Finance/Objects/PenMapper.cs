// Stand-in for the Easychart.Finance charting library (not available from any registry): the settings of a line, made into a Pen when painting.
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Easychart.Finance.Objects
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PenMapper
    {
        public Color Color { get; set; } = Color.Black;

        public float Width { get; set; } = 1;

        public DashStyle DashStyle { get; set; }

        /// <summary>
        /// A new pen (the caller disposes it)
        /// </summary>
        public Pen GetPen()
        {
            Pen pen = new Pen(Color, Width);
            pen.DashStyle = DashStyle;
            return pen;
        }
    }
}
