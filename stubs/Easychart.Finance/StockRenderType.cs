// Stand-in for the Easychart.Finance charting library (not available from any registry): how price bars are painted.
namespace Easychart.Finance
{
    public enum StockRenderType
    {
        HLCBars,
        OHLCBars,
        Line,
        Candle,
        /// <summary>Painted as Candle</summary>
        Default
    }
}
