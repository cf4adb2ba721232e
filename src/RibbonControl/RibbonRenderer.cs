namespace GarreTix.Ribbon.RibbonControl
{
    using System.Drawing;

    /// <summary>
    /// Defines the routines that can be drawn in a theme.
    /// </summary>
    public abstract class RibbonRenderer
    {
        /// <summary>
        /// A string format that is centered in the center of a container.
        /// </summary>
        public static readonly StringFormat CenterSf = new StringFormat
                                                           {
                                                               Alignment = StringAlignment.Center,
                                                               LineAlignment = StringAlignment.Center
                                                           };

        /// <summary>
        /// A string format for a single line of text that is aligned in the center of a container.
        /// </summary>
        public static readonly StringFormat OneLineCenterSf = new StringFormat
                                                                  {
                                                                      Alignment = StringAlignment.Center,
                                                                      LineAlignment = StringAlignment.Center,
                                                                      FormatFlags = StringFormatFlags.NoWrap,
                                                                      Trimming = StringTrimming.EllipsisCharacter
                                                                  };

        /// <summary>
        /// Contains the general colors used by a ribbon bar.
        /// </summary>
        private RibbonStyle style = new RibbonStyle();

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonRenderer"/> class.
        /// </summary>
        protected RibbonRenderer()
        {
        }

        /// <summary>
        /// Gets or sets the style.
        /// </summary>
        /// <value>The style.</value>
        public RibbonStyle Style
        {
            // CenterSf and OneLineCenterSf are single static instances shared by every renderer.
            // Changing their properties or disposing them affects all drawing that uses them
            // afterwards. Each abstract method must be implemented by every theme. The gallery
            // calls DrawHoverItem from its paint handler while a scroll translation and
            // antialiasing are set on the Graphics, so the bounds it passes are in scrolled
            // content coordinates.
            get
            {
                // Each renderer starts with its own RibbonStyle instance.
                return this.style;
            }

            set
            {
                // The setter keeps the given reference and does not copy it. A style assigned to
                // several renderers is shared, and later changes show in all of them. Null is not
                // rejected here.
                this.style = value;
            }
        }

        /// <summary>
        /// Draws the background of the header button.
        /// </summary>
        /// <param name="g">The graphics to use when drawing.</param>
        /// <param name="bounds">The bounds to draw into.</param>
        public abstract void DrawHoverHeaderButton(Graphics g, Rectangle bounds);

        /// <summary>
        /// Draws the pressed header button.
        /// </summary>
        /// <param name="g">The graphics to use when drawing.</param>
        /// <param name="bounds">The bounds to draw into.</param>
        public abstract void DrawPressedHeaderButton(Graphics g, Rectangle bounds);

        /// <summary>
        /// Draws the hover button.
        /// </summary>
        /// <param name="g">The graphics to use when drawing.</param>
        /// <param name="bounds">The bounds to draw into.</param>
        public abstract void DrawHoverButton(Graphics g, Rectangle bounds);

        /// <summary>
        /// Draws the pressed button.
        /// </summary>
        /// <param name="g">The graphics to use when drawing.</param>
        /// <param name="bounds">The bounds to draw into.</param>
        public abstract void DrawPressedButton(Graphics g, Rectangle bounds);

        /// <summary>
        /// Draws a hover button with a lighter appearance.
        /// </summary>
        /// <param name="g">The graphics to use when drawing.</param>
        /// <param name="bounds">The bounds to draw into.</param>
        public abstract void DrawLightHoverButton(Graphics g, Rectangle bounds);

        /// <summary>
        /// Draws the left option of a split button.
        /// </summary>
        /// <param name="g">The graphics to use when drawing.</param>
        /// <param name="bounds">The bounds to draw into.</param>
        public abstract void DrawHoverLeftButton(Graphics g, Rectangle bounds);

        /// <summary>
        /// Draws the left option of a split button in a pressed state.
        /// </summary>
        /// <param name="g">The graphics to use when drawing.</param>
        /// <param name="bounds">The bounds to draw into.</param>
        public abstract void DrawPressedLeftButton(Graphics g, Rectangle bounds);

        /// <summary>
        /// Draws the right option of a split button.
        /// </summary>
        /// <param name="g">The graphics to use when drawing.</param>
        /// <param name="bounds">The bounds to draw into.</param>
        public abstract void DrawHoverRightButton(Graphics g, Rectangle bounds);

        /// <summary>
        /// Draws the right option of a split button in a pressed state.
        /// </summary>
        /// <param name="g">The graphics to use when drawing.</param>
        /// <param name="bounds">The bounds to draw into.</param>
        public abstract void DrawPressedRightButton(Graphics g, Rectangle bounds);

        /// <summary>
        /// Draws the top option of a split button.
        /// </summary>
        /// <param name="g">The graphics to use when drawing.</param>
        /// <param name="bounds">The bounds to draw into.</param>
        public abstract void DrawHoverTopButton(Graphics g, Rectangle bounds);

        /// <summary>
        /// Draws the top option of a split button in a pressed state.
        /// </summary>
        /// <param name="g">The graphics to use when drawing.</param>
        /// <param name="bounds">The bounds to draw into.</param>
        public abstract void DrawPressedTopButton(Graphics g, Rectangle bounds);

        /// <summary>
        /// Draws the bottom option of a split button.
        /// </summary>
        /// <param name="g">The graphics to use when drawing.</param>
        /// <param name="bounds">The bounds to draw into.</param>
        public abstract void DrawHoverBottomButton(Graphics g, Rectangle bounds);

        /// <summary>
        /// Draws the bottom option of a split button in a pressed state.
        /// </summary>
        /// <param name="g">The graphics to use when drawing.</param>
        /// <param name="bounds">The bounds to draw into.</param>
        public abstract void DrawPressedBottomButton(Graphics g, Rectangle bounds);

        /// <summary>
        /// Draws a hover state for a dropdown menu.
        /// </summary>
        /// <param name="g">The graphics to use when drawing.</param>
        /// <param name="bounds">The bounds to draw into.</param>
        public abstract void DrawMenuHover(Graphics g, Rectangle bounds);

        /// <summary>
        /// Draws the body background behind the ribbon.
        /// </summary>
        /// <param name="g">The graphics to use when drawing.</param>
        /// <param name="bounds">The bounds to draw into.</param>
        public abstract void DrawBodyBackground(Graphics g, RectangleF bounds);

        /// <summary>
        /// Draws the area above the tab strip.
        /// </summary>
        /// <param name="g">The graphics to use when drawing.</param>
        /// <param name="headerBounds">The bounds of the space.</param>
        /// <param name="activeTabBounds">The bounds of the active tab strip.</param>
        public abstract void DrawRibbonHeader(Graphics g, Rectangle headerBounds, Rectangle activeTabBounds);

        /// <summary>
        /// Draws a hover state for a tab page header.
        /// </summary>
        /// <param name="g">The graphics to use when drawing.</param>
        /// <param name="bounds">The bounds to draw into.</param>
        public abstract void DrawHoverTabHeader(Graphics g, Rectangle bounds);

        /// <summary>
        /// Draws a hover state for a ribbon page.
        /// </summary>
        /// <param name="g">The graphics to use when drawing.</param>
        /// <param name="bounds">The bounds to draw into.</param>
        public abstract void DrawHoverTabPageHeader(Graphics g, Rectangle bounds);

        /// <summary>
        /// Draws a ribbon page.
        /// </summary>
        /// <param name="g">The graphics to use when drawing.</param>
        /// <param name="bounds">The bounds to draw into.</param>
        public abstract void DrawTabPageHeader(Graphics g, Rectangle bounds);

        /// <summary>
        /// Used when the menu for the tab is open.
        /// </summary>
        /// <param name="g">The graphics to use when drawing.</param>
        /// <param name="bounds">The bounds to draw into.</param>
        public abstract void DrawTabHeaderWithOpenMenu(Graphics g, Rectangle bounds);

        /// <summary>
        /// Draws the ribbon group background.
        /// </summary>
        /// <param name="g">The graphics to use when drawing.</param>
        /// <param name="bounds">The bounds to draw into.</param>
        public abstract void DrawGroupBackground(Graphics g, Rectangle bounds);

        /// <summary>
        /// Draws a hover state for a ribbon group background.
        /// </summary>
        /// <param name="g">The graphics to use when drawing.</param>
        /// <param name="bounds">The bounds to draw into.</param>
        public abstract void DrawHoverGroupBackground(Graphics g, Rectangle bounds);

        /// <summary>
        /// Draws the dialog symbol that appears in the lower right hand corner of ribbon groups.
        /// </summary>
        /// <param name="g">The graphics to use when drawing.</param>
        /// <param name="color">The color the symbol should be.</param>
        /// <param name="bounds">The bounds to draw into.</param>
        public abstract void DrawDialogSymbol(Graphics g, Color color, Rectangle bounds);

        /// <summary>
        /// Draws the ribbon group header.
        /// </summary>
        /// <param name="g">The graphics to use when drawing.</param>
        /// <param name="bounds">The bounds to draw into.</param>
        /// <param name="text">The text to use.</param>
        public abstract void DrawGroupHeader(Graphics g, Rectangle bounds, string text);

        /// <summary>
        /// Draws a hover state for a gallery item.
        /// </summary>
        /// <param name="g">The graphics to use when drawing.</param>
        /// <param name="bounds">The bounds to draw into.</param>
        public abstract void DrawHoverItem(Graphics g, Rectangle bounds);

        /// <summary>
        /// Draws the body of a gallery.
        /// </summary>
        /// <param name="g">The graphics to use when drawing.</param>
        /// <param name="bounds">The bounds to draw into.</param>
        public abstract void DrawGalleryBody(Graphics g, Rectangle bounds);

        /// <summary>
        /// Draws a checked button.
        /// </summary>
        /// <param name="g">The graphics to use when drawing.</param>
        /// <param name="bounds">The bounds to draw into.</param>
        public abstract void DrawCheckedButton(Graphics g, Rectangle bounds);

        /// <summary>
        /// Draws a notification that something is unavailable.
        /// </summary>
        /// <param name="g">The graphics to use when drawing.</param>
        /// <param name="bounds">The bounds to draw into.</param>
        public abstract void DrawPermanentlyNotAvialable(Graphics g, Rectangle bounds);
    }
}
