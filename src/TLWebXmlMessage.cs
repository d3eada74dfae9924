/*
 * Builds an XML form envelope with the credentials followed by any fields added through PackXml,
 * posts it over HTTP as UTF-8 text/xml, and parses the reply. PackXml calls must come before
 * GetReply, because Build reads the accumulated fields at that moment. The reply is null unless
 * the status is OK, and network failures or timeouts surface as exceptions to the caller.
 */
using System;
using System.Text;
using System.Xml;
using System.Net;
using System.IO;
using System.Windows.Forms;

namespace ELRIVIK
{
    class TLWebXmlMessage
    {
        private string m_username;
        private string m_password;
        /// <summary>
        /// Starts null and grows with each PackXml call. Concatenating null in C# yields an empty
        /// string, so Build also works with no fields.
        /// </summary>
        private string m_data;

        // Constructor for PostXMLTransaction
        public TLWebXmlMessage(string username, string password)
        {
            m_username = username;
            m_password = password;
        }

        public void PackXml(string name, string data)
        {
            m_data += ELRIVIKUtils.PackXmlNode(name, data);
        }

        private string Build()
        {
            // Credentials always come first, followed by the packed fields in the order PackXml
            // was called.
            string xmlstr = "<xform><instance>";
            xmlstr += ELRIVIKUtils.PackXmlNode("UserName", m_username);
            xmlstr += ELRIVIKUtils.PackXmlNode("Password", m_password);
			xmlstr += m_data;
			xmlstr += "</instance></xform>";
			return xmlstr;
        }

        private XmlDocument PostXMLTransaction(string url, XmlDocument doc)
        {
            XmlDocument result_doc = null;

            HttpWebRequest req = null;
            HttpWebResponse rsp = null;
            Stream reqStream = null;
            Stream respStream = null;

            req = (HttpWebRequest)WebRequest.Create(url);

            //convert xml to bytes ready for binary transmission
            byte[] bytes = Encoding.UTF8.GetBytes(doc.InnerXml);
            req.Method = WebRequestMethods.Http.Post;
            req.ContentLength = bytes.Length;
            // Timeout is in milliseconds and applies to both GetRequestStream and GetResponse.
            req.Timeout = 10000; // 10 seconds seems doable, hopefully.

            //We have to tell the receiving hosting page that we are sending XML
            req.ContentType = @"text/xml; encoding='utf-8'";
            //whack the bytes into the request
            reqStream = req.GetRequestStream();
            try
            {
                reqStream.Write(bytes, 0, bytes.Length);
            }
            finally
            {
                reqStream.Close();
            }


            //Post the request and read any response data from the server
            rsp = (HttpWebResponse)req.GetResponse();
            try
            {
                // HttpWebRequest throws a WebException for error statuses, so this check only
                // filters out other non-200 successes.
                if (rsp.StatusCode == HttpStatusCode.OK)
                {
                    respStream = rsp.GetResponseStream();
                    XmlTextReader xtr = new XmlTextReader(respStream);
                    // With no resolver, the reader does not fetch external resources that the
                    // reply refers to.
                    xtr.XmlResolver = null;
                    XmlDocument xdoc = new XmlDocument();
                    xdoc.Load(xtr);
                    result_doc = xdoc;
                    xtr.Close();
                }
            }
            finally
            {
                rsp.Close();
                reqStream.Close();   //redundant, because we closed reqStream earlier.
                if (respStream != null)
                    respStream.Close();
                rsp.Close();
            }

            return result_doc;
        }

        public XmlDocument GetReply(string url)
        {
            XmlDocument xdoc = new XmlDocument();
            // Parsing the envelope first means malformed packed data throws an XmlException before
            // any request is sent.
            xdoc.LoadXml(Build());

            return PostXMLTransaction(url, xdoc);
        }
    }
}
