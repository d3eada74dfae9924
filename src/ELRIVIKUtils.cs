/*
 * Static helpers for small XML fragments. PackXmlNode wraps HTML-encoded text in matching start
 * and end tags. GetXmlNodeContent and GetXmlNode look up a child by XPath and return null when the
 * parent or the match is missing.
 */
using System.Windows.Forms;
using System.Web;
using System.Net.NetworkInformation;

using System.Xml;

namespace ELRIVIK
{
    public class ELRIVIKUtils
    {
        public static string PackXmlNode(string name, string content)
        {
            // Encoding escapes characters such as < and & so content cannot break the surrounding
            // markup; the tag name is used unescaped.
            content = HttpUtility.HtmlEncode(content);

            return "<" + name + ">" + content + "</" + name + ">";
        }

        public static string GetXmlNodeContent(string name, XmlNode node, bool asXML)
        {
            string sContent = null;
            if (node != null)
            {
                XmlNode rN = node.SelectSingleNode(name);
                if (rN != null)
                {
                    if(asXML)
                    {
                        sContent = rN.InnerXml;
                    }
                    else
                    {
                        sContent = rN.InnerText;
                    }                     
                }
            }

            return sContent;
        }

        public static XmlNode GetXmlNode(string name, XmlNode node)
        {
            if (node != null)
            {
                return node.SelectSingleNode(name);                    
            }

            return null;
        }
    }
}
