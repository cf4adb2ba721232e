/*
 * Event data naming one ribbon item, fixed once the arguments are created.
 */
namespace GarreTix.Ribbon.RibbonControl
{
    public class MenuItemEventArgs : System.EventArgs
    {
        public RibbonItem Item { get; private set; }

        public MenuItemEventArgs(RibbonItem item)
        {
            Item = item;
        }
    }
}
