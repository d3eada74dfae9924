/*
 * Keeps one process-wide list of Exchange records that is filled from Exchanges.xml in the working
 * directory the first time the Exchanges property is read, and offers lookup by ID, a
 * tab-separated dump in a message box, and writing the list back to the same file. Loading happens
 * once per process, because later reads return the cached list. Records whose EX_ID is already in
 * the list are dropped, so the first one read for each ID wins.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.IO;

namespace ELRIVIK.Common
{
    [XmlRoot("ExchangeCollection", Namespace = "", IsNullable = false)]
    public class ExchangeCollection
    {
        /// <summary>
        /// Linear scan that returns the first exchange whose EX_ID matches, or null if none does;
        /// reading Exchanges here loads the file on first use.
        /// </summary>
        public static Exchange GetExchange(int exID)
        {
            foreach (Exchange ex in Exchanges)
            {
                if (ex.EX_ID == exID)
                {
                    return ex;
                }
            }
            return null;
        }

        public static void Report()
        {
            // Builds one line per exchange with five tab-separated fields; an empty list shows an
            // empty box.
            string report = "";
            foreach (Exchange ex in Exchanges)
            {
                report += ex.EX_ID;
                report += "\t";
                report += ex.ToString();
                report += "\t";
                report += ex.Abreviation;
                report += "\t";
                report += ex.MetaStockDirectory;
                report += "\t";
                report += ex.YahooFormatString;
                report += "\n";
            }
            MessageBox.Show(report);
        }

        private static List<Exchange> m_Exchanges;
        [XmlArray("Exchanges")]
        public static List<Exchange> Exchanges
        {
            get
            {
                // The list is created before loading, so LoadExchangesFromFile adds into it, and
                // if deserializing throws, the list stays non-null and empty and is never loaded
                // again.
                if (m_Exchanges == null)
                {
                    m_Exchanges = new List<Exchange>();
                    LoadExchangesFromFile();
                    if (m_Exchanges.Count == 0)
                    {
                        // This shows both when the file holds no records and when it does not
                        // exist.
                        MessageBox.Show("Sorry, the Exchanges.xml file appears to be empty.");
                    }
                }
                return m_Exchanges;
            }
        }

        /// <summary>
        /// Overwrites Exchanges.xml with the current list and returns false after showing the
        /// exception message if any step fails.
        /// </summary>
        private static bool SaveExchangesToFile()
        {
            string strFileName = "Exchanges.xml";
            bool retVal = false;
            try
            {
                if (System.IO.File.Exists(strFileName))
                {
                    System.IO.File.Delete(strFileName);
                }
                XmlSerializer s = new XmlSerializer(typeof(List<Exchange>));
                using (TextWriter w = new StreamWriter(strFileName))
                {
                    s.Serialize(w, Exchanges);
                }
                retVal = true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error loading Exchanges!");
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// Returns true only when Exchanges.xml exists and was read, adding each record with a new
        /// EX_ID to m_Exchanges; a missing file returns false without adding anything.
        /// </summary>
        private static bool LoadExchangesFromFile()
        {
            XmlSerializer reader = new XmlSerializer(typeof(List<Exchange>));
            if (reader != null)
            {
                string sFullPath = @".\Exchanges.xml";
                if (!File.Exists(sFullPath) && File.Exists("Exchanges.xml"))
                {
                    File.Copy("Exchanges.xml", sFullPath);
                }
                if (File.Exists("Exchanges.xml"))
                {
                    StreamReader file = new System.IO.StreamReader(@"Exchanges.xml");
                    XmlTextReader xmlFileReader = new XmlTextReader(file);
                    // With no resolver, external entities and DTDs referenced by the file are not
                    // fetched.
                    xmlFileReader.XmlResolver = null;
                    List<Exchange> lstExchanges;
                    try
                    {
                        lstExchanges = (List<Exchange>)reader.Deserialize(xmlFileReader);
                    }
                    finally
                    {
                        // The reader is closed even when Deserialize throws, and the exception
                        // then leaves this method.
                        xmlFileReader.Close();
                    }

                    foreach (Exchange e in lstExchanges)
                    {
                        if (m_Exchanges == null)
                        {
                            m_Exchanges = new List<Exchange>();
                        }
                        //-- we need to check for duplicates
                        if (m_Exchanges != null)
                        {
                            // For example, records with IDs 1, 2, 1 add only the first two.
                            bool isDup = false;
                            foreach (Exchange dup in m_Exchanges)
                            {
                                if (dup.EX_ID == e.EX_ID)
                                {
                                    isDup = true;
                                    break;
                                }
                            }
                            if (!isDup)
                            {
                                m_Exchanges.Add(e);
                            }
                        }
                    }
                    return true;
                }
            }
            return false;
        }
    }
}
