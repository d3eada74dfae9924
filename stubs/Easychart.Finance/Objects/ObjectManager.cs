// Stand-in for the Easychart.Finance charting library (not available from any registry): the registered drawing tools and the objects of one chart.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Easychart.Finance.Win;

namespace Easychart.Finance.Objects
{
    public class ObjectManager
    {
        private static readonly List<Type> s_types = new List<Type>();
        private static readonly List<ObjectInit> s_tools = new List<ObjectInit>();

        private BaseObject m_placing;
        private string m_placingInit;
        private Graphics m_formGraphics;

        public ObjectManager(ChartWinControl chart)
        {
            Chart = chart;
            chart.MouseDown += new MouseEventHandler(Chart_MouseDown);
            chart.DoubleClick += new EventHandler(Chart_DoubleClick);
        }

        /// <summary>
        /// Registers the type once; a BaseObject type adds the tools its RegObject() returns
        /// </summary>
        public static void AddCustomObjectType(Type t)
        {
            if (s_types.Contains(t))
            {
                return;
            }
            s_types.Add(t);
            if (typeof(BaseObject).IsAssignableFrom(t))
            {
                s_tools.AddRange(((BaseObject)Activator.CreateInstance(t)).RegObject());
            }
        }

        public static ObjectInit[] Tools
        {
            get { return s_tools.ToArray(); }
        }

        public ChartWinControl Chart { get; }

        public List<BaseObject> Objects { get; } = new List<BaseObject>();

        /// <summary>
        /// Where the selected object is shown
        /// </summary>
        public PropertyGrid PropertyGrid { get; set; }

        public BaseObject SelectedObject { get; private set; }

        /// <summary>
        /// A Graphics of the chart for measuring outside painting
        /// </summary>
        public Graphics FormGraphics
        {
            get
            {
                if (m_formGraphics == null)
                {
                    m_formGraphics = Chart.CreateGraphics();
                }
                return m_formGraphics;
            }
        }

        public void AddObject(BaseObject o)
        {
            o.Manager = this;
            Objects.Add(o);
            Chart.Invalidate();
        }

        public void RemoveObject(BaseObject o)
        {
            Objects.Remove(o);
            if (o == SelectedObject)
            {
                Select(null);
            }
            Chart.Invalidate();
        }

        /// <summary>
        /// The object is added where the price area is next clicked, after its public method initMethod (when not null) runs
        /// </summary>
        public void PlaceObject(BaseObject o, string initMethod)
        {
            m_placing = o;
            m_placingInit = initMethod;
            Chart.Cursor = Cursors.Cross;
        }

        /// <summary>
        /// Draws the objects, each with CurrentGraphics set to g
        /// </summary>
        internal void Draw(Graphics g)
        {
            foreach (BaseObject o in Objects)
            {
                o.CurrentGraphics = g;
                o.Draw(g);
                o.CurrentGraphics = null;
            }
        }

        private void Select(BaseObject o)
        {
            SelectedObject = o;
            if (PropertyGrid != null)
            {
                PropertyGrid.SelectedObject = o;
            }
        }

        private void Chart_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            if (m_placing != null)
            {
                if (!Chart.PriceArea.Contains(e.X, e.Y))
                {
                    return;
                }
                BaseObject o = m_placing;
                m_placing = null;
                Chart.Cursor = Cursors.Default;
                ObjectPoint p = Chart.FromPixel(e.X, e.Y);
                for (int i = 0; i < o.ControlPoints.Length; i++)
                {
                    o.ControlPoints[i] = p;
                }
                if (m_placingInit != null)
                {
                    o.GetType().GetMethod(m_placingInit).Invoke(o, null);
                }
                AddObject(o);
                Select(o);
                return;
            }
            for (int i = Objects.Count - 1; i >= 0; i--)
            {
                if (Objects[i].InObject(e.X, e.Y))
                {
                    Select(Objects[i]);
                    return;
                }
            }
            Select(null);
        }

        private void Chart_DoubleClick(object sender, EventArgs e)
        {
            if (SelectedObject != null)
            {
                SelectedObject.Edit();
                if (PropertyGrid != null)
                {
                    PropertyGrid.Refresh();
                }
                Chart.Invalidate();
            }
        }
    }
}
