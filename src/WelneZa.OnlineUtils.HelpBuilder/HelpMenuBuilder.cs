/*
 * Builds a help menu from an XML document of HelpItem elements, each carrying url, catagory and
 * subcatagory attributes. The document is either assigned through HelpDoc or fetched over HTTP by
 * LoadFromUrl, and BuildMenu should be called after that. BuildMenu nests each item under a
 * category submenu and an optional subcategory submenu, which are found by their text or created.
 * Clicking an item hands its stored url to Process.Start.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Xml;
using System.Diagnostics;

namespace WelneZa.OnlineUtils.HelpBuilder
{
    public class HelpMenuBuilder
    {
        private XmlDocument m_document;
        private string m_noHelpMsg;

        public HelpMenuBuilder(string noHelpMsg)
        {
            m_noHelpMsg = noHelpMsg;
        }

        public void BuildMenu(ToolStripMenuItem helpMenu, int insertFrom)
        {
            // Advances only when something is inserted directly into helpMenu, so comparing it
            // with insertFrom at the end decides whether the placeholder item is needed.
            int index = insertFrom;

            if (m_document != null)
            {
                XmlNodeList nodes = m_document.GetElementsByTagName("HelpItem");

                foreach (XmlNode node in nodes)
                {
                    ToolStripMenuItem item = new ToolStripMenuItem(node.InnerText);
                    // Each HelpItem must have url, catagory and subcatagory attributes, because a
                    // missing one makes the indexer return null and the Value read throws; an
                    // empty value means no grouping at that level.
                    item.Tag = node.Attributes["url"].Value;
                    item.Click += new System.EventHandler(item_Click);

                    string catagory = node.Attributes["catagory"].Value;
                    string subcatagory = node.Attributes["subcatagory"].Value;

                    // Returns null for an empty category, and in that case the item is inserted
                    // directly at index.
                    ToolStripMenuItem menu = InsertCatagoryMenu(helpMenu, ref index, catagory);

                    if (menu != null)
                    {
                        menu = InsertSubCatagoryMenu(menu, subcatagory);
                    }

                    if (menu != null)
                    {
                        menu.DropDownItems.Add(item);
                    }
                    else
                    {
                        helpMenu.DropDownItems.Insert(index++, item);
                    }

                }                
            }

            // A category that already existed does not advance index, so only items or categories
            // newly inserted into helpMenu here prevent the disabled message.
            if (index == insertFrom)
            {
                ToolStripMenuItem noItems = new ToolStripMenuItem(m_noHelpMsg);
                noItems.Enabled = false;
                helpMenu.DropDownItems.Insert(insertFrom, noItems);
            }
        }

        /// <summary>
        /// Insert or find a catagory sub dropdown menu item
        /// </summary>
        private ToolStripMenuItem InsertCatagoryMenu(ToolStripMenuItem helpMenu, ref int insertFrom, string catagory)
        {
            ToolStripMenuItem menu = null;

            // An empty category returns null, which callers treat as "insert into the parent
            // directly".
            if (catagory.Length == 0)
            {
                return menu;
            }

            foreach (ToolStripItem item in helpMenu.DropDownItems)
            {
                // Exact type comparison, so items of a derived menu type are never matched by
                // text.
                if (item.GetType() == typeof(ToolStripMenuItem))
                {
                    ToolStripMenuItem mi = (ToolStripMenuItem)item;

                    if (mi.Text == catagory)
                    {
                        return mi;
                    }
                }
            }           

            menu = new ToolStripMenuItem(catagory);


            // New categories go at insertFrom, and the ref increment keeps later ones after it,
            // preserving document order.
            helpMenu.DropDownItems.Insert(insertFrom, menu);                
            insertFrom++;            
                                  
            return menu;
        }

        /// <summary>
        /// Insert or find a sub catagory sub dropdown menu item
        /// </summary>
        private ToolStripMenuItem InsertSubCatagoryMenu(ToolStripMenuItem menu, string sub_cat)
        {
            if (sub_cat.Length == 0)
            {
                // An empty subcategory returns the category itself, so the item lands directly in
                // it.
                return menu;
            }

            // Subcategories always insert at position 0, so they stack in reverse: "A" then "B"
            // leaves B above A.
            int index = 0;
            return InsertCatagoryMenu(menu, ref index, sub_cat);
        }


        /// <summary>
        /// Get or Set the Help doc to work with
        /// </summary>
        public XmlDocument HelpDoc
        {
            get
            {
                return m_document;
            }
            set
            {
                m_document = value;
            }
        }

        /// <summary>
        /// Load the Help Doc from a specified URL
        /// </summary>
        /// <returns>Success</returns>
        public bool LoadFromUrl(string url)
        {
            // Stays false when the status is not OK, and m_document then keeps its previous value.
            bool success = false;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                HttpWebRequest helpDocReq = (HttpWebRequest)WebRequest.Create(url);
                using (HttpWebResponse docResponse = (HttpWebResponse)helpDocReq.GetResponse())
                {
                    if (docResponse.StatusCode == HttpStatusCode.OK)
                    {
                        StreamReader reader = new StreamReader(docResponse.GetResponseStream());

                        XmlDocument hDoc = new XmlDocument();
                        // A null resolver stops the parser from fetching external DTDs or entities
                        // referenced by the downloaded XML.
                        hDoc.XmlResolver = null;
                        hDoc.Load(reader);

                        m_document = hDoc;

                        reader.Close();
                        success = true;
                    }
                }
            }
            catch (Exception e)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(e.Message);
                success = false;
            }

            Cursor.Current = Cursors.Default;

            return success;
        }

        /// <summary>
        /// Launch our URL for help
        /// </summary>
        private void item_Click(object sender, EventArgs e)
        {
            // Declared outside the try block so the failure message can still show it.
            string url = "";

            try
            {
                ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
                url = menuItem.Tag.ToString();

                Process.Start(url);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to launch: " + url + "\n" + ex.Message);
            }
        }
    }
}
