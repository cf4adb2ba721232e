/*
 * A read-only gallery entry with text, image and tag, plus an OwnerDraw hook that receives the
 * graphics, font and bounds.
 */
using System.Drawing;

namespace GarreTix.Ribbon.RibbonControl
{
    public interface IRibbonGalleryItem
    {
        string Text { get; }
        Image Image { get; }
        object Tag { get; }
        
        bool OwnerDraw(Graphics g, Font font, Rectangle bounds);
    }
}
