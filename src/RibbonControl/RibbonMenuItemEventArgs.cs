/*
 * Event data carrying one RibbonPageMenuItem, a side-menu entry, set once in the constructor and
 * read-only afterwards.
 */
namespace GarreTix.Ribbon.RibbonControl
{
    public class RibbonMenuItemEventArgs : System.EventArgs
    {
        public RibbonPageMenuItem Item { get; private set; }

        public RibbonMenuItemEventArgs(RibbonPageMenuItem item)
        {
            Item = item;
        }
    }
}
