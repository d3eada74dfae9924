using System;
using System.Windows.Forms;

namespace ELRIVIK
{
    /// <summary>
    /// Base of the side bars: the chart they work on and the logo at their bottom
    /// </summary>
    public class TLBar : UserControl
    {
        protected ChartControl m_chart;
        private PictureBox m_logoBox;

        public TLBar()
        {
            m_logoBox = new PictureBox();
            m_logoBox.Dock = DockStyle.Bottom;
            m_logoBox.Height = 40;
            m_logoBox.SizeMode = PictureBoxSizeMode.CenterImage;
            m_logoBox.Image = Program.AppIcons.Images[(int)AppIconImageIndexes.LOGO];
            Controls.Add(m_logoBox);
        }

        public PictureBox LogoBox
        {
            get { return m_logoBox; }
        }

        /// <summary>
        /// The chart the bar works on; once set, the bar follows every change of the chart
        /// </summary>
        public ChartControl Chart
        {
            get { return m_chart; }
            set
            {
                m_chart = value;
                ChartInited();
                m_chart.ChartChanged += new EventHandler(m_chart_ChartChanged);
                BindToCurrentChart();
            }
        }

        void m_chart_ChartChanged(object sender, EventArgs e)
        {
            // after the handler that changed the chart has finished (it may note what to select)
            if (IsHandleCreated)
            {
                BeginInvoke(new MethodInvoker(BindToCurrentChart));
            }
            else
            {
                BindToCurrentChart();
            }
        }

        /// <summary>
        /// Handler to be called when the chart object is inited
        /// </summary>
        protected virtual void ChartInited()
        {
        }

        /// <summary>
        /// Shows the chart as it is now
        /// </summary>
        protected virtual void BindToCurrentChart()
        {
        }
    }
}
