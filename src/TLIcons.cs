/*
 * Draws a trend-line label: a text box fixed at one control point, with optional clipped corners,
 * a drop shadow and a stick back to the anchor. One of the Init methods sets the kind, which gives
 * the default text and styling. ToPoints measures the text, builds the outline and, as a side
 * effect, stores the final text and text box. Draw, GetMaxRect and InObject all rebuild the
 * outline through ToPoints. RegObject exposes the type under the "Custom" group.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Windows.Forms;

using Easychart.Finance;
using Easychart.Finance.Objects;

namespace ELRIVIK
{
    public class TLIcons : BaseObject
    {
        /// <summary>
        /// Returns a single registration entry naming this type, so the chart can create it by
        /// name.
        /// </summary>
        public override ObjectInit[] RegObject()
        {
            return new ObjectInit[] {
            new ObjectInit("TLIcons",typeof (TLIcons),null,"Custom","TLIcon")};
        }

        public enum TLType { Major, Medium, Minor, SubMinor, Special };

      

        private BrushMapper backBrush = new BrushMapper();
        private FontMapper labelFont = new FontMapper();
        private StickAlignment stickAlignment;

        private int stickHeight = 0;
        private int roundWidth = 0;
        private int shadowWidth = 0;

        private string m_text = "";

        /// <summary>
        /// Filled by ToPoints with the text after ReplaceTag; Draw draws this, not Text, so it is
        /// only current after ToPoints has run.
        /// </summary>
        private string NewText;
        /// <summary>
        /// The text box, measured and possibly shifted by ToPoints; Draw centres the label in it.
        /// </summary>
        RectangleF Rect;

        TLType m_tlType;

        public TLIcons()
        {
        }

        public TLType TLIconType
        {
            get { return m_tlType; }
        }

        /// <summary>
        /// Each Init method resets the custom text, stick, shadow and corner cut to 0. Only Major
        /// gets a solid fill and white text; the others leave the background transparent and colour
        /// the text instead. All use 13-point Arial Black bold.
        /// </summary>
        public void InitMajorTL()
        {
            m_tlType = TLType.Major;
            m_text = "";
            stickHeight = 0;
            shadowWidth = 0;
            roundWidth = 0;
            
            backBrush.Color =  TLColors.color_majTLOrange;
            labelFont.Alignment = StringAlignment.Center;
            backBrush.BrushStyle = BrushMapperStyle.Solid;
            labelFont.TextFont = new Font("Arial Black", 13, FontStyle.Bold);
            labelFont.TextBrush.Color = Color.White;
        }

        public void InitMediumTL()
        {
            m_tlType = TLType.Medium;
            m_text = "";
            stickHeight = 0;
            shadowWidth = 0;
            roundWidth = 0;

            backBrush.BrushStyle = BrushMapperStyle.Transparent;
            labelFont.Alignment = StringAlignment.Center;
            labelFont.TextFont = new Font("Arial Black", 13, FontStyle.Bold);
            labelFont.TextBrush.Color = TLColors.color_medTLGrey;
        }

        public void InitMinorTL()
        {
            m_tlType = TLType.Minor;
            m_text = "";
            stickHeight = 0;
            shadowWidth = 0;
            roundWidth = 0;

            backBrush.BrushStyle = BrushMapperStyle.Transparent;
            labelFont.Alignment = StringAlignment.Center;
            labelFont.TextFont = new Font("Arial Black", 13, FontStyle.Bold);
            labelFont.TextBrush.Color = TLColors.color_minTLDarkBlue;
        }

        public void InitSubMinorTL()
        {
            m_tlType = TLType.SubMinor;
            m_text = "";
            stickHeight = 0;
            shadowWidth = 0;
            roundWidth = 0;

            backBrush.BrushStyle = BrushMapperStyle.Transparent;
            labelFont.Alignment = StringAlignment.Center;
            labelFont.TextFont = new Font("Arial Black", 13, FontStyle.Bold);
            labelFont.TextBrush.Color = TLColors.color_subMinTLLightBlue;
        }

        public void InitSpecialTL()
        {
            m_tlType = TLType.Special;
            m_text = "";
            stickHeight = 0;
            shadowWidth = 0;
            roundWidth = 0;

            backBrush.BrushStyle = BrushMapperStyle.Transparent;
            labelFont.Alignment = StringAlignment.Center;
            labelFont.TextFont = new Font("Arial Black", 13, FontStyle.Bold);
            labelFont.TextBrush.Color = TLColors.color_speTLOrange;
        }
        
        /// <summary>
        /// Edit
        /// </summary>
        public override void Edit()
        {
            base.Edit();
            using (EditTLIconDlg dlg = new EditTLIconDlg(this))
            {
                if (dlg.ShowDialog()==DialogResult.OK)
                {
                    // Unlike the wave icons, the dialog returns the text itself.
                    m_text = dlg.NewText;
                    labelFont.TextFont = dlg.NewFont;
                }
            }
        }
     
        public string MText
        {
            get { return m_text; }
        }

        public BrushMapper BackBrush
        {
            get { return backBrush; }
            set { backBrush = value; }
        }

        /// <summary>
        /// Serialized as XML attributes; with DefaultValue, the XmlSerializer leaves an attribute
        /// out when it equals its default.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(0)]
        public int StickHeight
        {
            get { return stickHeight; }
            set { stickHeight = value; }
        }

        [XmlAttribute]
        [DefaultValue(StickAlignment.BottomLeft)]
        public StickAlignment StickAlignment
        {
            get { return stickAlignment; }
            set { stickAlignment = value; }
        }

        public FontMapper LabelFont
        {
            get { return labelFont; }
            set { labelFont = value; }
        }

        public string Text
        {
            get
            {
                string temp = "";
                // Each kind has a short default label, shown only while the custom text is empty.
                // A Special icon with no custom text reads "72".
                if (this.m_tlType == TLType.Major)
                {
                    temp = "TL";
                }
                else if (this.m_tlType == TLType.Medium)
                {
                        temp = "ML";
                }
                else if (this.m_tlType == TLType.Minor)
                {
                    temp = "mTL";
                }
                else if (this.m_tlType == TLType.SubMinor)
                {
                    temp = "smTL";
                }
                else if (this.m_tlType == TLType.Special)
                {
                    temp = "72";
                }
                if (m_text == "")
                {
                    return temp;
                }
                else
                {
                    return m_text;
                }
            }
            set
            {
                m_text = value;
            }
        }

        [DefaultValue(0)]
        [XmlAttribute]
        public int RoundWidth
        {
            get { return roundWidth; }
            set { roundWidth = value; }
        }

        [DefaultValue(0)]
        [XmlAttribute]
        public int ShadowWidth
        {
            get { return shadowWidth; }
            set { shadowWidth = value; }
        }

        private void OffsetPoint(PointF[] pfs, float OffsetX, float OffsetY)
        {
            // PointF is a struct, so writing through the index changes the array in place.
            for (int i = 0; i < pfs.Length; i++)
            {
                pfs[i].X = pfs[i].X + OffsetX;
                pfs[i].Y = pfs[i].Y + OffsetY;
            }
        }

        private ArrayList OffsetPoint(ArrayList al, float OffsetX, float OffsetY)
        {
            // Works on a copy and returns a new list; the list passed in is left unchanged.
            PointF[] pfs = (PointF[])al.ToArray(typeof(PointF));

            OffsetPoint(pfs, OffsetX, OffsetY);

            ArrayList al2 = new ArrayList();
            al2.AddRange(pfs);

            return al2;
        }

        public override bool InObject(int X, int Y)
        {
            // Uses the bounding box of the whole outline, so the stick and the clipped corners
            // count as hits.
            return GetMaxRect().Contains(X, Y);
        }

        public override int ControlPointNum
        {
            get { return 1; }
        }

        public override int InitNum
        {
            get { return 1; }
        }

        public PointF[] ToPoints()
        {
            ArrayList al = new ArrayList();
            // With no current Graphics the text can't be measured, so an empty outline is
            // returned, and NewText and Rect keep their earlier values.
            if (CurrentGraphics != null)
            {
                NewText = this.ReplaceTag(this.ControlPoints[0], this.Text);
                SizeF size = this.LabelFont.Measure(CurrentGraphics, NewText);
                PointF pt = ToPointF(ControlPoints[0]);
                // Adds 4 units of padding to the measured text size, anchored with its top-left
                // corner at the control point.
                this.Rect = new RectangleF(pt.X, pt.Y, size.Width + 4, size.Height + 4);

                // Eight points trace the box with each corner cut diagonally by RoundWidth; with
                // RoundWidth 0, pairs of points coincide and the shape is a plain rectangle.
                al.Add(new PointF(Rect.Left, Rect.Top + RoundWidth));
                al.Add(new PointF(Rect.Left + RoundWidth, Rect.Top));
                al.Add(new PointF(Rect.Right - RoundWidth, Rect.Top));
                al.Add(new PointF(Rect.Right, Rect.Top + RoundWidth));
                al.Add(new PointF(Rect.Right, Rect.Bottom - RoundWidth));
                al.Add(new PointF(Rect.Right - RoundWidth, Rect.Bottom));
                al.Add(new PointF(Rect.Left + RoundWidth, Rect.Bottom));
                al.Add(new PointF(Rect.Left, Rect.Bottom - RoundWidth));
                // Repeating the first point closes the outline, giving nine points; stick
                // insertion indices count on this order.
                al.Add(al[0]);

                // The box is moved away from the anchor by the stick length, and the anchor is
                // inserted at the box corner nearest to it. For BottomLeft with StickHeight 10,
                // the box shifts 10 right and 10 down, and the anchor sits between points 0 and 1,
                // at the top-left corner. TopRight shifts the box by −(width+10) and −(height+10)
                // and inserts the anchor at index 5, at the bottom-right corner.
                if (StickHeight > 0)
                {
                    float XOffset = 0, YOffset = 0;
                    int pos = 1;
                    switch (StickAlignment)
                    {
                        case StickAlignment.BottomLeft:
                            XOffset = StickHeight;
                            YOffset = StickHeight;
                            break;
                        case StickAlignment.BottomRight:
                            XOffset = StickHeight;
                            YOffset = -Rect.Height - StickHeight;
                            pos = 7;
                            break;
                        case StickAlignment.TopLeft:
                            XOffset = -Rect.Width - StickHeight;
                            YOffset = StickHeight;
                            pos = 3;
                            break;
                        case StickAlignment.TopRight:
                            XOffset = -Rect.Width - StickHeight;
                            YOffset = -Rect.Height - StickHeight;
                            pos = 5;
                            break;
                    }
                    al = OffsetPoint(al,XOffset,YOffset);
                    // The anchor is inserted after the offset so it stays at the control point,
                    // and the polygon runs out to it and back.
                    al.Insert(pos, pt);
                    // Rect moves with the outline, so the text stays inside the shifted box.
                    Rect.Offset(XOffset, YOffset);
                }
                
            }

            return (PointF[])al.ToArray(typeof(PointF));

        }

        

        public override RectangleF GetMaxRect()
        {
            return GetMaxRect(ToPoints());
        }

        public override void Draw(Graphics g)
        {
        
            base.Draw(g);
            SmoothingMode smooth=g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.Default;

            // Must run before the text is drawn below, because it refreshes NewText and Rect.
            PointF[] pfs = ToPoints();

            if (ShadowWidth > 0)
            {
                // The shadow is a copy shifted down and right by ShadowWidth and filled first, so
                // the box paints over it; its alpha is 256/4 = 64.
                PointF[] pfs2 = (PointF[])pfs.Clone();
                OffsetPoint(pfs2, ShadowWidth, ShadowWidth);
                using (SolidBrush shadow = new SolidBrush(Color.FromArgb(256 / 4, Color.Black)))
                {
                    g.FillPolygon(shadow, pfs2);
                }
            }

            // An unset background colour skips the fill entirely, leaving only text and any
            // shadow.
            if (BackBrush.Color != Color.Empty)
            {
                using (Brush back = BackBrush.GetBrush(GetMaxRect()))
                {
                    g.FillPolygon(back, pfs);
                }
            }
            TextRenderingHint temp = g.TextRenderingHint;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            LabelFont.DrawString(NewText, g, Rect);
            g.TextRenderingHint = temp;
            g.SmoothingMode = smooth;
            
        }
    }
}
