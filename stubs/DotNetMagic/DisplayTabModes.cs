// Stands in for Crownwood DotNetMagic (not available from any registry).
namespace Crownwood.DotNetMagic.Controls
{
    /// <summary>HideAll: no tab strip, the page's control fills the leaf; ShowAll: a strip of page titles above it.</summary>
    public enum DisplayTabModes
    {
        HideAll,
        ShowAll
    }
}
