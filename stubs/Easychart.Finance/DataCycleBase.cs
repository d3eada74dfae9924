// Stand-in for the Easychart.Finance charting library (not available from any registry): the units of a data cycle.
namespace Easychart.Finance
{
    public enum DataCycleBase
    {
        Tick,
        Day,
        Week,
        Month,
        Quarter,
        Year
    }
}
