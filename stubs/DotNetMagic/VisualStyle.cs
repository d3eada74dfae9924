// Stands in for Crownwood DotNetMagic (not available from any registry).
namespace Crownwood.DotNetMagic.Common
{
    /// <summary>The look of a DotNetMagicForm.</summary>
    public enum VisualStyle
    {
        Plain,
        Office2003,
        Office2007Blue,
        Office2007Silver
    }
}
