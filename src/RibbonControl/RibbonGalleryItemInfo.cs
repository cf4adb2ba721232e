namespace GarreTix.Ribbon.RibbonControl
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using GarreTix.Common.Drawing;

    /// <summary>
    /// A class for calculating the layout of <see cref="RibbonGallery" /> items.
    /// </summary>
    public class RibbonGalleryItemInfo : IRibbonGalleryComponent, IRibbonHitControl
    {
        /// <summary>
        /// Whether the item can be selected.
        /// </summary>
        private bool isSelectable = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonGalleryItemInfo"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public RibbonGalleryItemInfo(IRibbonGalleryItem item)
        {
            this.Item = item;
        }

        /// <summary>
        /// Gets the actual item.
        /// </summary>
        /// <value>The actual item.</value>
        public IRibbonGalleryItem Item { get; private set; }

        #region IRibbonGalleryComponent Members

        /// <summary>
        /// Gets or sets the bounds.
        /// </summary>
        /// <value>The bounds.</value>
        public Rectangle Bounds { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="RibbonGalleryItemInfo" /> is selectable.
        /// </summary>
        /// <value><c>true</c> if selectable; otherwise, <c>false</c>.</value>
        public bool IsSelectable
        {
            get
            {
                return this.isSelectable;
            }

            set
            {
                // In RibbonGalleryControl this gates the hover highlight. Picking by click or
                // Enter does not read it.
                this.isSelectable = value;
            }
        }

        /// <summary>
        /// Draws the ribbon gallery item.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs" /> that contains the event data.</param>
        /// <param name="font">The font.</param>
        /// <param name="ribbon">The ribbon.</param>
        public void Draw(PaintEventArgs e, Font font, RibbonBar ribbon)
        {
            Graphics g = e.Graphics;

            // OwnerDraw is both the test and the custom draw. Returning true means the item has
            // painted itself, and all default drawing is skipped.
            if (!this.Item.OwnerDraw(g, font, this.Bounds))
            {
                // One caption line is the font height plus 2, e.g. 15 px for a 13 px font.
                int lineHeight = font.Height + 2;

                // A caption is drawn only when the tile is taller than two lines. A 70 px tile
                // gives 70 - 15 = 55 > 15, so it has a caption. A 28 px tile gives 13, so it has
                // none and the image gets the full height.
                if (this.Bounds.Height - lineHeight > lineHeight)
                {
                    // The caption band sits at the tile bottom, with text centred across and
                    // pushed to the band's lower edge.
                    RectangleF captionRect = new RectangleF(this.Bounds.X, this.Bounds.Bottom - lineHeight, this.Bounds.Width, lineHeight);
                    using (StringFormat sf = new StringFormat
                    {
                        LineAlignment = StringAlignment.Far,
                        Alignment = StringAlignment.Center
                    })
                    using (SolidBrush brush = new SolidBrush(ribbon.Style.GalleryItemForeColor))
                    {
                        g.DrawString(this.Item.Text, font, brush, captionRect, sf);
                    }
                }
                else
                {
                    lineHeight = 0;
                }

                // The image gets whatever is above the caption band, or the whole tile when
                // lineHeight was reset to 0.
                Rectangle imageRect = new Rectangle(this.Bounds.X, this.Bounds.Y, this.Bounds.Width, this.Bounds.Height - lineHeight);

                if (this.Item.Image != null)
                {
                    DrawingUtils.DrawRatioImage(g, this.Item.Image, imageRect, true);
                }
            }
        }

        #endregion

        #region IRibbonHitControl Members

        /// <summary>
        /// Determines if the hit region of the control contains the specified point.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <returns>true if the hit region of the control contains the specified point; otherwise, false.</returns>
        public bool Contains(Point location)
        {
            // Bounds are in content coordinates, so a screen point must first be shifted by the
            // scroll offset.
            return this.Bounds.Contains(location);
        }

        /// <summary>
        /// Performs the click event on this control.  Gallery items do nothing here.
        /// </summary>
        public void PerformClick()
        {
        }

        #endregion
    }
}
