/*
 * Event data pairing a RibbonGallery with an IRibbonGalleryItem; both are set once by the
 * constructor and stay read-only.
 */
namespace GarreTix.Ribbon.RibbonControl
{
    public class RibbonGalleryEventArgs : System.EventArgs
    {
        public RibbonGallery Gallery { get; private set; }
        public IRibbonGalleryItem Item { get; private set; }

        public RibbonGalleryEventArgs(RibbonGallery gallery, IRibbonGalleryItem item)
        {
            Gallery = gallery;
            Item = item;
        }
    }
}
