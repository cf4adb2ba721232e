/*
 * Group display modes numbered from 0, so Full is the default value.
 */
namespace GarreTix.Ribbon.RibbonControl
{
    public enum RibbonGroupDisplayStyle
    {
        Full,
        LargeAndSmallButtons,
        LargeButtonAndIcons,
        SmallButtons,
        SmallIcons,
        OneButton
    }
}
