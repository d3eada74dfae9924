// Stand-in for the Easychart.Finance charting library (not available from any registry): where a label's stick points.
namespace Easychart.Finance.Objects
{
    public enum StickAlignment
    {
        BottomLeft,
        BottomRight,
        TopLeft,
        TopRight
    }
}
