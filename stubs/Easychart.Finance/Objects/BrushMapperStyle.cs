// Stand-in for the Easychart.Finance charting library (not available from any registry): how a BrushMapper fills.
namespace Easychart.Finance.Objects
{
    public enum BrushMapperStyle
    {
        Solid,
        Transparent
    }
}
