// Stand-in for the Easychart.Finance charting library (not available from any registry): a plain chart control painting price bars, volume and objects.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Easychart.Finance.DataProvider;
using Easychart.Finance.Objects;

namespace Easychart.Finance.Win
{
    public class ChartWinControl : Control
    {
        private const int AxisWidth = 64;
        private const int BarCount = 10000;

        private struct Bar
        {
            public double Date, Open, High, Low, Close, Volume;
        }

        private string m_symbol;
        private string m_skin = FormulaSkin.GetBuildInSkins()[0];
        private DataCycle m_cycle = new DataCycle(DataCycleBase.Day, 1);
        private StockRenderType m_stockRenderType;
        private Bar[] m_bars;
        private double m_firstDate, m_lastDate, m_low, m_high;

        public ChartWinControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            ObjectManager = new ObjectManager(this);
            Regroup();
        }

        public IntraDataManagerBase DataManager { get; set; }

        /// <summary>
        /// The code shown; setting it loads its bars through DataManager
        /// </summary>
        public string Symbol
        {
            get { return m_symbol; }
            set
            {
                m_symbol = value;
                DataProvider = DataManager.GetData(value, BarCount);
                Regroup();
                Invalidate();
            }
        }

        public IDataProvider DataProvider { get; private set; } = CommonDataProvider.Empty;

        /// <summary>
        /// The bands from top to bottom (call Invalidate after changing them)
        /// </summary>
        public List<FormulaArea> Areas { get; } = new List<FormulaArea>();

