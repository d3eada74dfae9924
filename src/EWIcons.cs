/*
 * Draws a wave label as a filled circle or bare text centred on one control point, and lets the
 * user pick its caption in a dialog. The numeric type, passed to the constructor, picks the
 * caption set, font size and colours, but only once EWIconsRun copies it and calls InitIcon. That
 * step must run before drawing or editing, because the caption array it fills is used by both.
 * CalcPoint turns the measured font into a radius and a flattened circle outline. GetMaxRect,
 * InObject and Draw all rely on that radius and outline.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

using Easychart.Finance;
using Easychart.Finance.Objects;

namespace ELRIVIK
{
    public class EWIcons : BaseObject
    {
        /// <summary>
        /// Read only by EWIconsRun, which copies it into m_ewType, so a later change has no effect
        /// until that method runs again.
        /// </summary>
        public int type;

        private int m_ewType;
        protected PointF[] AllPoints;
        private string[] m_captions;
        /// <summary>
        /// Stays 0 throughout this class, so InitIcon always starts from the first caption of the
        /// chosen set.
        /// </summary>
        private int m_capIndex;
        private string m_text;
        /// <summary>
        /// Written by CalcPoint and read by InObject; it is 0 until the first CalcPoint call, so
        /// hit tests miss before the icon has been measured.
        /// </summary>
        private float m_radius;

        private BrushMapper backBrush = new BrushMapper();
        private FontMapper labelFont = new FontMapper();
  
        public EWIcons()
        {
   
        }

        public EWIcons(int ewType)
        {
            this.type = ewType;
        }

        public void EWIconsRun()
        {
            // Types come in four groups of three: 0–2 capital roman numerals, 3–5 and 9–11 digits,
            // 6–8 lower-case roman numerals. In each group the first type is a solid badge, the
            // second is bracketed text, and the third is plain text.
            m_capIndex = 0;
            m_ewType = this.type;
            if (m_ewType == 0 || m_ewType == 1 || m_ewType == 2)
            {
                m_captions = new string[] { "I", "II", "III", "IV", "V", "a", "b", "c", "d", "e", "x" };
            }
            else if (m_ewType == 3 || m_ewType == 4 || m_ewType == 5)
            {
                m_captions = new string[] { "1", "2", "3", "4", "5", "A", "B", "C", "D", "E", "X" };
            }

            // The ranges do not overlap, so at most one branch of the two chains assigns the
            // captions; for a type outside 0–11 none does, m_captions stays null and InitIcon
            // fails when it indexes it.
            if (m_ewType == 6 || m_ewType == 7 || m_ewType == 8)
            {
                m_captions = new string[] { "i", "ii", "iii", "iv", "v", "a", "b", "c", "d", "e", "x" };
            }
            else if (m_ewType == 9 || m_ewType == 10 || m_ewType == 11)
            {
                m_captions = new string[] { "1", "2", "3", "4", "5", "A", "B", "C", "D", "E", "X" };
            }
            InitIcon();
        }

        public int CaptionIndex
        {
            get { return m_capIndex; }
        }

        /// <summary>
        /// Edit
        /// </summary>
        public override void Edit()
        {
            base.Edit();
            using (EditEWIconDlg dlg = new EditEWIconDlg(this, m_captions))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The dialog's NewText is used as an index into the caption array passed to
                    // it, not as the text itself.
                    m_text = m_captions[dlg.NewText];
                    labelFont.TextFont = dlg.NewFont;
                }
            }
        }

        public BrushMapper BackBrush
        {
            get { return backBrush; }
            set { backBrush = value; }
        }
        public override RectangleF GetMaxRect()
        {
            // Recomputing the outline here keeps the bounds in step with the current font and
            // control point.
            AllPoints = CalcPoint();

            return base.GetMaxRect(AllPoints);
        }

        public int EWType
        {
            get { return m_ewType; }
        }

        public string MText
        {
            get { return m_text; }
        }

        public string Text
        {
            get
            {
                // The default caption is the first symbol of the type's family, and types 1, 4, 7
                // and 10 get brackets. For example, type 4 after InitIcon holds m_text "1" and
                // returns "(1)", while type 1 has m_text cleared and returns "(I)" from the
                // default.
                string temp = "";
                //capital roman numerals
                if (m_ewType == 0 || m_ewType == 1 || m_ewType == 2)
                {
                    temp = "I";
                }
                //capital numbers
                else if (m_ewType == 3 || m_ewType == 4 || m_ewType == 5)
                {
                    temp = "1";
                }
                //small roman numerals
                if (m_ewType == 6 || m_ewType == 7 || m_ewType == 8)
                {
                    temp = "i";
                }
                //small numbers
                else if (m_ewType == 9 || m_ewType == 10 || m_ewType == 11)
                {
                    temp = "1";
                }

                if (m_ewType == 1 || m_ewType == 4 || m_ewType == 7 || m_ewType == 10)
                {
                    temp = "(" + temp + ")";
                }
                if (m_text == "")
                {
                    return temp;
                }
                else
                {
                    string temp2 = m_text;
                    if (m_ewType == 1 || m_ewType == 4 || m_ewType == 7 || m_ewType == 10)
                    {
                        temp2 = "(" + m_text + ")";
                    }
                    return temp2;
                }
            }
            set
            {
                m_text = value;
            }
        }

        public void InitIcon()
        {
            m_text = m_captions[m_capIndex];
            // Types 0–5 use a 10-point font and types 6–11 a 9-point font; the font size drives
            // the radius in CalcPoint.
            if (m_ewType == 0 || m_ewType == 1 || m_ewType == 2 || m_ewType == 3 || m_ewType == 4 || m_ewType == 5)
            {
                labelFont.TextFont = new Font("Arial Black", 10f, FontStyle.Bold);
            }
            else
            {
                labelFont.TextFont = new Font("Arial Black", 9f, FontStyle.Bold);
            }
            if (m_ewType == 0)
            {
                backBrush.Color = TLColors.color_majTLOrange;
                labelFont.Alignment = StringAlignment.Center;
                backBrush.BrushStyle = BrushMapperStyle.Solid;
                labelFont.TextBrush.Color = Color.White;
            }
            else if (m_ewType == 1 || m_ewType == 2)
            {
                // Clearing the caption makes Text fall back to the family default. The other
                // transparent types keep their first caption.
                m_text = "";
                backBrush.BrushStyle = BrushMapperStyle.Transparent;
                labelFont.Alignment = StringAlignment.Center;
                labelFont.TextBrush.Color = TLColors.color_majTLOrange;
            }
            else if (m_ewType == 3)
            {
                backBrush.Color = TLColors.color_medTLGrey;
                labelFont.Alignment = StringAlignment.Center;
                backBrush.BrushStyle = BrushMapperStyle.Solid;
                labelFont.TextBrush.Color = Color.White;
            }
            else if (m_ewType == 4 || m_ewType == 5)
            {
                backBrush.BrushStyle = BrushMapperStyle.Transparent;
                labelFont.Alignment = StringAlignment.Center;
                labelFont.TextBrush.Color = TLColors.color_medTLGrey;
            }
            else if (m_ewType == 6)
            {
                backBrush.Color = TLColors.color_minTLDarkBlue;
                labelFont.Alignment = StringAlignment.Center;
                backBrush.BrushStyle = BrushMapperStyle.Solid;
                labelFont.TextBrush.Color = Color.White;
            }
            else if (m_ewType == 7 || m_ewType == 8)
            {
                backBrush.BrushStyle = BrushMapperStyle.Transparent;
                labelFont.Alignment = StringAlignment.Center;
                labelFont.TextBrush.Color = TLColors.color_minTLDarkBlue;
            }
            else if (m_ewType == 9)
            {
                backBrush.Color = TLColors.color_subMinTLLightBlue;
                labelFont.Alignment = StringAlignment.Center;
                backBrush.BrushStyle = BrushMapperStyle.Solid;
                labelFont.TextBrush.Color = Color.White;
            }
            else if (m_ewType == 10 || m_ewType == 11)
            {
                backBrush.BrushStyle = BrushMapperStyle.Transparent;
                labelFont.Alignment = StringAlignment.Center;
                labelFont.TextBrush.Color = TLColors.color_subMinTLLightBlue;
            }
        }

        public FontMapper LabelFont
        {
            get { return labelFont; }
            set { labelFont = value; }
        }

        public override int ControlPointNum
        {
            get { return 1; }
        }

        public override int InitNum
        {
            get { return 1; }
        }

        public PointF[] CalcPoint()
        {

            GraphicsPath gp = new GraphicsPath();

            PointF[] pts = ToPoints(ControlPoints);
            // The radius is sized for the widest bracketed caption "(V)", so every icon of one
            // font has the same circle whatever its text. For example, a 30×20 measurement gives a
            // diagonal of about 36.06, so the radius is 18.03 − 7 ≈ 11.03.
            SizeF size = this.labelFont.Measure(Manager.FormGraphics, "(V)");
            this.m_radius = (float)(System.Math.Sqrt(size.Height * size.Height + size.Width * size.Width) / 2d);
            this.m_radius = this.m_radius - 7f;
            try
            {
                gp.AddArc(pts[0].X - m_radius, pts[0].Y - m_radius, m_radius * 2f, m_radius * 2f, 0, 360);
                // Flattening turns the arc into line segments, so the points can be filled as a
                // polygon.
                gp.Flatten();

                // The point array is read before the finally block disposes the path.
                return gp.PathPoints;
            }
            catch
            {
            }
            finally
            {
                gp.Dispose();
            }
            // Reached only when building the path throws; callers then get an empty outline.
            return new PointF[0];
        }

        public override bool InObject(int X, int Y)
        {
            PointF pt = ToPointF(ControlPoints[0]);
            PointF pt1 = new PointF(X, Y);
            double a = this.Dist(pt, pt1);
            
            // Hit if the click is strictly inside the circle, measured from the control point with
            // the radius of the last CalcPoint.
            if (a < m_radius)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override void Draw(Graphics g)
        {
            SmoothingMode smooth = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.Default;

            // Recomputed on each draw so a moved point or a changed font is reflected at once.
            AllPoints = CalcPoint();
            try
            {
                using (Brush back = this.BackBrush.GetBrush())
                {
                    g.FillPolygon(back, this.AllPoints);
                }
                TextRenderingHint temp = g.TextRenderingHint;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                // GetMaxRect recalculates the outline again, and the text is centred in the
                // circle's bounding box.
                this.LabelFont.DrawString(this.Text, g, this.GetMaxRect());
                g.TextRenderingHint = temp;
            }
            catch
            {
                
            }
            // Restored after the catch, so a failed fill or text draw still leaves the caller's
            // smoothing mode as it was.
            g.SmoothingMode = smooth;
        }
    }
}
