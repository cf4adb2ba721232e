/*
 * Tab kinds with explicit values; Standard is the default value 0.
 */
namespace GarreTix.Ribbon.RibbonControl
{
    public enum RibbonTabType
    {
        Standard = 0,
        Context = 1,
        TitleBar = 2
    }
}
