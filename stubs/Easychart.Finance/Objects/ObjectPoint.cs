// Stand-in for the Easychart.Finance charting library (not available from any registry): a point of an object on the chart.
namespace Easychart.Finance.Objects
{
    /// <summary>
    /// X is the date (OADate), Y the price
    /// </summary>
    public struct ObjectPoint
    {
        public double X;
        public double Y;

        public ObjectPoint(double x, double y)
        {
            X = x;
            Y = y;
        }
    }
}
