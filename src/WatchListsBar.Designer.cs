namespace ELRIVIK {
    partial  class WatchListsBar {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.gbCurrentStock = new System.Windows.Forms.GroupBox();
            this.cbExchange = new System.Windows.Forms.ComboBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.cbCharts = new System.Windows.Forms.ComboBox();
            this.lbChart = new System.Windows.Forms.Label();
            this.tbCode = new System.Windows.Forms.TextBox();
            this.lbCode = new System.Windows.Forms.Label();
            this.btnDeleteStock = new System.Windows.Forms.Button();
            this.btnDeleteGroup = new System.Windows.Forms.Button();
            this.btnAddGroup = new System.Windows.Forms.Button();
            this.btnSearch = new System.Windows.Forms.Button();
            this.gbCurrentStock.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbCurrentStock
            // 
            this.gbCurrentStock.Controls.Add(this.btnSearch);
            this.gbCurrentStock.Controls.Add(this.cbExchange);
            this.gbCurrentStock.Controls.Add(this.btnSave);
            this.gbCurrentStock.Controls.Add(this.cbCharts);
            this.gbCurrentStock.Controls.Add(this.lbChart);
            this.gbCurrentStock.Controls.Add(this.tbCode);
            this.gbCurrentStock.Controls.Add(this.lbCode);
            this.gbCurrentStock.Location = new System.Drawing.Point(8, 14);
            this.gbCurrentStock.Name = "gbCurrentStock";
            this.gbCurrentStock.Size = new System.Drawing.Size(182, 174);
            this.gbCurrentStock.TabIndex = 1;
            this.gbCurrentStock.TabStop = false;
            this.gbCurrentStock.Text = "Current Stock";
            // 
            // cbExchange
            // 
            this.cbExchange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbExchange.FormattingEnabled = true;
            this.cbExchange.Location = new System.Drawing.Point(51, 81);
            this.cbExchange.Name = "cbExchange";
            this.cbExchange.Size = new System.Drawing.Size(74, 21);
            this.cbExchange.TabIndex = 3;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(83, 132);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 6;
            this.btnSave.Text = "Save as...";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // cbCharts
            // 
            this.cbCharts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCharts.FormattingEnabled = true;
            this.cbCharts.Location = new System.Drawing.Point(79, 105);
            this.cbCharts.Name = "cbCharts";
            this.cbCharts.Size = new System.Drawing.Size(121, 21);
            this.cbCharts.TabIndex = 5;
            this.cbCharts.SelectionChangeCommitted += new System.EventHandler(this.cbCharts_SelectionChangeCommitted);
            // 
            // lbChart
            // 
            this.lbChart.Location = new System.Drawing.Point(25, 105);
            this.lbChart.Name = "lbChart";
            this.lbChart.Size = new System.Drawing.Size(42, 21);
            this.lbChart.TabIndex = 4;
            this.lbChart.Text = "Chart:";
            this.lbChart.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbCode
            // 
            this.tbCode.Location = new System.Drawing.Point(100, 29);
            this.tbCode.Name = "tbCode";
            this.tbCode.Size = new System.Drawing.Size(100, 20);
            this.tbCode.TabIndex = 2;
            this.tbCode.Leave += new System.EventHandler(this.tbCode_Leave);
            this.tbCode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbCode_KeyPress);
            // 
            // lbCode
            // 
            this.lbCode.Location = new System.Drawing.Point(15, 32);
            this.lbCode.Name = "lbCode";
            this.lbCode.Size = new System.Drawing.Size(52, 17);
            this.lbCode.TabIndex = 0;
            this.lbCode.Text = "Symbol:";
            this.lbCode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnDeleteStock
            // 
            this.btnDeleteStock.FlatAppearance.BorderSize = 0;
            this.btnDeleteStock.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDeleteStock.Location = new System.Drawing.Point(117, 200);
            this.btnDeleteStock.Name = "btnDeleteStock";
            this.btnDeleteStock.Size = new System.Drawing.Size(16, 16);
            this.btnDeleteStock.TabIndex = 10;
            this.btnDeleteStock.UseVisualStyleBackColor = true;
            this.btnDeleteStock.Click += new System.EventHandler(this.btnDeleteStock_Click);
            // 
            // btnDeleteGroup
            // 
            this.btnDeleteGroup.FlatAppearance.BorderSize = 0;
            this.btnDeleteGroup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDeleteGroup.Location = new System.Drawing.Point(91, 200);
            this.btnDeleteGroup.Name = "btnDeleteGroup";
            this.btnDeleteGroup.Size = new System.Drawing.Size(16, 16);
            this.btnDeleteGroup.TabIndex = 9;
            this.btnDeleteGroup.UseVisualStyleBackColor = true;
            this.btnDeleteGroup.Click += new System.EventHandler(this.btnDeleteGroup_Click);
            // 
            // btnAddGroup
            // 
            this.btnAddGroup.FlatAppearance.BorderSize = 0;
            this.btnAddGroup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAddGroup.Location = new System.Drawing.Point(59, 200);
            this.btnAddGroup.Name = "btnAddGroup";
            this.btnAddGroup.Size = new System.Drawing.Size(16, 16);
            this.btnAddGroup.TabIndex = 8;
            this.btnAddGroup.UseVisualStyleBackColor = true;
            this.btnAddGroup.Click += new System.EventHandler(this.btnAddGroup_Click);
            // 
            // btnSearch
            // 
            this.btnSearch.FlatAppearance.BorderSize = 0;
            this.btnSearch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSearch.Location = new System.Drawing.Point(160, 55);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(16, 16);
            this.btnSearch.TabIndex = 9;
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // WatchListsBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnDeleteStock);
            this.Controls.Add(this.btnDeleteGroup);
            this.Controls.Add(this.btnAddGroup);
            this.Controls.Add(this.gbCurrentStock);
            this.Name = "WatchListsBar";
            this.Size = new System.Drawing.Size(208, 249);
            this.Resize += new System.EventHandler(this.WatchListsBar_Resize);
            this.Controls.SetChildIndex(this.gbCurrentStock, 0);
            this.Controls.SetChildIndex(this.btnAddGroup, 0);
            this.Controls.SetChildIndex(this.btnDeleteGroup, 0);
            this.Controls.SetChildIndex(this.btnDeleteStock, 0);
            this.gbCurrentStock.ResumeLayout(false);
            this.gbCurrentStock.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbCurrentStock;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.ComboBox cbCharts;
        private System.Windows.Forms.Label lbChart;
        private System.Windows.Forms.ComboBox cbExchange;
        private System.Windows.Forms.TextBox tbCode;
        private System.Windows.Forms.Label lbCode;
        private System.Windows.Forms.Button btnDeleteStock;
        private System.Windows.Forms.Button btnDeleteGroup;
        private System.Windows.Forms.Button btnAddGroup;
        private System.Windows.Forms.Button btnSearch;
    }
}
