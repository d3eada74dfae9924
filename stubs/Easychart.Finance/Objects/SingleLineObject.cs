// Stand-in for the Easychart.Finance charting library (not available from any registry): a horizontal line at a price with its label.
using System;
using System.Drawing;

namespace Easychart.Finance.Objects
{
    public class SingleLineObject : BaseObject
    {
        public override int ControlPointNum
        {
            get { return 1; }
        }

        public PenMapper LinePen { get; set; } = new PenMapper();

        public FontMapper ObjectFont { get; set; } = new FontMapper();

        /// <summary>
        /// Format of the price label
        /// </summary>
        public string DataFormat { get; set; } = "f2";

        public bool CanMove { get; set; } = true;

        /// <summary>
        /// The line across the price area with the price at its left, when the price is in view
        /// </summary>
        public override void Draw(Graphics g)
        {
            base.Draw(g);
            Rectangle area = Manager.Chart.PriceArea;
            float y = ToPointF(ControlPoints[0]).Y;
            if (y < area.Top || y > area.Bottom)
            {
                return;
            }
            using (Pen pen = LinePen.GetPen())
            {
                g.DrawLine(pen, area.Left, y, area.Right, y);
            }
            float h = ObjectFont.TextFont.GetHeight(g);
            ObjectFont.DrawString(ControlPoints[0].Y.ToString(DataFormat), g, new RectangleF(area.Left + 2, y - h, area.Width - 4, h));
        }

        /// <summary>
        /// Within 3 pixels of the line
        /// </summary>
        public override bool InObject(int X, int Y)
        {
            Rectangle area = Manager.Chart.PriceArea;
            return X >= area.Left && X <= area.Right && Math.Abs(Y - ToPointF(ControlPoints[0]).Y) <= 3;
        }
    }
}
