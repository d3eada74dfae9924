/*
 * Side panel that edits the chart held in m_chart. It lists the chart's areas so the user can
 * reorder, edit, add and delete them, and it sets skin, data cycle and bar type from drop-downs.
 * It also lists the named chart templates in Program.SavedCharts: selecting one applies it, Save
 * as stores the current chart as a new one, and Delete removes one after confirmation.
 * BindToCurrentChart refills the area list and drop-downs from m_chart, and the template list is
 * rebuilt whenever the chart raises ChartTemplatesUpdated. m_chartAreaSelectionIndex carries the
 * selected area across a rebuild of the area list.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Easychart.Finance;
using Easychart.Finance.Win;

namespace ELRIVIK
{
	public partial class ChartDesignBar : TLBar
	{

		public ChartDesignBar()
		{
			// InitializeComponent must run first, because the following steps position and fill
			// the controls it creates.
			InitializeComponent();
			LayoutControls();
			BindSkinsCtrl();
			BindCyclesCtrl();
			BindBarTypeCtrl();
			BindChartTemplatesListBox();
		}

		/// <summary>
		/// Stacks the controls top to bottom with 8-pixel gaps. The five 16x16 icon buttons go
		/// beside the area list, followed by the three label/combo rows and then Save as. propsGB
		/// is sized to end 8 pixels below that button. Widths and left positions are finished in
		/// ChartDesignBar_Resize.
		/// </summary>
		private void LayoutControls()
		{
			propsGB.Top = 8;
			propsGB.Left = 8;

			chartAreas.Top = propsGB.Font.Height /2 + 16;
			chartAreas.Left = 8;
			lbCharts.Top = gbSavedCharts.Font.Height / 2 + 8;

			btnAddArea.Size = new System.Drawing.Size(16,16);
			btnDeleteArea.Size = new System.Drawing.Size(16, 16);
			btnMoveDown.Size = new System.Drawing.Size(16, 16);
			btnMoveUp.Size = new System.Drawing.Size(16, 16);
			btnEditArea.Size = new System.Drawing.Size(16, 16);

			btnMoveUp.Top = chartAreas.Top;
			btnMoveDown.Top = btnMoveUp.Bottom + 8;
			btnEditArea.Top = btnMoveDown.Bottom + 8;
			btnAddArea.Top = btnEditArea.Bottom + 8;
			btnDeleteArea.Top = btnAddArea.Bottom + 8;

			label1.Left = 8;
			label1.Top = btnDeleteArea.Bottom + 8;
			label1.Height = cbChartSkin.Height;
			
			cbChartSkin.Left = label1.Right + 8;
			cbChartSkin.Top = label1.Top;

			label2.Left = 8;
			label2.Top = label1.Bottom + 8;
			label2.Height = cbChartSkin.Height;

			cbCycle.Left = label2.Right + 8;
			cbCycle.Top = label2.Top;

			label3.Left = 8;
			label3.Top = label2.Bottom + 8;
			label3.Height = cbChartSkin.Height;

			cbBarType.Left = label3.Right + 8;
			cbBarType.Top = label3.Top;

			btnSaveAs.Top = cbBarType.Bottom + 8;

			propsGB.Height = btnSaveAs.Bottom + 8;
			// The area list is made exactly as tall as the button column, from the top of Move up
			// to the bottom of Delete.
			chartAreas.Height = btnDeleteArea.Bottom - btnMoveUp.Top;

			gbSavedCharts.Width = propsGB.Width;
			gbSavedCharts.Left = propsGB.Left;
			gbSavedCharts.Top = propsGB.Bottom + 8;

			ToolTip ttp = new ToolTip();
			ttp.AutoPopDelay = 2000;
			ttp.InitialDelay = 1000;
			ttp.ReshowDelay = 500;
			ttp.ShowAlways = true;
			ttp.SetToolTip(btnMoveUp, "Move area up");
			ttp.SetToolTip(btnMoveDown, "Move area down");
			ttp.SetToolTip(btnEditArea, "Edit");
			ttp.SetToolTip(btnAddArea, "Add area to chart");
			ttp.SetToolTip(btnDeleteArea, "Remove area from chart");

			// Icons come from the shared Program.AppIcons list, and each index is an
			// AppIconImageIndexes value.
			btnMoveUp.ImageList = Program.AppIcons;
			btnMoveUp.ImageIndex = (int)AppIconImageIndexes.UP_ARROW_CTRL;
			btnMoveDown.ImageList = Program.AppIcons;
			btnMoveDown.ImageIndex = (int)AppIconImageIndexes.DOWN_ARROW_CTRL;
			btnAddArea.ImageList = Program.AppIcons;
			btnAddArea.ImageIndex = (int)AppIconImageIndexes.CROSS_CTRL;
			btnDeleteArea.ImageList = Program.AppIcons;
			btnDeleteArea.ImageIndex = (int)AppIconImageIndexes.MINUS_CTRL;
			btnEditArea.ImageList = Program.AppIcons;
			btnEditArea.ImageIndex = (int)AppIconImageIndexes.EDIT_CTRL;
			
		}

		private void BindChartTemplatesListBox()
		{
			// The list is rebuilt in collection order so that list index i matches
			// Program.SavedCharts[i]; the selection and delete handlers rely on this. Nothing is
			// bound if either the collection or the list box is null.
			if (!(Program.SavedCharts == null || lbCharts == null))
			{
				lbCharts.Items.Clear();

				foreach (ChartProperties props in Program.SavedCharts)
				{
					lbCharts.Items.Add(props.Name);
				}
			}
		}

		/// <summary>
		/// Subscribes to template changes once a chart is attached; while m_chart is null the
		/// template list keeps its last contents.
		/// </summary>
		protected override void ChartInited()
		{
			if (m_chart != null)
			{
				m_chart.ChartTemplatesUpdated += new ChartControl.ChartTemplatesUpdatedEventHandler(m_chart_ChartTemplatesUpdated);
			}
		}

		private void BindSkinsCtrl()
		{
			string[] skinNames = FormulaSkin.GetBuildInSkins();
			foreach (string name in skinNames)
			{
				cbChartSkin.Items.Add(name);
			}
		}

		private void BindCyclesCtrl()
		{
			cbCycle.Items.Add("Day");
			cbCycle.Items.Add("Month");
			cbCycle.Items.Add("Quarter");
			cbCycle.Items.Add("Tick");
			cbCycle.Items.Add("Week");
			cbCycle.Items.Add("Year");
		}

		private void BindBarTypeCtrl()
		{
			cbBarType.Items.Add("HLCBars");
			cbBarType.Items.Add("OHLCBars");
			cbBarType.Items.Add("Line");
			cbBarType.Items.Add("Candle");
			cbBarType.Items.Add("Default");
		}

		protected override void BindToCurrentChart()
		{
			if (m_chart != null)
			{
				chartAreas.Items.Clear();
				string[] areaList = m_chart.GetAreas();
				foreach (string name in areaList)
				{
					chartAreas.Items.Add(name);
				}
				// The remembered selection is restored only if it is still in range. For example,
				// index 2 is skipped once a deletion leaves two areas.
				if (m_chartAreaSelectionIndex >= 0 && m_chartAreaSelectionIndex < chartAreas.Items.Count)
				{
					chartAreas.SelectedIndex = m_chartAreaSelectionIndex;
				}

				// FindString does a prefix search and returns -1 when nothing matches, which
				// clears the combo's selection. For example, a cycle base of Day selects "Day".
				cbChartSkin.SelectedIndex = cbChartSkin.FindString(m_chart.Skin);
				string cycleBase = m_chart.GetCurrentCycle().CycleBase.ToString();
				cbCycle.SelectedIndex = cbCycle.FindString(cycleBase);

				string barType = m_chart.BarType.ToString();
				cbBarType.SelectedIndex = cbBarType.FindString(barType);
			}
		}

		void m_chart_ChartTemplatesUpdated(object sender, EventArgs e)
		{
			BindChartTemplatesListBox();
		}

		private void ChartDesignBar_Resize(object sender, EventArgs e)
		{
			// Below 180 pixels the group box keeps a minimum width of 164; otherwise it fills the
			// bar minus 16 pixels. The area list leaves 43 pixels to its right for the icon button
			// column.
			propsGB.Width = this.Width < 180 ? 164 : this.Width - 16;
			chartAreas.Width = propsGB.Width - 43;
			btnMoveUp.Left = chartAreas.Right + 8;
			btnMoveDown.Left = chartAreas.Right + 8;
			btnEditArea.Left = chartAreas.Right + 8;
			btnAddArea.Left = chartAreas.Right + 8;
			btnDeleteArea.Left = chartAreas.Right + 8;

			cbChartSkin.Left = label1.Right + 8;
			// Each combo runs from 8 pixels after its label to 8 pixels inside the group box's
			// right edge. Its left is label width + 16, and its width is group width − label width
			// − 24.
			cbChartSkin.Width = propsGB.Width - (24 + label1.Width);
			cbCycle.Left = label2.Right + 8;
			cbCycle.Width = propsGB.Width - (24 + label2.Width);
			cbBarType.Left = label3.Right + 8;
			cbBarType.Width = propsGB.Width - (24 + label3.Width);

			btnSaveAs.Left = propsGB.Width - (btnSaveAs.Width + 8);


			gbSavedCharts.Width = propsGB.Width;
			// The saved-charts box takes the height left over after the logo box and propsGB, so
			// it shrinks as the bar gets shorter. The Delete button is placed from the same sum,
			// and the list box fills the space above it.
			gbSavedCharts.Height = this.Bottom - (LogoBox.Height + propsGB.Height + 24);

			btnDeleteChart.Top = this.Bottom - (LogoBox.Height + propsGB.Height + 32 + btnDeleteChart.Height);
			btnDeleteChart.Left = gbSavedCharts.Width - (btnDeleteChart.Width + 8);

			lbCharts.Left = 8;
			lbCharts.Width = gbSavedCharts.Width - 16;
			lbCharts.Height = btnDeleteChart.Top - lbCharts.Top - 8;
		}

		private void btnMoveUp_Click(object sender, EventArgs e)
		{
			if (chartAreas.SelectedItems.Count > 0)
			{
				int index = chartAreas.SelectedIndex;
				// The remembered selection moves only when ShiftAreaUp returns true; the area list
				// itself is not touched here.
				if (m_chart.ShiftAreaUp(index))
				{
					m_chartAreaSelectionIndex = index - 1;
				}
			}
		}

		private void btnMoveDown_Click(object sender, EventArgs e)
		{
			if (chartAreas.SelectedItems.Count > 0) {
				int index = chartAreas.SelectedIndex;
				if (m_chart.ShiftAreaDown(index))
				{
					m_chartAreaSelectionIndex = index + 1;
				}
			}
		}

		private void btnAddArea_Click(object sender, EventArgs e)
		{
			m_chart.AddArea();
		}

		private void btnDeleteArea_Click(object sender, EventArgs e)
		{
			if (chartAreas.SelectedItems.Count > 0)
			{
				int index = chartAreas.SelectedIndex;
				m_chart.DeleteArea(index);
			}
		}

		private void btnEditArea_Click(object sender, EventArgs e)
		{
			if (chartAreas.SelectedItems.Count > 0)
			{
				int index = chartAreas.SelectedIndex;
				m_chart.EditArea(index);
			}
		}

		private void cbChartSkin_SelectionChangeCommitted(object sender, EventArgs e)
		{
			m_chart.Skin = cbChartSkin.SelectedItem.ToString();
		}

		private void cbCycle_SelectionChangeCommitted(object sender, EventArgs e)
		{
			// DataCycle.Parse receives the item text with "1" appended, so "Week" becomes "Week1".
			string cycleString = cbCycle.SelectedItem.ToString() + "1";
			m_chart.SetCycle(DataCycle.Parse(cycleString));
		}

		private void btnSaveAs_Click(object sender, EventArgs e)
		{
			// VerifyChartName is handed to the dialog as its check on the entered name.
			UserTextInputDlg nameDlg = new UserTextInputDlg("Save Chart", "Name:", "MyChart", "Save", "Cancel", new UserTextInputDlg.VerificationDelegate(VerifyChartName)); 

			if (nameDlg.ShowDialog() == DialogResult.OK)
			{
				ChartProperties chartTemplate = new ChartProperties();
				// The name is trimmed exactly as VerifyChartName trims it, so the stored name is
				// the one that was checked for duplicates.
				chartTemplate.Name = nameDlg.Value.Trim();
				m_chart.GetChartProperties(chartTemplate);
				Program.SavedCharts.Add(chartTemplate);
				// lbCharts is not updated here; it is rebuilt in m_chart_ChartTemplatesUpdated.
				m_chart.OnChartTemplatesChanged();
			}
		}

		/// <summary>
		/// Returns true only for a non-blank trimmed name made of letters, digits, spaces,
		/// underscores and dashes that no saved chart already uses, compared case-sensitively. For
		/// example, "My Chart" passes the first time, while "a/b" fails the pattern. Each rejection
		/// shows exactly one message saying why.
		/// </summary>
		private bool VerifyChartName(string name)
		{
			bool bIsValid = false;
			bool bIsTaken = false;

			name = name.Trim();
			if (name.Length > 0)
			{
				string pattern = @"^[a-zA-Z0-9 _-]*$";
				System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(pattern);
				if (regex.IsMatch(name))
				{
					foreach (ChartProperties props in Program.SavedCharts)
					{
						if (props.Name == name)
						{
							bIsTaken = true;
							bIsValid = false;
							break;
						}
					}
					if (!bIsTaken) bIsValid = true;
				}
			}
			if (!bIsValid && !bIsTaken)
			{
				MessageBox.Show("Sorry, chart names can not be blank and may only contain letters, numbers, spaces, dashes (-) and underscore (_).");
			}
			else if (!bIsValid)
			{
				if (bIsTaken)	MessageBox.Show("Sorry a chart with that name already exists!");
			}

			return bIsValid;
		}

		private void lbCharts_SelectedValueChanged(object sender, EventArgs e)
		{
			int index = lbCharts.SelectedIndex;
			// Guards against index -1 when the selection is cleared, and against the list and
			// Program.SavedCharts being out of step.
			if (index >= 0 && index < Program.SavedCharts.Count)
			{
				m_chart.ApplyChartProperties(Program.SavedCharts[index]);
			}
		}

		private void btnDeleteChart_Click(object sender, EventArgs e)
		{
			int index = lbCharts.SelectedIndex;
			// The index must be valid for both collections, because the confirmation text comes
			// from the list while the removal happens in Program.SavedCharts.
			if ((index >= 0 && index < Program.SavedCharts.Count) && (index < lbCharts.Items.Count))
			{
				string chartName = "'" + lbCharts.Items[index].ToString() + "'";
				string message = ("Are you sure you wish to delete " + chartName + "?");
				if (MessageBox.Show(message, "Delete Chart", MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					Program.SavedCharts.RemoveAt(index);
					m_chart.OnChartTemplatesChanged();
				}
			}
		}

		private void cbBarType_SelectionChangeCommitted(object sender, EventArgs e)
		{
			string barTypeString = cbBarType.SelectedItem.ToString();
			// The chart converts the combo text itself, so the items added in BindBarTypeCtrl must
			// be strings that ConvertStringToStockRenderType accepts.
			m_chart.BarType = m_chart.ConvertStringToStockRenderType(barTypeString);
		}
	}
}
