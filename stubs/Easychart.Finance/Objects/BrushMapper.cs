// Stand-in for the Easychart.Finance charting library (not available from any registry): the settings of a fill, made into a Brush when painting.
using System.ComponentModel;
using System.Drawing;

namespace Easychart.Finance.Objects
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class BrushMapper
    {
        public Color Color { get; set; }

        public BrushMapperStyle BrushStyle { get; set; }

        /// <summary>
        /// A new brush (the caller disposes it)
        /// </summary>
        public Brush GetBrush()
        {
            return new SolidBrush(BrushStyle == BrushMapperStyle.Transparent ? Color.Transparent : Color);
        }

        /// <summary>
        /// A new brush for filling the rectangle
        /// </summary>
        public Brush GetBrush(RectangleF r)
        {
            return GetBrush();
        }
    }
}
