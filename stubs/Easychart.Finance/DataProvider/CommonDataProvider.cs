// Stand-in for the Easychart.Finance charting library (not available from any registry): a data provider holding the arrays it is given.
using System;
using System.Collections.Generic;

namespace Easychart.Finance.DataProvider
{
    public class CommonDataProvider : IDataProvider
    {
        private readonly Dictionary<string, double[]> m_data = new Dictionary<string, double[]>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> m_strings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// A provider for data that the manager loads
        /// </summary>
        public CommonDataProvider(IntraDataManagerBase manager)
        {
            LoadBinary(new double[0], new double[0], new double[0], new double[0], new double[0], new double[0]);
        }

        /// <summary>
        /// A provider without bars
        /// </summary>
        public static CommonDataProvider Empty
        {
            get { return new CommonDataProvider(null); }
        }

        public int Count
        {
            get { return m_data["CLOSE"].Length; }
        }

        public double[] this[string name]
        {
            get
            {
                double[] values;
                m_data.TryGetValue(name, out values);
                return values;
            }
        }

        public string GetStringData(string name)
        {
            string value;
            m_strings.TryGetValue(name, out value);
            return value;
        }

        public void SetStringData(string name, string value)
        {
            m_strings[name] = value;
        }

        /// <summary>
        /// Takes the bars, all arrays of one length, oldest first
        /// </summary>
        public void LoadBinary(double[] close, double[] low, double[] high, double[] open, double[] volume, double[] date)
        {
            m_data["CLOSE"] = close;
            m_data["LOW"] = low;
            m_data["HIGH"] = high;
            m_data["OPEN"] = open;
            m_data["VOLUME"] = volume;
            m_data["DATE"] = date;
        }
    }
}
