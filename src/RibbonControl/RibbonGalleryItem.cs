namespace GarreTix.Ribbon.RibbonControl
{
    using System.Drawing;

    /// <summary>
    /// An item for a <see cref="RibbonGallery" />.
    /// </summary>
    public class RibbonGalleryItem : IRibbonGalleryItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonGalleryItem"/> class.
        /// </summary>
        public RibbonGalleryItem()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonGalleryItem"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        public RibbonGalleryItem(string text)
        {
            // Text becomes the caption under the tile. OwnerDraw always returns false here, so
            // RibbonGalleryItemInfo.Draw does the caption and image layout.
            this.Text = text;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonGalleryItem"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="image">The image.</param>
        public RibbonGalleryItem(string text, Image image)
            : this(text)
        {
            // A null image is allowed, and the tile then shows only its caption.
            this.Image = image;
        }

        #region IRibbonGalleryItem Members

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        /// <value>The image.</value>
        public Image Image { get; set; }

        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        /// <value>The tag.</value>
        public object Tag { get; set; }

        /// <summary>
        /// Indicates whether the item is owner drawn or not.
        /// </summary>
        /// <param name="g">The graphics to use when drawing.</param>
        /// <param name="font">The font of the control.</param>
        /// <param name="bounds">The rectangle the item should be drawn into.</param>
        /// <returns>
        /// True if the item is owner drawn or false if it should be drawn normally.
        /// </returns>
        public bool OwnerDraw(Graphics g, Font font, Rectangle bounds)
        {
            // This item is never owner drawn.
            return false;
        }

        #endregion
    }
}
