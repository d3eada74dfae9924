// Stands in for Crownwood DotNetMagic (not available from any registry).
namespace Crownwood.DotNetMagic.Common
{
    /// <summary>The direction TabbedGroups stacks its leaves in.</summary>
    public enum LayoutDirection
    {
        Vertical,
        Horizontal
    }
}
