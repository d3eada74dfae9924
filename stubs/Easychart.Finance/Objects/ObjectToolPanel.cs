// Stand-in for the Easychart.Finance charting library (not available from any registry): a button for each registered drawing tool.
using System;
using System.Windows.Forms;

namespace Easychart.Finance.Objects
{
    public class ObjectToolPanel : Panel
    {
        private const int ButtonHeight = 26;

        private ObjectManager m_manager;

        /// <summary>
        /// The manager the tools place objects with; setting it makes a button for each of ObjectManager.Tools
        /// </summary>
        public ObjectManager Manager
        {
            get { return m_manager; }
            set
            {
                m_manager = value;
                Controls.Clear();
                foreach (ObjectInit tool in ObjectManager.Tools)
                {
                    Button button = new Button();
                    button.Text = tool.Name;
                    button.Tag = tool;
                    button.SetBounds(0, Controls.Count * ButtonHeight, Width, ButtonHeight);
                    button.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    button.Click += new EventHandler(Button_Click);
                    Controls.Add(button);
                }
                Height = CalcHeight();
            }
        }

        /// <summary>
        /// The height the buttons need
        /// </summary>
        public int CalcHeight()
        {
            return Controls.Count * ButtonHeight;
        }

        private void Button_Click(object sender, EventArgs e)
        {
            ObjectInit tool = (ObjectInit)((Button)sender).Tag;
            m_manager.PlaceObject(Activator.CreateInstance(tool.ObjectType) as BaseObject, tool.InitMethod);
        }
    }
}
