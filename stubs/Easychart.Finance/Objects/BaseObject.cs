// Stand-in for the Easychart.Finance charting library (not available from any registry): the base of the objects drawn on a chart.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

namespace Easychart.Finance.Objects
{
    public class BaseObject
    {
        private Graphics m_currentGraphics;

        public BaseObject()
        {
            ControlPoints = new ObjectPoint[ControlPointNum];
        }

        [Browsable(false)]
        [XmlIgnore]
        public ObjectManager Manager { get; set; }

        /// <summary>
        /// The points (date, price) that place the object
        /// </summary>
        [Browsable(false)]
        public ObjectPoint[] ControlPoints { get; set; }

        [Browsable(false)]
        public virtual int ControlPointNum
        {
            get { return 1; }
        }

        [Browsable(false)]
        public virtual int InitNum
        {
            get { return 1; }
        }

        /// <summary>
        /// The Graphics being painted on; outside painting the manager's FormGraphics
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public Graphics CurrentGraphics
        {
            get { return m_currentGraphics ?? Manager?.FormGraphics; }
            set { m_currentGraphics = value; }
        }

        /// <summary>
        /// The drawing tools this type offers
        /// </summary>
        public virtual ObjectInit[] RegObject()
        {
            return new ObjectInit[0];
        }

        /// <summary>
        /// Called on a double-click on the selected object
        /// </summary>
        public virtual void Edit()
        {
        }

        public virtual RectangleF GetMaxRect()
        {
            return GetMaxRect(ToPoints(ControlPoints));
        }

        /// <summary>
        /// The bounding box of the points
        /// </summary>
        protected RectangleF GetMaxRect(PointF[] pfs)
        {
            if (pfs == null || pfs.Length == 0)
            {
                return RectangleF.Empty;
            }
            float left = pfs[0].X, top = pfs[0].Y, right = left, bottom = top;
            foreach (PointF p in pfs)
            {
                left = Math.Min(left, p.X);
                top = Math.Min(top, p.Y);
                right = Math.Max(right, p.X);
                bottom = Math.Max(bottom, p.Y);
            }
            return RectangleF.FromLTRB(left, top, right, bottom);
        }

        /// <summary>
        /// Whether the pixel is on the object
        /// </summary>
        public virtual bool InObject(int X, int Y)
        {
            RectangleF r = GetMaxRect();
            r.Inflate(3, 3);
            return r.Contains(X, Y);
        }

        public virtual void Draw(Graphics g)
        {
            CurrentGraphics = g;
        }

        /// <summary>
        /// The pixel of the point on the chart
        /// </summary>
        public PointF ToPointF(ObjectPoint p)
        {
            return Manager == null ? PointF.Empty : Manager.Chart.ToPixel(p);
        }

        public PointF[] ToPoints(ObjectPoint[] ps)
        {
            PointF[] pfs = new PointF[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                pfs[i] = ToPointF(ps[i]);
            }
            return pfs;
        }

        public double Dist(PointF p1, PointF p2)
        {
            double dx = p1.X - p2.X, dy = p1.Y - p2.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Puts the point's date for {D} and its price for {C}
        /// </summary>
        public string ReplaceTag(ObjectPoint p, string s)
        {
            return s.Replace("{D}", DateTime.FromOADate(p.X).ToString("yyyy-MM-dd")).Replace("{C}", p.Y.ToString("0.####"));
        }
    }
}
