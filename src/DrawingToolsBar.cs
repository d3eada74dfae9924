/*
 * Hosts the chart's drawing tools in a sidebar derived from TLBar: a scrollable panel holding an
 * ObjectToolPanel, with a PropertyGrid below it. Once the base has a chart, ChartInited registers
 * the custom object types and hands the bar to the chart. LayoutControls runs at construction and
 * on every Resize, and sizes both controls from the bar's current size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Easychart.Finance.Objects;

namespace ELRIVIK
{
    public class DrawingToolsBar : TLBar
    {
        private System.ComponentModel.IContainer components = null;
        private Panel m_toolsPanel;
        private PropertyGrid m_propGrid;
        private ObjectToolPanel m_otp;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DrawingToolsBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DrawingToolsBar";
            this.Resize += new System.EventHandler(this.DrawingToolsBar_Resize);
            this.ResumeLayout(false);
        }

        public DrawingToolsBar() : base()
        {
            // Created before InitializeComponent and the first LayoutControls, so the layout code
            // always has a panel to position.
            m_toolsPanel = new Panel();
            InitializeComponent();
            LayoutControls();
        }

        /// <summary>
        /// Handler to be called when the chart object is inited
        /// </summary>
        protected override void ChartInited()
        {
            if (m_chart != null)
            {
                ObjectManager.AddCustomObjectType(typeof(TLIcons));
                ObjectManager.AddCustomObjectType(typeof(EWIcons));
                ObjectManager.AddCustomObjectType(typeof(TradingLevelLines));
                ObjectManager.AddCustomObjectType(typeof(MajorTradingLevel));
                ObjectManager.AddCustomObjectType(typeof(MinorTradingLevel));
                ObjectManager.AddCustomObjectType(typeof(SubMinorTradingLevel));
                ObjectManager.AddCustomObjectType(typeof(SpecialNumbersLevel));
                ObjectManager.AddCustomObjectType(typeof(MediumTradingLevel));
                m_chart.AddDrawingTools(this);
            }
        }

        public void AddObjectToolsCtrl(ObjectToolPanel otp)
        {
            // Only attaches the controls; the tool panel's width and the host panel's height are
            // set at the next LayoutControls.
            m_otp = otp;
            m_toolsPanel.AutoScroll = true;
            m_toolsPanel.Controls.Add(otp);
            this.Controls.Add(m_toolsPanel);
        }

        public void AddObjectPropertyGrid(PropertyGrid pg)
        {
            m_propGrid = pg;
            this.Controls.Add(m_propGrid);
            m_propGrid.Location = new Point(8, m_toolsPanel.Bottom + 8);
            m_propGrid.ToolbarVisible = false;
            m_propGrid.HelpVisible = false;
        }

        private void LayoutControls()
        {
            m_toolsPanel.Location = new Point(8, 8);
            // Uses 8-pixel margins and a height of 380 until a tool panel is attached, then takes
            // the height that panel reports.
            m_toolsPanel.Size = new Size(this.Width - 16, 380);

            if (m_otp != null)
            {
                m_otp.Width = m_toolsPanel.Width;
                m_toolsPanel.Height = m_otp.CalcHeight();
            }

            if (m_propGrid != null)
            {
                m_propGrid.Location = new Point(8, m_toolsPanel.Bottom + 8);
                // The grid fills the space under the logo and the tools panel: with Height 700,
                // LogoBox height 60 and panel height 300, it sits at y = 316 and is 700 - (60 +
                // 300 + 24) = 316 pixels tall.
                m_propGrid.Size = new Size(this.Width - 16, this.Height - (LogoBox.Height + m_toolsPanel.Height + 24));
            }
        }

        private void DrawingToolsBar_Resize(object sender, EventArgs e)
        {
            LayoutControls();
        }
    }
}
