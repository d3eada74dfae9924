using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Easychart.Finance;
using Easychart.Finance.Objects;
using Easychart.Finance.Win;

using Common = ELRIVIK.Common;

namespace ELRIVIK
{
    /// <summary>
    /// The stock chart: the Easychart chart with the program's data, templates and objects
    /// </summary>
    public class ChartControl : UserControl
    {
        public delegate void ChartTemplatesUpdatedEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Raised when the saved chart templates change
        /// </summary>
        public event ChartTemplatesUpdatedEventHandler ChartTemplatesUpdated;

        /// <summary>
        /// Raised when what the chart shows changes
        /// </summary>
        public event EventHandler ChartChanged;

        private ChartWinControl m_chart;
        private Common.Symbol m_symbol;

        /// <summary>
        /// The control starts with the default layout, so the chart always has areas before any
        /// template is applied.
        /// </summary>
        public ChartControl()
        {
            m_chart = new ChartWinControl();
            m_chart.Dock = DockStyle.Fill;
            m_chart.DataManager = new BondTextDataManager();
            Controls.Add(m_chart);
            ApplyChartProperties(DefaultChartProperties);
        }

        public void OnChartTemplatesChanged()
        {
            if (ChartTemplatesUpdated != null)
            {
                ChartTemplatesUpdated(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Every change goes through here so that the chart repaints and listeners hear of it.
        /// </summary>
        private void OnChartChanged()
        {
            m_chart.Invalidate();
            if (ChartChanged != null)
            {
                ChartChanged(this, EventArgs.Empty);
            }
        }

        public Common.Symbol CurrentSymbol
        {
            get { return m_symbol; }
            set
            {
                m_symbol = value;
                // The chart gets the symbol in the format of the configured data source.
                m_chart.Symbol = Program.ResolveSymbol(value);
                OnChartChanged();
            }
        }

        public string[] GetAreas()
        {
            List<string> names = new List<string>();
            foreach (FormulaArea area in m_chart.Areas)
            {
                names.Add(area.Name);
            }
            return names.ToArray();
        }

        /// <summary>
        /// Index 0 asks to swap -1 with 0, which returns false. ShiftAreaDown on the last area also
        /// returns false.
        /// </summary>
        public bool ShiftAreaUp(int index)
        {
            return SwapAreas(index - 1, index);
        }

        public bool ShiftAreaDown(int index)
        {
            return SwapAreas(index, index + 1);
        }

        private bool SwapAreas(int upper, int lower)
        {
            // The two indexes are always adjacent, so these two tests keep both of them in range.
            if (upper < 0 || lower >= m_chart.Areas.Count)
            {
                return false;
            }
            FormulaArea area = m_chart.Areas[upper];
            m_chart.Areas[upper] = m_chart.Areas[lower];
            m_chart.Areas[lower] = area;
            OnChartChanged();
            return true;
        }

        public void AddArea()
        {
            using (UserTextInputDlg dlg = new UserTextInputDlg("Add Area", "Formula:", "VOLUME", "Add", "Cancel",
                new UserTextInputDlg.VerificationDelegate(VerifyFormulaName)))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // A new area gets height share 25, the same share as the default volume area.
                    m_chart.Areas.Add(new FormulaArea(dlg.Value.Trim(), 25));
                    OnChartChanged();
                }
            }
        }

        public void DeleteArea(int index)
        {
            if (index >= 0 && index < m_chart.Areas.Count)
            {
                m_chart.Areas.RemoveAt(index);
                OnChartChanged();
            }
        }

        public void EditArea(int index)
        {
            if (index < 0 || index >= m_chart.Areas.Count)
            {
                return;
            }
            FormulaArea area = m_chart.Areas[index];
            using (UserTextInputDlg dlg = new UserTextInputDlg("Edit Area", "Formula:", area.Name, "Save", "Cancel",
                new UserTextInputDlg.VerificationDelegate(VerifyFormulaName)))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The area is renamed in place, so it keeps its height share and position.
                    area.Name = dlg.Value.Trim();
                    OnChartChanged();
                }
            }
        }

        private bool VerifyFormulaName(string name)
        {
            if (name.Trim().Length == 0)
            {
                MessageBox.Show("Sorry, formula names can not be blank.");
                return false;
            }
            return true;
        }

