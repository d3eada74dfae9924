// Stand-in for the Easychart.Finance charting library (not available from any registry): the period of one painted bar.
using System;
using System.Text.RegularExpressions;

namespace Easychart.Finance
{
    public class DataCycle
    {
        public DataCycle(DataCycleBase cycleBase, int repeat)
        {
            CycleBase = cycleBase;
            Repeat = repeat;
        }

        public DataCycleBase CycleBase { get; }

        public int Repeat { get; }

        /// <summary>
        /// Reads a cycle such as "Week1" or "Month2"
        /// </summary>
        public static DataCycle Parse(string s)
        {
            Match m = Regex.Match(s ?? "", @"^([A-Za-z]+)([0-9]{1,6})$");
            DataCycleBase cycleBase;
            if (!m.Success || !Enum.TryParse(m.Groups[1].Value, out cycleBase) || int.Parse(m.Groups[2].Value) == 0)
            {
                throw new FormatException("Not a data cycle: " + s);
            }
            return new DataCycle(cycleBase, int.Parse(m.Groups[2].Value));
        }

        public override string ToString()
        {
            return CycleBase.ToString() + Repeat;
        }

        /// <summary>
        /// Daily bars with the same key make one bar of this cycle
        /// </summary>
        internal long GroupKey(int index, double date)
        {
            DateTime d = DateTime.FromOADate(date);
            switch (CycleBase)
            {
                case DataCycleBase.Week:
                    // OADate 2 is Monday 1 January 1900
                    return (long)Math.Floor((date - 2) / 7) / Repeat;
                case DataCycleBase.Month:
                    return (d.Year * 12 + d.Month - 1) / Repeat;
                case DataCycleBase.Quarter:
                    return (d.Year * 4 + (d.Month - 1) / 3) / Repeat;
                case DataCycleBase.Year:
                    return d.Year / Repeat;
                default:
                    return index / Repeat;
            }
        }
    }
}