        /// <summary>
        /// Name of one of FormulaSkin.GetBuildInSkins()
        /// </summary>
        public string Skin
        {
            get { return m_skin; }
            set
            {
                m_skin = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The period of a painted bar; the loaded bars are regrouped by it
        /// </summary>
        public DataCycle Cycle
        {
            get { return m_cycle; }
            set
            {
                m_cycle = value;
                Regroup();
                Invalidate();
            }
        }

        public StockRenderType StockRenderType
        {
            get { return m_stockRenderType; }
            set
            {
                m_stockRenderType = value;
                Invalidate();
            }
        }

        public ObjectManager ObjectManager { get; }

        /// <summary>
        /// The pixels of the MAIN area's bars (empty when there is no MAIN area)
        /// </summary>
        public Rectangle PriceArea
        {
            get
            {
                Rectangle[] bands = Bands();
                for (int i = 0; i < bands.Length; i++)
                {
                    if (IsMain(Areas[i]))
                    {
                        return Inner(bands[i]);
                    }
                }
                return Rectangle.Empty;
            }
        }

        /// <summary>
        /// The pixel of a date and price in the MAIN area
        /// </summary>
        public PointF ToPixel(ObjectPoint p)
        {
            Rectangle a = PriceArea;
            return new PointF(XOf(p.X, a), YOf(p.Y, a));
        }

        /// <summary>
        /// The date and price at a pixel of the MAIN area
        /// </summary>
        public ObjectPoint FromPixel(float x, float y)
        {
            Rectangle a = PriceArea;
            float slot = a.Width / (float)Math.Max(1, m_bars.Length);
            double t = (x - a.Left - slot / 2) / Math.Max(1f, a.Width - slot);
            return new ObjectPoint(m_firstDate + t * (m_lastDate - m_firstDate), m_low + (a.Bottom - y) / Math.Max(1, a.Height) * (m_high - m_low));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            FormulaSkin skin = FormulaSkin.GetSkin(m_skin) ?? FormulaSkin.GetSkin(FormulaSkin.GetBuildInSkins()[0]);
            g.Clear(skin.BackColor);
            Rectangle[] bands = Bands();
            using (Brush text = new SolidBrush(skin.TextColor))
            using (Pen frame = new Pen(skin.TextColor), grid = new Pen(skin.GridColor))
            {
                if (m_bars.Length > 0 && bands.Length > 0)
                {
                    Rectangle last = bands[bands.Length - 1];
                    int count = Math.Max(2, last.Width / 120);
                    for (int k = 0; k < count; k++)
                    {
                        float x = last.Left + last.Width * (k + 0.5f) / count;
                        string date = DateTime.FromOADate(FromPixel(x, 0).X).ToString("yyyy-MM-dd");
                        g.DrawLine(grid, x, bands[0].Top, x, last.Bottom);
                        g.DrawString(date, Font, text, x - g.MeasureString(date, Font).Width / 2, last.Bottom + 2);
                    }
                }
                for (int i = 0; i < bands.Length; i++)
                {
                    string title = Areas[i].Name;
                    if (IsMain(Areas[i]))
                    {
                        title += "  " + DataProvider.GetStringData("Code") + "  " + m_cycle;
                    }
                    g.DrawString(title, Font, text, bands[i].Left + 2, bands[i].Top + 1);
                    if (m_bars.Length == 0)
                    {
                        continue;
                    }
                    Rectangle a = Inner(bands[i]);
                    g.DrawRectangle(frame, bands[i]);
                    if (IsMain(Areas[i]))
                    {
                        double step = Math.Pow(10, Math.Floor(Math.Log10(m_high - m_low)) - 1);
                        foreach (double m in new double[] { 1, 2, 5, 10, 20 })
                        {
                            if ((m_high - m_low) / (step * m) <= 8)
                            {
                                step *= m;
                                break;
                            }
                        }
                        for (double k = Math.Ceiling(m_low / step); k * step < m_high; k++)
                        {
                            double value = k * step;
                            float y = YOf(value, a);
                            g.DrawLine(grid, a.Left, y, a.Right, y);
                            g.DrawString(value.ToString("0.###"), Font, text, a.Right + 2, y - Font.Height / 2);
                        }
                        DrawPrice(g, a, skin);
                    }
                    else
                    {
                        DrawVolume(g, a, skin, text);
                    }
                }
            }
            Rectangle price = PriceArea;
            if (!price.IsEmpty && m_bars.Length > 0)
            {
                g.SetClip(price);
                ObjectManager.Draw(g);
                g.ResetClip();
            }
        }

        private void DrawPrice(Graphics g, Rectangle a, FormulaSkin skin)
        {
            float half = Math.Max(1f, a.Width / (float)m_bars.Length * 0.35f);
            PointF[] closes = new PointF[m_bars.Length];
            using (Pen upPen = new Pen(skin.UpColor), downPen = new Pen(skin.DownColor), linePen = new Pen(skin.LineColor, 1.5f))
            using (Brush upBrush = new SolidBrush(skin.UpColor), downBrush = new SolidBrush(skin.DownColor))
            {
                for (int i = 0; i < m_bars.Length; i++)
                {
                    Bar b = m_bars[i];
                    float x = XOf(b.Date, a), open = YOf(b.Open, a), high = YOf(b.High, a), low = YOf(b.Low, a), close = YOf(b.Close, a);
                    bool up = b.Close >= b.Open;
                    Pen pen = up ? upPen : downPen;
                    closes[i] = new PointF(x, close);
                    if (m_stockRenderType == StockRenderType.Line)
                    {
                        continue;
                    }
                    g.DrawLine(pen, x, high, x, low);
                    if (m_stockRenderType == StockRenderType.HLCBars || m_stockRenderType == StockRenderType.OHLCBars)
                    {
                        g.DrawLine(pen, x, close, x + half, close);
                        if (m_stockRenderType == StockRenderType.OHLCBars)
                        {
                            g.DrawLine(pen, x - half, open, x, open);
                        }
                    }
                    else
                    {
                        g.FillRectangle(up ? upBrush : downBrush, x - half, Math.Min(open, close), 2 * half, Math.Max(1f, Math.Abs(open - close)));
                    }
                }
                if (m_stockRenderType == StockRenderType.Line && closes.Length > 1)
                {
                    g.DrawLines(linePen, closes);
                }
            }
        }

        private void DrawVolume(Graphics g, Rectangle a, FormulaSkin skin, Brush text)
        {
            double max = 1;
            foreach (Bar b in m_bars)
            {
                max = Math.Max(max, b.Volume);
            }
            float half = Math.Max(1f, a.Width / (float)m_bars.Length * 0.35f);
            using (Brush brush = new SolidBrush(skin.VolumeColor))
            {
                foreach (Bar b in m_bars)
                {
                    float h = (float)(b.Volume / max * a.Height);
                    g.FillRectangle(brush, XOf(b.Date, a) - half, a.Bottom - h, 2 * half, h);
                }
            }
            g.DrawString(max.ToString("N0"), Font, text, a.Right + 2, a.Top);
        }

        private static bool IsMain(FormulaArea area)
        {
            return string.Equals(area.Name, "MAIN", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The bands of the areas, heights in proportion to their shares
        /// </summary>
        private Rectangle[] Bands()
        {
            Rectangle plot = Rectangle.FromLTRB(4, 4, Math.Max(5, Width - AxisWidth), Math.Max(5, Height - Font.Height - 6));
            double total = 0;
            foreach (FormulaArea area in Areas)
            {
                total += area.HeightShare;
            }
            Rectangle[] bands = new Rectangle[Areas.Count];
            double sum = 0;
            for (int i = 0; i < bands.Length; i++)
            {
                int top = plot.Top + (int)(plot.Height * sum / total);
                sum += Areas[i].HeightShare;
                bands[i] = Rectangle.FromLTRB(plot.Left, top, plot.Right, plot.Top + (int)(plot.Height * sum / total));
            }
            return bands;
        }

        /// <summary>
        /// The band below its title line
        /// </summary>
        private Rectangle Inner(Rectangle band)
        {
            int title = Font.Height + 2;
            return new Rectangle(band.Left, band.Top + title, band.Width, Math.Max(0, band.Height - title));
        }

        private float XOf(double date, Rectangle a)
        {
            float slot = a.Width / (float)Math.Max(1, m_bars.Length);
            return (float)(a.Left + slot / 2 + (date - m_firstDate) / (m_lastDate - m_firstDate) * Math.Max(1f, a.Width - slot));
        }

        private float YOf(double price, Rectangle a)
        {
            return (float)(a.Bottom - (price - m_low) / (m_high - m_low) * a.Height);
        }

        /// <summary>
        /// Makes the bars of the cycle from the loaded bars and the date and price ranges they cover
        /// </summary>
        private void Regroup()
        {
            IDataProvider d = DataProvider;
            double[] date = d["DATE"], open = d["OPEN"], high = d["HIGH"], low = d["LOW"], close = d["CLOSE"], volume = d["VOLUME"];
            List<Bar> bars = new List<Bar>();
            long key = 0;
            for (int i = 0; i < d.Count; i++)
            {
                long k = m_cycle.GroupKey(i, date[i]);
                if (bars.Count == 0 || k != key)
                {
                    Bar b = new Bar();
                    b.Date = date[i];
                    b.Open = open[i];
                    b.High = high[i];
                    b.Low = low[i];
                    b.Close = close[i];
                    b.Volume = volume[i];
                    bars.Add(b);
                    key = k;
                }
                else
                {
                    Bar b = bars[bars.Count - 1];
                    b.High = Math.Max(b.High, high[i]);
                    b.Low = Math.Min(b.Low, low[i]);
                    b.Close = close[i];
                    b.Volume += volume[i];
                    bars[bars.Count - 1] = b;
                }
            }
            m_bars = bars.ToArray();
            m_firstDate = 0;
            m_lastDate = 1;
            m_low = double.MaxValue;
            m_high = double.MinValue;
            foreach (Bar b in m_bars)
            {
                m_low = Math.Min(m_low, b.Low);
                m_high = Math.Max(m_high, b.High);
            }
            if (m_bars.Length == 0)
            {
                m_low = 0;
                m_high = 1;
                return;
            }
            m_firstDate = m_bars[0].Date;
            m_lastDate = Math.Max(m_bars[m_bars.Length - 1].Date, m_firstDate + 1);
            double margin = m_high > m_low ? (m_high - m_low) * 0.05 : Math.Abs(m_high) * 0.05 + 0.01;
            m_low -= margin;
            m_high += margin;
        }
    }
}
