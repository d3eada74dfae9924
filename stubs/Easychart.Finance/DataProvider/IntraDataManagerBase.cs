// Stand-in for the Easychart.Finance charting library (not available from any registry): the source a chart loads a symbol from.
namespace Easychart.Finance.DataProvider
{
    public abstract class IntraDataManagerBase
    {
        public abstract IDataProvider GetData(string Code, int Count);
    }
}
