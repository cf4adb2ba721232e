/*
 * A header strip button that shows one image centred in an icon-sized slot, and draws hover and
 * pressed backgrounds through the ribbon renderer.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GarreTix.Ribbon.RibbonControl
{
    public class RibbonHeaderButton : RibbonHeaderItem
    {
        private Image image;
        public Image Image
        {
            get { return image; }
            set { image = value; }
        }

        public RibbonHeaderButton(string headerText)
            : base(headerText)
        {
        }

        public override void DrawHeader(PaintEventArgs e)
        {
            Graphics gfx = e.Graphics;
            RectangleF itemBounds = HeaderBounds;

            if (Owner.HoverTab == this && Owner.IsMouseDown)
            {
                RibbonBar.Renderer.DrawPressedHeaderButton(gfx, HeaderBounds);
                // While pressed, the image shifts one pixel right and down; the background still
                // uses the unshifted bounds.
                itemBounds.Offset(1, 1);
            }
            else if (Owner.HoverTab == this)
            {
                RibbonBar.Renderer.DrawHoverHeaderButton(gfx, HeaderBounds);
            }
            
            // Centres an icon-sized rectangle inside the item; the image is scaled to that
            // rectangle whatever its own size.
            RectangleF imageBounds = new RectangleF(itemBounds.X + (itemBounds.Width - RibbonBar.TabIconSize.Width) / 2,
                itemBounds.Y + (itemBounds.Height - RibbonBar.TabIconSize.Height) / 2,
                RibbonBar.TabIconSize.Width,
                RibbonBar.TabIconSize.Height);
            if (image != null)
            {
                gfx.DrawImage(image, Rectangle.Round(imageBounds));
            }
        }

        public override void Use()
        {
            base.Use();
        }

        public override void CalculateLayout(Graphics g,int x)
        {
            // The width is the icon width plus 4, so a 16-pixel icon gives 20; the top is always 0
            // and the height is 2 less than the tab header height.
            HeaderBounds = new Rectangle(x,0,Owner.Owner.TabIconSize.Width + 4,Owner.Owner.TabHeaderSize - 2);
        }
    }
}
