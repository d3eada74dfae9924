/*
 * Describes one stock exchange for XML serialization. Each property maps to an attribute of an
 * Exchange element, and the parameterless constructor lets XmlSerializer create instances. Other
 * classes look an exchange up by EX_ID. They join MetaStockDirectory to a base folder to find its
 * MASTER file, format Yahoo codes with YahooFormatString, and show Abreviation next to stock
 * names.
 */
using System.Xml.Serialization;

namespace ELRIVIK.Common
{
    /// <summary>
    /// A stock exchange as listed in Exchanges.xml.
    /// </summary>
    [XmlRoot("Exchange", Namespace = "", IsNullable = false)]
    public class Exchange
    {
        private int m_id;
        private string m_name;
        private string m_abreviation;
        private string m_metaStockDirectory;
        private string m_yahooFormatString;
        /// <summary>
        /// Defaults to true, so an exchange whose element has no Visible attribute is shown.
        /// FindStockDlg reads hidden exchanges only when asked to show them.
        /// </summary>
        private bool m_visible = true;

        public Exchange()
        {
        }

        [XmlAttribute(DataType = "int")]
        public int EX_ID
        {
            get
            {
                return m_id;
            }
            set
            {
                m_id = value;
            }
        }

        [XmlAttribute(DataType = "string")]
        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }

        [XmlAttribute(DataType = "string")]
        public string Abreviation
        {
            get
            {
                return m_abreviation;
            }
            set
            {
                m_abreviation = value;
            }
        }

        /// <summary>
        /// Folder of this exchange's MetaStock data, under the data source's base directory.
        /// </summary>
        [XmlAttribute(DataType = "string")]
        public string MetaStockDirectory
        {
            get
            {
                return m_metaStockDirectory;
            }
            set
            {
                m_metaStockDirectory = value;
            }
        }

        /// <summary>
        /// Format giving the Yahoo code from the stock code, e.g. "{0}.AX".
        /// </summary>
        [XmlAttribute(DataType = "string")]
        public string YahooFormatString
        {
            get
            {
                return m_yahooFormatString;
            }
            set
            {
                m_yahooFormatString = value;
            }
        }

        [XmlAttribute(DataType = "boolean")]
        public bool Visible
        {
            get
            {
                return m_visible;
            }
            set
            {
                m_visible = value;
            }
        }

        /// <summary>
        /// Lists and combo boxes show the exchange by its name. This returns null when no name was
        /// set.
        /// </summary>
        public override string ToString()
        {
            return m_name;
        }
    }
}
