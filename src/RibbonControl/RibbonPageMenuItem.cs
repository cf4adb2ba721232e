using System;
using System.Drawing;
using GarreTix.Common.Gui.Rendering;
using ElleRen.Svg;

namespace GarreTix.Ribbon.RibbonControl
{
    /// <summary>
    /// One entry of a backstage side menu: it either opens its Content as a sub-page or, without
    /// content, closes the page and raises a click.
    /// </summary>
    public class RibbonPageMenuItem
    {
        #region Properties

        public RibbonPageMenu Owner { get; }

        public string Name { get; }

        public string Caption { get; }

        public Rectangle Bounds { get; protected set; }

        public Rectangle TextBounds { get; protected set; }

        public bool Enabled
        {
            get => enabled;
            set
            {
                enabled = value;
                Owner.Invalidate(Bounds);
            }
        }

        public AnyImage Image { get; set; }

        public BaseMenuPageContent Content { get; set; }

        public object Tag { get; set; }

        public Color BackgroundColor { get; set; } = Color.Transparent;

        #endregion

        #region Fields

        // Side of the square reserved left of the caption when any item of the menu has an image.
        private const int ImageSize = 20;

        private static readonly StringFormat captionSf = new StringFormat
        {
            LineAlignment = StringAlignment.Center,
            Trimming = StringTrimming.EllipsisCharacter,
            FormatFlags = StringFormatFlags.NoWrap
        };

        private bool enabled = true;

        #endregion

        #region Constructors

        public RibbonPageMenuItem(RibbonPageMenu owner)
        {
            Owner = owner;
        }

        public RibbonPageMenuItem(RibbonPageMenu owner, string name, string caption) : this(owner)
        {
            Name = name;
            Caption = caption;
        }

        #endregion

        #region Methods

        public virtual void Draw(Graphics g, bool isHover, bool isSelected)
        {
            if (BackgroundColor.A > 0)
                using (var b = new SolidBrush(BackgroundColor))
                    g.FillRectangle(b, Bounds);

            // Selection and hover are tints of the menu text color, so they suit both the top menu
            // and sub-menu colors.
            if (isSelected || isHover)
                using (var b = new SolidBrush(Color.FromArgb(isSelected ? 50 : 25, Owner.ForeColor)))
                    g.FillRectangle(b, Bounds);
            if (isHover)
                using (var p = new Pen(Color.FromArgb(60, Owner.ForeColor)))
                    g.DrawRectangle(p, Bounds.X, Bounds.Y, Bounds.Width - 1, Bounds.Height - 1);

            // The image sits in the space that CalculateLayout reserved left of the caption.
            if (Image != null)
                Image.Draw(g, new Rectangle(Bounds.X + Owner.ItemPadding, TextBounds.Y + (TextBounds.Height - ImageSize) / 2,
                    ImageSize, ImageSize), null, null, ApplicationRenderer.IsDarkMode);

            // Disabled captions are drawn faded.
            using (var b = new SolidBrush(Enabled ? Owner.ForeColor : Color.FromArgb(100, Owner.ForeColor)))
                g.DrawString(Caption, Owner.Font, b, TextBounds, captionSf);
        }

        internal virtual int CalculateLayout(Graphics g, int y, bool reserveImageSpace)
        {
            int padding = Owner.ItemPadding;
            int textHeight = (int)Math.Ceiling(g.MeasureString(Caption ?? "", Owner.Font).Height);
            int contentHeight = reserveImageSpace ? Math.Max(textHeight, ImageSize) : textHeight;
            int textLeft = padding + (reserveImageSpace ? ImageSize + padding : 0);

            // The item spans the menu's width with the padding on every side of its content.
            Bounds = new Rectangle(0, y, Owner.Width, contentHeight + padding * 2);
            TextBounds = new Rectangle(textLeft, y + padding, Math.Max(0, Owner.Width - textLeft - padding), contentHeight);
            return Bounds.Height + Owner.ItemOffset;
        }

        #endregion
    }
}