        public string Skin
        {
            get { return m_chart.Skin; }
            set
            {
                m_chart.Skin = value;
                OnChartChanged();
            }
        }

        public DataCycle GetCurrentCycle()
        {
            return m_chart.Cycle;
        }

        public void SetCycle(DataCycle cycle)
        {
            m_chart.Cycle = cycle;
            OnChartChanged();
        }

        public StockRenderType BarType
        {
            get { return m_chart.StockRenderType; }
            set
            {
                m_chart.StockRenderType = value;
                OnChartChanged();
            }
        }

        public StockRenderType ConvertStringToStockRenderType(string barType)
        {
            // Enum.Parse throws on a name that is not a StockRenderType member. Matching is
            // case-sensitive.
            return (StockRenderType)Enum.Parse(typeof(StockRenderType), barType);
        }

        /// <summary>
        /// Fills the template with the chart's areas, skin, cycle and bar type
        /// </summary>
        public void GetChartProperties(ChartProperties props)
        {
            // Shares are written in the invariant culture so that a template saved under one
            // locale parses under another, for example "75;25".
            List<string> shares = new List<string>();
            foreach (FormulaArea area in m_chart.Areas)
            {
                shares.Add(area.HeightShare.ToString(CultureInfo.InvariantCulture));
            }
            // FormulaAreas and AreaPercents line up index for index. ApplyChartProperties relies
            // on this.
            props.FormulaAreas = GetAreas();
            props.AreaPercents = string.Join(";", shares.ToArray());
            props.Skin = Skin;
            props.Cycle = GetCurrentCycle().ToString();
            props.BarType = BarType.ToString();
        }

        public void ApplyChartProperties(ChartProperties props)
        {
            // Precondition: there must be at least one share per formula area, in the same order.
            // Extra shares are ignored. Areas are cleared before parsing.
            string[] shares = props.AreaPercents.Split(';');
            m_chart.Areas.Clear();
            for (int i = 0; i < props.FormulaAreas.Length; i++)
            {
                m_chart.Areas.Add(new FormulaArea(props.FormulaAreas[i], double.Parse(shares[i], CultureInfo.InvariantCulture)));
            }
            m_chart.Skin = props.Skin;
            // Cycle and bar type are the ToString forms written by GetChartProperties, such as
            // "Day1" and "Candle".
            m_chart.Cycle = DataCycle.Parse(props.Cycle);
            m_chart.StockRenderType = ConvertStringToStockRenderType(props.BarType);
            OnChartChanged();
        }

        /// <summary>
        /// The chart shown when a stock has no template: price over volume
        /// </summary>
        public ChartProperties DefaultChartProperties
        {
            get
            {
                ChartProperties props = new ChartProperties();
                props.FormulaAreas = new string[] { "MAIN", "VOLUME" };
                props.AreaPercents = "75;25";
                // The first built-in skin.
                props.Skin = FormulaSkin.GetBuildInSkins()[0];
                props.Cycle = "Day1";
                props.BarType = StockRenderType.Candle.ToString();
                return props;
            }
        }

        /// <summary>
        /// Hands the drawing tools bar the tool buttons and property grid of the chart's objects
        /// </summary>
        public void AddDrawingTools(DrawingToolsBar bar)
        {
            ObjectToolPanel otp = new ObjectToolPanel();
            otp.Manager = m_chart.ObjectManager;
            bar.AddObjectToolsCtrl(otp);

            PropertyGrid pg = new PropertyGrid();
            m_chart.ObjectManager.PropertyGrid = pg;
            bar.AddObjectPropertyGrid(pg);
        }

        /// <summary>
        /// The object is placed on the chart at the next click
        /// </summary>
        public void PlaceObject(BaseObject obj)
        {
            m_chart.ObjectManager.PlaceObject(obj, null);
        }

        /// <summary>
        /// Shows or hides the trading level lines of one kind
        /// </summary>
        public void ShowLines(Type levelType, bool show)
        {
            // The type test is an exact match, so subclasses of levelType are left alone.
            foreach (BaseObject line in TradingLevelLines.Lines)
            {
                if (line.GetType() == levelType)
                {
                    if (show)
                    {
                        m_chart.ObjectManager.AddObject(line);
                    }
                    else
                    {
                        m_chart.ObjectManager.RemoveObject(line);
                    }
                }
            }
        }
    }
}
