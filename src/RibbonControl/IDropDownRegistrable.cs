/*
 * Paired calls that attach to and detach from an EnhancedDropDownControl.
 */
namespace GarreTix.Ribbon.RibbonControl
{
    public interface IDropDownRegistrable
    {
        void Register(EnhancedDropDownControl control);
        void Unregister(EnhancedDropDownControl control);
    }
}
