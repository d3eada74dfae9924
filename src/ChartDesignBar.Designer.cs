using System;
using System.Drawing;
using System.Windows.Forms;


namespace ELRIVIK
{
	public partial class ChartDesignBar : ELRIVIK.TLBar
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox propsGB;
		private System.Windows.Forms.ListBox chartAreas;
		private System.Windows.Forms.Button btnDeleteArea;
		private System.Windows.Forms.Button btnAddArea;
		private System.Windows.Forms.Button btnMoveDown;
		private System.Windows.Forms.Button btnMoveUp;
		private System.Windows.Forms.Button btnEditArea;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cbChartSkin;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cbCycle;
		private System.Windows.Forms.Button btnSaveAs;
		private System.Windows.Forms.GroupBox gbSavedCharts;
		private System.Windows.Forms.Button btnDeleteChart;
		private System.Windows.Forms.ListBox lbCharts;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cbBarType;

		private int m_chartAreaSelectionIndex;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region User generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.propsGB = new System.Windows.Forms.GroupBox();
			this.btnSaveAs = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.cbCycle = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.cbChartSkin = new System.Windows.Forms.ComboBox();
			this.btnEditArea = new System.Windows.Forms.Button();
			this.btnDeleteArea = new System.Windows.Forms.Button();
			this.btnAddArea = new System.Windows.Forms.Button();
			this.btnMoveDown = new System.Windows.Forms.Button();
			this.btnMoveUp = new System.Windows.Forms.Button();
			this.chartAreas = new System.Windows.Forms.ListBox();
			this.gbSavedCharts = new System.Windows.Forms.GroupBox();
			this.btnDeleteChart = new System.Windows.Forms.Button();
			this.lbCharts = new System.Windows.Forms.ListBox();
			this.label3 = new System.Windows.Forms.Label();
			this.cbBarType = new System.Windows.Forms.ComboBox();
			this.propsGB.SuspendLayout();
			this.gbSavedCharts.SuspendLayout();
			this.SuspendLayout();
			// 
			// propsGB
			// 
			this.propsGB.Controls.Add(this.label3);
			this.propsGB.Controls.Add(this.cbBarType);
			this.propsGB.Controls.Add(this.btnSaveAs);
			this.propsGB.Controls.Add(this.label2);
			this.propsGB.Controls.Add(this.cbCycle);
			this.propsGB.Controls.Add(this.label1);
			this.propsGB.Controls.Add(this.cbChartSkin);
			this.propsGB.Controls.Add(this.btnEditArea);
			this.propsGB.Controls.Add(this.btnDeleteArea);
			this.propsGB.Controls.Add(this.btnAddArea);
			this.propsGB.Controls.Add(this.btnMoveDown);
			this.propsGB.Controls.Add(this.btnMoveUp);
			this.propsGB.Controls.Add(this.chartAreas);
			this.propsGB.Location = new System.Drawing.Point(3, 3);
			this.propsGB.Name = "propsGB";
			this.propsGB.Size = new System.Drawing.Size(182, 251);
			this.propsGB.TabIndex = 1;
			this.propsGB.TabStop = false;
			this.propsGB.Text = "Current Chart";
			// 
			// btnSaveAs
			// 
			this.btnSaveAs.Location = new System.Drawing.Point(92, 211);
			this.btnSaveAs.Name = "btnSaveAs";
			this.btnSaveAs.Size = new System.Drawing.Size(75, 23);
			this.btnSaveAs.TabIndex = 12;
			this.btnSaveAs.Text = "Save as...";
			this.btnSaveAs.UseVisualStyleBackColor = true;
			this.btnSaveAs.Click += new System.EventHandler(this.btnSaveAs_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(6, 148);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(59, 13);
			this.label2.TabIndex = 11;
			this.label2.Text = @"Cycle:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cbCycle
			// 
			this.cbCycle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCycle.FormattingEnabled = true;
			this.cbCycle.Location = new System.Drawing.Point(82, 148);
			this.cbCycle.Name = "cbCycle";
			this.cbCycle.Size = new System.Drawing.Size(85, 21);
			this.cbCycle.TabIndex = 10;
			this.cbCycle.SelectionChangeCommitted += new System.EventHandler(this.cbCycle_SelectionChangeCommitted);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(6, 124);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(59, 13);
			this.label1.TabIndex = 9;
			this.label1.Text = @"Chart Skin:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cbChartSkin
			// 
			this.cbChartSkin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbChartSkin.FormattingEnabled = true;
			this.cbChartSkin.Location = new System.Drawing.Point(82, 121);
			this.cbChartSkin.Name = "cbChartSkin";
			this.cbChartSkin.Size = new System.Drawing.Size(85, 21);
			this.cbChartSkin.TabIndex = 8;
			this.cbChartSkin.SelectionChangeCommitted += new System.EventHandler(this.cbChartSkin_SelectionChangeCommitted);
			// 
			// btnEditArea
			// 
			this.btnEditArea.BackColor = System.Drawing.SystemColors.Control;
			this.btnEditArea.FlatAppearance.BorderSize = 0;
			this.btnEditArea.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnEditArea.Location = new System.Drawing.Point(132, 59);
			this.btnEditArea.Name = "btnEditArea";
			this.btnEditArea.Size = new System.Drawing.Size(16, 16);
			this.btnEditArea.TabIndex = 7;
			this.btnEditArea.UseVisualStyleBackColor = false;
			this.btnEditArea.Click += new System.EventHandler(this.btnEditArea_Click);
			// 
			// btnDeleteArea
			// 
			this.btnDeleteArea.BackColor = System.Drawing.SystemColors.Control;
			this.btnDeleteArea.FlatAppearance.BorderSize = 0;
			this.btnDeleteArea.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnDeleteArea.Location = new System.Drawing.Point(132, 99);
			this.btnDeleteArea.Name = "btnDeleteArea";
			this.btnDeleteArea.Size = new System.Drawing.Size(16, 16);
			this.btnDeleteArea.TabIndex = 6;
			this.btnDeleteArea.UseVisualStyleBackColor = false;
			this.btnDeleteArea.Click += new System.EventHandler(this.btnDeleteArea_Click);
			// 
			// btnAddArea
			// 
			this.btnAddArea.BackColor = System.Drawing.SystemColors.Control;
			this.btnAddArea.FlatAppearance.BorderSize = 0;
			this.btnAddArea.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnAddArea.Location = new System.Drawing.Point(132, 79);
			this.btnAddArea.Name = "btnAddArea";
			this.btnAddArea.Size = new System.Drawing.Size(16, 16);
			this.btnAddArea.TabIndex = 5;
			this.btnAddArea.UseVisualStyleBackColor = false;
			this.btnAddArea.Click += new System.EventHandler(this.btnAddArea_Click);
			// 
			// btnMoveDown
			// 
			this.btnMoveDown.BackColor = System.Drawing.SystemColors.Control;
			this.btnMoveDown.FlatAppearance.BorderSize = 0;
			this.btnMoveDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnMoveDown.Location = new System.Drawing.Point(132, 39);
			this.btnMoveDown.Name = "btnMoveDown";
			this.btnMoveDown.Size = new System.Drawing.Size(16, 16);
			this.btnMoveDown.TabIndex = 4;
			this.btnMoveDown.UseVisualStyleBackColor = false;
			this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
			// 
			// btnMoveUp
			// 
			this.btnMoveUp.BackColor = System.Drawing.SystemColors.Control;
			this.btnMoveUp.FlatAppearance.BorderSize = 0;
			this.btnMoveUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnMoveUp.Location = new System.Drawing.Point(132, 19);
			this.btnMoveUp.Name = "btnMoveUp";
			this.btnMoveUp.Size = new System.Drawing.Size(16, 16);
			this.btnMoveUp.TabIndex = 3;
			this.btnMoveUp.UseVisualStyleBackColor = false;
			this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
			// 
			// chartAreas
			// 
			this.chartAreas.FormattingEnabled = true;
			this.chartAreas.Location = new System.Drawing.Point(6, 19);
			this.chartAreas.Name = "chartAreas";
			this.chartAreas.Size = new System.Drawing.Size(120, 95);
			this.chartAreas.TabIndex = 2;
			// 
			// gbSavedCharts
			// 
			this.gbSavedCharts.Controls.Add(this.btnDeleteChart);
			this.gbSavedCharts.Controls.Add(this.lbCharts);
			this.gbSavedCharts.Location = new System.Drawing.Point(12, 272);
			this.gbSavedCharts.Name = "gbSavedCharts";
			this.gbSavedCharts.Size = new System.Drawing.Size(187, 129);
			this.gbSavedCharts.TabIndex = 2;
			this.gbSavedCharts.TabStop = false;
			this.gbSavedCharts.Text = "Saved Charts";
			// 
			// btnDeleteChart
			// 
			this.btnDeleteChart.Location = new System.Drawing.Point(51, 89);
			this.btnDeleteChart.Name = "btnDeleteChart";
			this.btnDeleteChart.Size = new System.Drawing.Size(75, 23);
			this.btnDeleteChart.TabIndex = 1;
			this.btnDeleteChart.Text = "Delete Chart";
			this.btnDeleteChart.UseVisualStyleBackColor = true;
			this.btnDeleteChart.Click += new System.EventHandler(this.btnDeleteChart_Click);
			// 
			// lbCharts
			// 
			this.lbCharts.FormattingEnabled = true;
			this.lbCharts.IntegralHeight = false;
			this.lbCharts.Location = new System.Drawing.Point(6, 19);
			this.lbCharts.Name = "lbCharts";
			this.lbCharts.Size = new System.Drawing.Size(120, 55);
			this.lbCharts.TabIndex = 0;
			this.lbCharts.SelectedValueChanged += new System.EventHandler(this.lbCharts_SelectedValueChanged);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(7, 177);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(59, 13);
			this.label3.TabIndex = 14;
			this.label3.Text = @"Bar type:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cbBarType
			// 
			this.cbBarType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbBarType.FormattingEnabled = true;
			this.cbBarType.Location = new System.Drawing.Point(83, 177);
			this.cbBarType.Name = "cbBarType";
			this.cbBarType.Size = new System.Drawing.Size(85, 21);
			this.cbBarType.TabIndex = 13;
			this.cbBarType.SelectionChangeCommitted += new System.EventHandler(this.cbBarType_SelectionChangeCommitted);
			// 
			// ChartDesignBar
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbSavedCharts);
			this.Controls.Add(this.propsGB);
			this.Name = "ChartDesignBar";
			this.Size = new System.Drawing.Size(334, 442);
			this.Resize += new System.EventHandler(this.ChartDesignBar_Resize);
			this.Controls.SetChildIndex(this.propsGB, 0);
			this.Controls.SetChildIndex(this.gbSavedCharts, 0);
			this.propsGB.ResumeLayout(false);
			this.gbSavedCharts.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
