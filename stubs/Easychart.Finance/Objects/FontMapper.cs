// Stand-in for the Easychart.Finance charting library (not available from any registry): a font with its colour and alignment.
using System.ComponentModel;
using System.Drawing;

namespace Easychart.Finance.Objects
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FontMapper
    {
        private static readonly Font s_defaultFont = new Font(FontFamily.GenericSansSerif, 8.25f);

        public Font TextFont { get; set; } = s_defaultFont;

        public BrushMapper TextBrush { get; set; } = new BrushMapper { Color = Color.Black };

        public StringAlignment Alignment { get; set; }

        public StringAlignment LineAlignment { get; set; }

        public SizeF Measure(Graphics g, string s)
        {
            return g.MeasureString(s, TextFont);
        }

        /// <summary>
        /// Draws the whole text, neither clipped nor wrapped, placed on the rectangle by the alignments
        /// </summary>
        public void DrawString(string s, Graphics g, RectangleF r)
        {
            using (StringFormat format = new StringFormat())
            using (Brush brush = TextBrush.GetBrush())
            {
                format.Alignment = Alignment;
                format.LineAlignment = LineAlignment;
                format.FormatFlags = StringFormatFlags.NoClip | StringFormatFlags.NoWrap;
                g.DrawString(s, TextFont, brush, r, format);
            }
        }
    }
}
