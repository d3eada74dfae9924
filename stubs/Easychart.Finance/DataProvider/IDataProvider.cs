// Stand-in for the Easychart.Finance charting library (not available from any registry): what a chart reads of a stock's data.
namespace Easychart.Finance.DataProvider
{
    /// <summary>
    /// Bars of one stock: arrays "CLOSE", "LOW", "HIGH", "OPEN", "VOLUME", "DATE" (OADate), oldest first
    /// </summary>
    public interface IDataProvider
    {
        int Count { get; }

        double[] this[string name] { get; }

        /// <summary>
        /// The string stored under the name (such as "Code"), null when unset
        /// </summary>
        string GetStringData(string name);
    }
}
