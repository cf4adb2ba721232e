/*
 * Event data naming one gallery item, fixed once the arguments are created.
 */
namespace GarreTix.Ribbon.RibbonControl
{
    public class ItemEventArgs : System.EventArgs
    {
        public IRibbonGalleryItem Item { get; private set; }

        public ItemEventArgs(IRibbonGalleryItem item)
        {
            Item = item;
        }
    }
}
