/*
 * Lists the stocks of the exchanges' MetaStock MASTER files and lets the user pick one. The
 * constructor reads each shown exchange's MASTER file once into m_stocks. FillList rebuilds the
 * list view from that cache each time the filter text changes, matching the code or the name
 * case-insensitively. OK stores the tag of the selected row, read through SelectedSymbol, and
 * closes with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace ELRIVIK.Common
{
    /// <summary>
    /// Finds a stock in the MetaStock data: the MASTER file of each exchange's folder.
    /// </summary>
    public class FindStockDlg : Form
    {
        private const int RecordSize = 53;

        private List<WatchListItem> m_stocks = new List<WatchListItem>();
        private WatchListItem m_selected;
        private Label lbFilter;
        private TextBox tbFilter;
        private ListView lvStocks;
        private Button btnOK;
        private Button btnCancel;

        public FindStockDlg(string baseDirectory, bool showHidden)
        {
            InitializeComponent();

            foreach (Exchange exchange in ExchangeCollection.Exchanges)
            {
                // Hidden exchanges are read only when showHidden is true. An exchange whose folder
                // has no MASTER file is skipped without a message.
                if (exchange.Visible || showHidden)
                {
                    string master = Path.Combine(baseDirectory, exchange.MetaStockDirectory, "MASTER");
                    if (File.Exists(master))
                    {
                        ReadMaster(master, exchange.EX_ID);
                    }
                }
            }
            // The filter box is empty at this point, so the first fill shows every stock read.
            FillList();
        }

        /// <summary>
        /// The stock chosen (name and symbol, no chart), set by OK.
        /// </summary>
        public WatchListItem SelectedSymbol
        {
            get
            {
                return m_selected;
            }
        }

        /// <summary>
        /// Adds the stocks of one MASTER file: 53-byte records after a 53-byte header,
        /// name at bytes 7-22, symbol at bytes 36-49.
        /// </summary>
        private void ReadMaster(string fileName, int exchangeID)
        {
            byte[] data = File.ReadAllBytes(fileName);

            // Starts after the header and stops before a trailing partial record. For example, a
            // 200-byte file gives records at 53 and 106 only, because 159 + 53 exceeds 200.
            for (int pos = RecordSize; pos + RecordSize <= data.Length; pos += RecordSize)
            {
                // Fields are padded with spaces or NULs, and both are trimmed from each end.
                string name = Encoding.ASCII.GetString(data, pos + 7, 16).Trim(' ', '\0');
                string code = Encoding.ASCII.GetString(data, pos + 36, 14).Trim(' ', '\0');

                // Records with a blank symbol are dropped. A blank name is kept.
                if (code.Length > 0)
                {
                    m_stocks.Add(new WatchListItem(name, new Symbol(exchangeID, code), null));
                }
            }
        }

        private void FillList()
        {
            // An empty filter matches every stock, since every string contains the empty string.
            string filter = tbFilter.Text.Trim().ToUpper();

            // BeginUpdate and EndUpdate keep the control from redrawing after each added row.
            lvStocks.BeginUpdate();
            lvStocks.Items.Clear();
            foreach (WatchListItem stock in m_stocks)
            {
                if (stock.Symbol.Code.ToUpper().Contains(filter) || stock.Name.ToUpper().Contains(filter))
                {
                    // The exchange IDs here were taken from ExchangeCollection.Exchanges in the
                    // constructor.
                    Exchange exchange = ExchangeCollection.GetExchange(stock.Symbol.ExchangeID);
                    ListViewItem item = new ListViewItem(stock.Symbol.Code + " - " + stock.Name + " (" + exchange.Abreviation + ")");
                    item.Tag = stock;
                    lvStocks.Items.Add(item);
                }
            }
            lvStocks.EndUpdate();
        }

        private void InitializeComponent()
        {
            this.lbFilter = new Label();
            this.tbFilter = new TextBox();
            this.lvStocks = new ListView();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.lbFilter.AutoSize = true;
            this.lbFilter.Location = new Point(12, 15);
            this.lbFilter.Name = "lbFilter";
            this.lbFilter.Text = "Find:";

            this.tbFilter.Location = new Point(52, 12);
            this.tbFilter.Name = "tbFilter";
            this.tbFilter.Size = new Size(280, 20);
            this.tbFilter.TabIndex = 0;
            this.tbFilter.TextChanged += new EventHandler(this.tbFilter_TextChanged);

            this.lvStocks.Location = new Point(12, 40);
            this.lvStocks.Name = "lvStocks";
            this.lvStocks.Size = new Size(320, 240);
            this.lvStocks.View = View.Details;
            this.lvStocks.HeaderStyle = ColumnHeaderStyle.None;
            this.lvStocks.Columns.Add("Stock", 296);
            this.lvStocks.MultiSelect = false;
            this.lvStocks.HideSelection = false;
            this.lvStocks.FullRowSelect = true;
            this.lvStocks.TabIndex = 1;

            this.btnOK.Location = new Point(176, 290);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);

            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(257, 290);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";

            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(344, 325);
            this.Controls.Add(this.lbFilter);
            this.Controls.Add(this.tbFilter);
            this.Controls.Add(this.lvStocks);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "FindStockDlg";
            this.Text = "Find Stock";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void tbFilter_TextChanged(object sender, EventArgs e)
        {
            FillList();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // MultiSelect is off, so at most one row is selected. With none selected, OK leaves
            // the dialog open.
            if (lvStocks.SelectedItems.Count == 1)
            {
                m_selected = (WatchListItem)lvStocks.SelectedItems[0].Tag;
                this.DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
