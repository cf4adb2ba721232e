/*
 * Side for a header item; numbering starts at 1, so the default 0 matches neither member.
 */
namespace GarreTix.Ribbon.RibbonControl
{
    public enum RibbonHeaderItemAlignment
    {
        Left = 1,
        Right = 2
    }
}
