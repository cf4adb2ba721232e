/*
 * An entry with no data of its own, saved as an empty separator element.
 */
namespace GarreTix.Ribbon.ClassicMenu
{
    public class MenuSeparator : MenuItem
    {
        public MenuSeparator()
        {
        }
    }
}
