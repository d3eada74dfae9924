/*
 * A popup form that displays an HTML string in an embedded browser, with navigation, context menu,
 * shortcuts and script errors turned off. SetContent sets the title and loads the HTML, which
 * raises DocumentCompleted. That handler rewrites image sources and links that were resolved
 * against "about:" into absolute addresses under Program.BaseURL. It also hooks every link's
 * click, so el_Click can cancel navigation and pass the href to Program.FireLink.
 */
using System;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Forms;
using Crownwood.DotNetMagic.Common;

namespace ELRIVIK
{
    public partial class PopMsgWnd : DotNetMagicForm
    {
        #region Designer methods

        public PopMsgWnd()
        {
            Style = VisualStyle.Office2007Blue;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // The button is hidden and has no behaviour.
            button1.Visible = false;
            // Navigation is disabled so the loaded HTML stays in place; link clicks are routed
            // through el_Click instead.
            browser.AllowNavigation = false;
            browser.IsWebBrowserContextMenuEnabled = false;
            browser.WebBrowserShortcutsEnabled = false;
            browser.ScriptErrorsSuppressed = true;
            browser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(browser_DocumentCompleted);
        }

        void browser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Rewrite relative image links to the web location
            string src;
            // HTML loaded from a string gets relative paths prefixed with "about:". For example,
            // "about:/img/x.png" becomes "/img/x.png" after Substring(6), and
            // "about:blank/img/x.png" becomes "/img/x.png" after Substring(11). Each is then
            // appended to BaseURL.
            foreach (HtmlElement el in browser.Document.Images)
            {
                src = el.GetAttribute("src");
                if (src.StartsWith("about:/", StringComparison.CurrentCultureIgnoreCase))
                {
                    src = src.Substring(6);
                    el.SetAttribute("src", Program.BaseURL + src);
                }
                else if (src.StartsWith("about:blank/"))
                {
                    src = src.Substring(11);
                    el.SetAttribute("src", Program.BaseURL + src);
                }
            }
            string href;
            foreach (HtmlElement el in browser.Document.Links)
            {
                href = el.GetAttribute("href");
                // Links to the page top are emptied of text and target, so el_Click ignores them.
                if (href.StartsWith("about:blank#top", StringComparison.CurrentCultureIgnoreCase))
                {
                    el.InnerText = "";
                    el.SetAttribute("href", "");
                }
                else if (href.StartsWith("about:www.chartportal.example", StringComparison.CurrentCultureIgnoreCase))
                {
                    el.SetAttribute("href", "www.chartportal.example");
                }
                // Regardless of the above, intercept the link navigation, so the links can be handled
                el.Click += new HtmlElementEventHandler(el_Click);
            }
        }

        void el_Click(object sender, HtmlElementEventArgs e)
        {
            // Setting ReturnValue to false cancels the browser's own handling of the click.
            e.ReturnValue = false;
            HtmlElement el = browser.Document.ActiveElement;
            // Only an anchor that holds focus is handled; any other active element is ignored.
            if (el != null && el.TagName.Equals("a", StringComparison.CurrentCultureIgnoreCase))
            {
                try
                {
                    string href = el.GetAttribute("href");
                    if (href != null && href.Length > 0)
                        Program.FireLink(href);
                }
                catch (Exception x)
                {
                    MessageBox.Show(x.Message);
                }
            }
        }

        #endregion

        #region Developer Logic

        public void SetContent(string title, string motd)
        {
            Text = title;
            // Setting DocumentText loads the HTML asynchronously and later raises
            // DocumentCompleted, where the rewriting happens.
            browser.DocumentText = motd;
        }

        #endregion

        #region Event Handlers

        private void button1_Click(object sender, EventArgs e)
        {
        }

        #endregion
    }
}
