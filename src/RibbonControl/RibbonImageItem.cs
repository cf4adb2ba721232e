using System.Drawing;
using ElleRen.Svg;

namespace GarreTix.Ribbon.RibbonControl
{
    /// <summary>
    /// An item with a full-colour Image and a monochrome SimpleImage, drawn at ImageSize.
    /// </summary>
    public abstract class RibbonImageItem : RibbonItem
    {
        protected RibbonImageItem()
        {
        }

        protected RibbonImageItem(string name, string localizationName) : base(name, localizationName)
        {
        }

        protected RibbonImageItem(RibbonImageItem source) : base(source)
        {
            Image = source.Image;
            SimpleImage = source.SimpleImage;
            ImageSize = source.ImageSize;
        }

        public AnyImage Image { get; set; }

        /// <summary>
        /// Drawn tinted with the item colour when RibbonBar.ShowSimpleIcons is set.
        /// </summary>
        public AnyImage SimpleImage { get; set; }

        public Size ImageSize { get; protected set; }

        /// <summary>
        /// Items start from the ribbon's small icon size; buttons set their own after this.
        /// </summary>
        public override void CalculateLayout(Graphics g, PaintContext context)
        {
            base.CalculateLayout(g, context);
            ImageSize = context.RibbonBar.SmallIconSize;
        }
    }
}
