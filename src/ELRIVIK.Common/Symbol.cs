/*
 * Identifies a stock by exchange ID and code. Both are serialized as attributes of a Symbol
 * element, and the parameterless constructor serves XmlSerializer. ToYahoo looks up the exchange
 * and applies its format. ToMetaStock and ToString return the code unchanged.
 */
using System;
using System.Xml.Serialization;

namespace ELRIVIK.Common
{
    /// <summary>
    /// A stock code on an exchange.
    /// </summary>
    [XmlRoot("Symbol", Namespace = "", IsNullable = false)]
    public class Symbol
    {
        private int m_exchangeID;
        private string m_code;

        public Symbol()
        {
        }

        public Symbol(int exchangeID, string code)
        {
            m_exchangeID = exchangeID;
            m_code = code;
        }

        [XmlAttribute(DataType = "int")]
        public int ExchangeID
        {
            get
            {
                return m_exchangeID;
            }
            set
            {
                m_exchangeID = value;
            }
        }

        [XmlAttribute(DataType = "string")]
        public string Code
        {
            get
            {
                return m_code;
            }
            set
            {
                m_code = value;
            }
        }

        /// <summary>
        /// The code in Yahoo form, from the exchange's YahooFormatString (e.g. "{0}.AX").
        /// </summary>
        public string ToYahoo()
        {
            Exchange exchange = ExchangeCollection.GetExchange(m_exchangeID);

            // An exchange ID with no entry falls back to the bare code.
            if (exchange == null)
            {
                return m_code;
            }
            // With the format "{0}.AX" and the code "ABC", this returns "ABC.AX".
            return String.Format(exchange.YahooFormatString, m_code);
        }

        public string ToMetaStock()
        {
            return m_code;
        }

        public override string ToString()
        {
            return m_code;
        }
    }
}
