// Stand-in for the Easychart.Finance charting library (not available from any registry): one band of a chart, named by its formula.
namespace Easychart.Finance.Win
{
    public class FormulaArea
    {
        /// <summary>
        /// An area showing the formula (MAIN: the price bars; others: volume), its height in proportion to heightShare
        /// </summary>
        public FormulaArea(string name, double heightShare)
        {
            Name = name;
            HeightShare = heightShare;
        }

        public string Name { get; set; }

        public double HeightShare { get; set; }
    }
}
