/*
 * Paints the parts of a ribbon control in a flat style by overriding the draw hooks of
 * RibbonRenderer. Each method paints straight onto the Graphics and bounds its caller passes in,
 * and takes its colors from the inherited Style. Most button, item and menu states fill the bounds
 * with a solid or vertical gradient brush and then outline them with a one-pixel pen. Pressed
 * states also add a translucent inner shadow, clipped to the bounds. Tab outlines come from two
 * public builders, GetTabsOutlinePath and GetTabPath, and no method keeps state between calls.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using NGraphics = GarreTix.Common.Drawing;

namespace GarreTix.Ribbon.RibbonControl
{
    /// <summary>
    /// Pens and brushes are made anew on each call, so a change to Style shows up on the next paint
    /// without any cache to reset.
    /// </summary>
    public class FlatRibbonRenderer : RibbonRenderer
    {

        /// <summary>
        /// Graphics.DrawRectangle strokes the outline on x..x+Width and y..y+Height, while
        /// FillRectangle covers only up to x+Width-1. The right and bottom border pixels therefore
        /// land one pixel beyond the filled area, here and in every fill-then-outline method below.
        /// </summary>
        public override void DrawHoverHeaderButton(Graphics g, Rectangle bounds)
        {
            using (SolidBrush brush = new SolidBrush(Style.HeaderHoverBackgroundColor1))
            using (Pen pen = new Pen(Style.HeaderHoverBorderColor))
            {
                g.FillRectangle(brush, bounds);
                g.DrawRectangle(pen, bounds);
            }
        }

        public override void DrawPressedHeaderButton(Graphics g, Rectangle bounds)
        {
            using (SolidBrush brush = new SolidBrush(Style.HeaderPressedBackgroundColor1))
            using (Pen pen = new Pen(Style.HeaderPressedBorderColor))
            {
                g.FillRectangle(brush, bounds);
                g.DrawRectangle(pen, bounds);
            }
        }

        public override void DrawHoverButton(Graphics g, Rectangle bounds)
        {
            using (SolidBrush brush = new SolidBrush(Style.HoverBackgroundColor1))
            using (Pen pen = new Pen(Style.HoverBorderColor))
            {
                g.FillRectangle(brush, bounds);
                g.DrawRectangle(pen, bounds);
            }
        }

        /// <summary>
        /// The first two steps can't be swapped: the clip must be set only after the fill, and the
        /// previous clip must be restored before the border. If the clip stayed on, the border's
        /// right and bottom edges would be cut off, because they lie one pixel outside bounds.
        /// </summary>
        public override void DrawPressedButton(Graphics g, Rectangle bounds)
        {
            // Graphics.Clip returns a copy of the current clip region, so assigning it back later
            // restores exactly what the caller had set.
            Region saveRegion = g.Clip;
            // The shadow pen is black at alpha 40 of 255 and two pixels wide, so the two
            // overlapping strokes darken the top-left inner edge by different amounts.
            using (SolidBrush brush = new SolidBrush(Style.PressedBackgroundColor1))
            using (Pen shadowPen = new Pen(Color.FromArgb(40, Color.Black), 2))
            using (Pen borderPen = new Pen(Style.PressedBorderColor))
            {
                g.FillRectangle(brush, bounds);
                // SetClip replaces the clip rather than intersecting it, so the shadow strokes are
                // limited to bounds alone while they are drawn.
                g.SetClip(bounds);
                g.DrawRectangle(shadowPen, NGraphics.DrawingUtils.OffsetRectangle(bounds, 2, 2));
                g.DrawRectangle(shadowPen, NGraphics.DrawingUtils.OffsetRectangle(bounds, 1, 1));
                g.Clip = saveRegion;
                g.DrawRectangle(borderPen, bounds);
            }
        }
        /// <summary>
        /// Uses the same colors as DrawTabHeaderWithOpenMenu, so a checked button and a tab header
        /// with an open menu look alike.
        /// </summary>
        public override void DrawCheckedButton(Graphics g, Rectangle bounds)
        {
            using (SolidBrush brush = new SolidBrush(Style.CheckedBackgroundColor1))
            using (Pen pen = new Pen(Style.CheckedBorderColor))
            {
                g.FillRectangle(brush, bounds);
                g.DrawRectangle(pen, bounds);
            }
        }
        public override void DrawLightHoverButton(Graphics g, Rectangle bounds)
        {
            using (SolidBrush brush = new SolidBrush(Style.LightHoverBackgroundColor))
            using (Pen pen = new Pen(Style.LightHoverBorderColor))
            {
                g.FillRectangle(brush, bounds);
                g.DrawRectangle(pen, bounds);
            }
        }

        /// <summary>
        /// Unlike DrawMenuHover, this and the other gradient methods have no size guard, so callers
        /// must pass bounds with nonzero width and height or the LinearGradientBrush constructor
        /// throws.
        /// </summary>
        public override void DrawHoverLeftButton(Graphics g, Rectangle bounds)
        {
            using (LinearGradientBrush brush = new LinearGradientBrush(bounds, Style.HoverBackgroundColor1, Style.HoverBackgroundColor2, LinearGradientMode.Vertical))
            using (Pen pen = new Pen(Style.HoverBorderColor))
            {
                g.FillRectangle(brush, bounds);
                g.DrawRectangle(pen, bounds);
            }
        }

        /// <summary>
        /// Uses the same sequence as DrawPressedButton, but the fill runs a vertical gradient from
        /// PressedBackgroundColor1 at the top to PressedBackgroundColor2 at the bottom.
        /// </summary>
        public override void DrawPressedLeftButton(Graphics g, Rectangle bounds)
        {
            Region saveRegion = g.Clip;
            using (LinearGradientBrush brush = new LinearGradientBrush(bounds, Style.PressedBackgroundColor1, Style.PressedBackgroundColor2, LinearGradientMode.Vertical))
            using (Pen shadowPen = new Pen(Color.FromArgb(40, Color.Black), 2))
            using (Pen borderPen = new Pen(Style.PressedBorderColor))
            {
                g.FillRectangle(brush, bounds);
                g.SetClip(bounds);
                g.DrawRectangle(shadowPen, NGraphics.DrawingUtils.OffsetRectangle(bounds, 2, 2));
                g.DrawRectangle(shadowPen, NGraphics.DrawingUtils.OffsetRectangle(bounds, 1, 1));
                g.Clip = saveRegion;
                g.DrawRectangle(borderPen, bounds);
            }
        }

        /// <summary>
        /// Unlike the left, top and bottom hover variants, the right hover variant fills with the
        /// solid HoverBackgroundColor1, not a gradient.
        /// </summary>
        public override void DrawHoverRightButton(Graphics g, Rectangle bounds)
        {
            using (SolidBrush brush = new SolidBrush(Style.HoverBackgroundColor1))
            using (Pen pen = new Pen(Style.HoverBorderColor))
            {
                g.FillRectangle(brush, bounds);
                g.DrawRectangle(pen, bounds);
            }
        }

        public override void DrawPressedRightButton(Graphics g, Rectangle bounds)
        {
            Region saveRegion = g.Clip;
            using (LinearGradientBrush brush = new LinearGradientBrush(bounds, Style.PressedBackgroundColor1, Style.PressedBackgroundColor2, LinearGradientMode.Vertical))
            using (Pen shadowPen = new Pen(Color.FromArgb(40, Color.Black), 2))
            using (Pen borderPen = new Pen(Style.PressedBorderColor))
            {
                g.FillRectangle(brush, bounds);
                g.SetClip(bounds);
                g.DrawRectangle(shadowPen, NGraphics.DrawingUtils.OffsetRectangle(bounds, 2, 2));
                g.DrawRectangle(shadowPen, NGraphics.DrawingUtils.OffsetRectangle(bounds, 1, 1));
                g.Clip = saveRegion;
                g.DrawRectangle(borderPen, bounds);
            }
        }

        public override void DrawHoverTopButton(Graphics g, Rectangle bounds)
        {
            using (LinearGradientBrush brush = new LinearGradientBrush(bounds, Style.HoverBackgroundColor1, Style.HoverBackgroundColor2, LinearGradientMode.Vertical))
            using (Pen pen = new Pen(Style.HoverBorderColor))
            {
                g.FillRectangle(brush, bounds);
                g.DrawRectangle(pen, bounds);
            }
        }

        public override void DrawPressedTopButton(Graphics g, Rectangle bounds)
        {
            Region saveRegion = g.Clip;
            using (LinearGradientBrush brush = new LinearGradientBrush(bounds, Style.PressedBackgroundColor1, Style.PressedBackgroundColor2, LinearGradientMode.Vertical))
            using (Pen shadowPen = new Pen(Color.FromArgb(40, Color.Black), 2))
            using (Pen borderPen = new Pen(Style.PressedBorderColor))
            {
                g.FillRectangle(brush, bounds);
                g.SetClip(bounds);
                g.DrawRectangle(shadowPen, NGraphics.DrawingUtils.OffsetRectangle(bounds, 2, 2));
                g.DrawRectangle(shadowPen, NGraphics.DrawingUtils.OffsetRectangle(bounds, 1, 1));
                g.Clip = saveRegion;
                g.DrawRectangle(borderPen, bounds);
            }
        }

        public override void DrawHoverBottomButton(Graphics g, Rectangle bounds)
        {
            using (LinearGradientBrush brush = new LinearGradientBrush(bounds, Style.HoverBackgroundColor1, Style.HoverBackgroundColor2, LinearGradientMode.Vertical))
            using (Pen pen = new Pen(Style.HoverBorderColor))
            {
                g.FillRectangle(brush, bounds);
                g.DrawRectangle(pen, bounds);
            }
        }

        public override void DrawPressedBottomButton(Graphics g, Rectangle bounds)
        {
            Region saveRegion = g.Clip;
            using (LinearGradientBrush brush = new LinearGradientBrush(bounds, Style.PressedBackgroundColor1, Style.PressedBackgroundColor2, LinearGradientMode.Vertical))
            using (Pen shadowPen = new Pen(Color.FromArgb(40, Color.Black), 2))
            using (Pen borderPen = new Pen(Style.PressedBorderColor))
            {
                g.FillRectangle(brush, bounds);
                g.SetClip(bounds);
                g.DrawRectangle(shadowPen, NGraphics.DrawingUtils.OffsetRectangle(bounds, 2, 2));
                g.DrawRectangle(shadowPen, NGraphics.DrawingUtils.OffsetRectangle(bounds, 1, 1));
                g.Clip = saveRegion;
                g.DrawRectangle(borderPen, bounds);
            }
        }

        public override void DrawMenuHover(Graphics g, Rectangle bounds)
        {
            // LinearGradientBrush throws on a rectangle with zero width or height, so such bounds
            // must return before the brush is built.
            if(bounds.Width == 0 || bounds.Height == 0)
                return;
            using (LinearGradientBrush brush = new LinearGradientBrush(bounds, Style.HoverBackgroundColor1, Style.HoverBackgroundColor2, LinearGradientMode.Vertical))
            using (Pen pen = new Pen(Style.HoverBorderColor))
            {
                g.FillRectangle(brush, bounds);
                g.DrawRectangle(pen, bounds);
            }
        }

        /// <summary>
        /// Returns when nothing would be visible: bounds wholly left of x=0, or a bottom line at or
        /// above y=0. For example, bounds (0,0,100,1) give Bottom-1 = 0 and return at once.
        /// </summary>
        public override void DrawBodyBackground(Graphics g, RectangleF bounds)
        {
            if (bounds.Right <= 0 || (bounds.Bottom - 1) <= 0)
                return;
            using (LinearGradientBrush brush = new LinearGradientBrush(bounds, Style.BackgroundColor1, Style.BackgroundColor2, LinearGradientMode.Vertical))
            using (Pen pen = new Pen(Style.BorderColor))
            {
                // After the fill, a one-pixel BorderColor line is drawn along the last row of the
                // bounds. For bounds (0,0,200,50), that line runs from (0,49) to (200,49).
                g.FillRectangle(brush, bounds);
                g.DrawLine(pen, bounds.X, bounds.Bottom - 1, bounds.Right, bounds.Bottom - 1);
            }
        }

        /// <summary>
        /// When a tab is active, the header is painted as one outline that runs around that tab and
        /// along the header's bottom. The tab's open lower side is left undrawn, so the tab appears
        /// to join the body below it.
        /// </summary>
        public override void DrawRibbonHeader(Graphics g, Rectangle headerBounds, Rectangle activeTabBounds)
        {
            using (Pen pen = new Pen(Style.BorderColor, 1) { LineJoin = LineJoin.Round })
            {
                // Rectangle.IsEmpty is true only when X, Y, Width and Height are all zero. In that
                // case a single separator is drawn at y = headerBounds.Height, from headerBounds.X
                // to x = headerBounds.Width.
                if (activeTabBounds.IsEmpty)
                {
                    g.DrawLine(pen,headerBounds.X,headerBounds.Height, headerBounds.Width, headerBounds.Height);
                    return;
                }

                // The tab fill uses BackgroundColor1, the same color DrawBodyBackground starts its
                // gradient with, so the tab matches the top of the body.
                using (SolidBrush brush = new SolidBrush(Style.BackgroundColor1))
                {
                    g.FillRectangle(brush, activeTabBounds);
                }
                using (GraphicsPath path = GetTabsOutlinePath(headerBounds,activeTabBounds))
                {
                    g.DrawPath(pen, path);
                }
            }
        }

        /// <summary>
        /// The caller owns the returned path and must dispose it, as DrawRibbonHeader does. Trace
        /// it with header (0,0,400,30) and tab (50,5,80,26), which shrink to heights 29 and 25: the
        /// path goes (0,30)-(50,30), up to (50,5), across to (130,5), down to (130,30), then across
        /// to (400,30).
        /// </summary>
        public GraphicsPath GetTabsOutlinePath(RectangleF headerBounds, RectangleF activeTabBounds)
        {
            // Both rectangles are structs passed by value, so shrinking them by one pixel changes
            // only these copies. That keeps the bottom line on the last row instead of one row
            // below.
            headerBounds.Height -= 1;
            activeTabBounds.Height -= 1;
            GraphicsPath path = new GraphicsPath();

            // The left baseline is drawn only when the tab starts right of x=0, and the right
            // baseline only when the tab ends before the header's right edge. A tab touching an
            // edge therefore adds no zero-length segment.
            if (activeTabBounds.X > 0)
                path.AddLine(headerBounds.X, activeTabBounds.Bottom, activeTabBounds.X, activeTabBounds.Bottom);
            path.AddLine(new PointF(activeTabBounds.Left, activeTabBounds.Bottom), new PointF(activeTabBounds.Left, activeTabBounds.Top));
            path.AddLine(new PointF(activeTabBounds.Left, activeTabBounds.Top), new PointF(activeTabBounds.Right, activeTabBounds.Top));
            path.AddLine(new PointF(activeTabBounds.Right, activeTabBounds.Top), new PointF(activeTabBounds.Right, activeTabBounds.Bottom));
            if (activeTabBounds.Right < headerBounds.Right)
                path.AddLine(activeTabBounds.Right, activeTabBounds.Bottom, headerBounds.Right, activeTabBounds.Bottom);
            return path;
        }

        /// <summary>
        /// Builds a tab-shaped fill from GetTabPath over bounds shifted by half a pixel. Only the
        /// gradient fill is painted; no outline is stroked over it.
        /// </summary>
        public override void DrawHoverTabHeader(Graphics g, Rectangle bounds)
        {
            Pen tabPen = new Pen(Style.HoverTabBorderColor, 1);
            using (tabPen)
            {
                LinearGradientBrush normalBrush = new LinearGradientBrush(bounds, Style.HoverTabBackgroundColor, Style.HoverTabBackgroundColor2, LinearGradientMode.Vertical);
                using (normalBrush)
                {
                    // The rectangle is moved half a pixel right and down. For example, bounds
                    // (10,0,60,24) become r (10.5,0.5,60,24).
                    RectangleF r = bounds;
                    r.Offset(0.5f, 0.5f);
                    var path = GetTabPath(r);
                    g.FillPath(normalBrush, path);
                }
            }
        }

        public override void DrawHoverTabPageHeader(Graphics g, Rectangle bounds)
        {
            Pen tabPen = new Pen(Style.HoverTabPageBorderColor, 1);
            using (tabPen)
            {
                LinearGradientBrush normalBrush = new LinearGradientBrush(bounds, Style.HoverTabPageBackgroundColor, Style.HoverTabPageBackgroundColor2, LinearGradientMode.Vertical);
                using (normalBrush)
                {
                    RectangleF r = bounds;
                    r.Offset(0.5f, 0.5f);
                    var path = GetTabPath(r);
                    g.FillPath(normalBrush, path);
                }
            }
        }

        /// <summary>
        /// Draws nothing, so a tab page header in its normal state leaves what is already painted
        /// beneath it unchanged.
        /// </summary>
        public override void DrawTabPageHeader(Graphics g, Rectangle bounds)
        {
        }

        /// <summary>
        /// Returns an open figure of four lines; filling closes it back to the start point. With r
        /// (10.5,0.5,60,24), the points run (70.5,24.5), (10.5,25.5), (10.5,24.5), up to
        /// (10.5,0.5), across to (70.5,0.5), down to (70.5,25.5), then close to (70.5,24.5). The
        /// fill thus reaches one pixel below Bottom at both sides.
        /// </summary>
        public GraphicsPath GetTabPath(RectangleF bounds)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddLine(bounds.Right, bounds.Bottom, bounds.Left, bounds.Bottom + 1);
            path.AddLine(new PointF(bounds.Left, bounds.Bottom), new PointF(bounds.Left, bounds.Top));
            path.AddLine(new PointF(bounds.Left, bounds.Top), new PointF(bounds.Right, bounds.Top));
            path.AddLine(new PointF(bounds.Right, bounds.Top), new PointF(bounds.Right, bounds.Bottom + 1));
            return path;
        }

        /// <summary>
        /// Zero-sized bounds return before the gradient brush is built, since its constructor would
        /// throw.
        /// </summary>
        public override void DrawGroupBackground(Graphics g, Rectangle bounds)
        {
            if (bounds.Width == 0 || bounds.Height == 0)
                return;
            using (Brush groupBrush = new LinearGradientBrush(bounds, Style.GroupBackgroundColor1, Style.GroupBackgroundColor2, LinearGradientMode.Vertical))
            {
                g.FillRectangle(groupBrush, Rectangle.Round(bounds));
            }
            using (Pen groupPen = new Pen(Style.GroupBorderColor))
            {
                // The group separator is a vertical line at x = bounds.Right, just past the fill,
                // inset two pixels at top and bottom. For (0,0,120,90), it runs from (120,2) to
                // (120,88).
                g.DrawLine(groupPen, bounds.Right, bounds.Y+2, bounds.Right, bounds.Bottom-2);
            }
        }
        /// <summary>
        /// Same fill as DrawGroupBackground, but with the hover colors and no right-hand separator
        /// line.
        /// </summary>
        public override void DrawHoverGroupBackground(Graphics g, Rectangle bounds)
        {
            if (bounds.Width == 0 || bounds.Height == 0)
                return;
            using (Brush hoverBrush = new LinearGradientBrush(bounds, Style.HoverGroupBackgroundColor1, Style.HoverGroupBackgroundColor2, LinearGradientMode.Vertical))
            {
                g.FillRectangle(hoverBrush, Rectangle.Round(bounds));
            }
        }

        public override void DrawDialogSymbol(Graphics g, Color color, Rectangle bounds)
        {
            // The symbol is drawn 8 pixels in from each side, but never more than a third of the
            // width. For 24×24 bounds at (0,0), the inner square is 8×8 at (8,8); the 16-pixel
            // dialog button of the default group header gets a 6×6 square at (5,5).
            Rectangle innerBounds = NGraphics.DrawingUtils.InflateRectangle(bounds, -Math.Min(8, bounds.Width / 3));
            using (Pen lightPen = new Pen(color))
            {
                using (SolidBrush solidLightBrush = new SolidBrush(color))
                {
                    // Draws the top and left edges of the inner square, then a diagonal from its
                    // one-third point to the bottom-right corner. For the 8×8 square at (8,8),
                    // integer division gives 8/3 = 2, so the diagonal runs from (10,10) to
                    // (16,16).
                    g.DrawLine(lightPen, innerBounds.X, innerBounds.Y, innerBounds.Right, innerBounds.Y);
                    g.DrawLine(lightPen, innerBounds.X, innerBounds.Y, innerBounds.X, innerBounds.Bottom);
                    g.DrawLine(lightPen, innerBounds.X + (innerBounds.Width / 3), innerBounds.Y + (innerBounds.Height / 3), innerBounds.Right, innerBounds.Bottom);
                    // Fills the bottom-right triangle under the diagonal. For the same square its
                    // corners are (10,16), (16,16) and (16,10), which gives the arrow its head.
                    g.FillPolygon(solidLightBrush, new Point[]{
                        new Point(innerBounds.X + (innerBounds.Width / 3), innerBounds.Bottom),
                        new Point(innerBounds.Right, innerBounds.Bottom),
                        new Point(innerBounds.Right, innerBounds.Y + (innerBounds.Height / 3)),
                        });
                }
            }
        }

        /// <summary>
        /// The gradient brush has no size guard, so the header bounds need nonzero width and
        /// height. Text is drawn on top of the filled shape, inside the same bounds, with the
        /// OneLineCenterSf format.
        /// </summary>
        public override void DrawGroupHeader(Graphics g, Rectangle bounds, String text)
        {
            using (LinearGradientBrush brush = new LinearGradientBrush(bounds, Style.GroupHeaderBackgroundColor1, Style.GroupHeaderBackgroundColor2, LinearGradientMode.Vertical))
            using (SolidBrush textBrush = new SolidBrush(Style.GroupForeColor))
            {
                NGraphics.DrawingUtils.FillRoundRectangle(g, brush, bounds, 2);
                g.DrawString(text, Style.GroupFont, textBrush, bounds, OneLineCenterSf);
            }
        }

        public override void DrawHoverItem(Graphics g, Rectangle bounds)
        {
            using (LinearGradientBrush brush = new LinearGradientBrush(bounds, Style.HoverBackgroundColor1, Style.HoverBackgroundColor2, LinearGradientMode.Vertical))
            using (Pen pen = new Pen(Style.HoverBorderColor))
            {
                g.FillRectangle(brush, bounds);
                g.DrawRectangle(pen, bounds);
            }
        }

        /// <summary>
        /// The colors are fixed rather than taken from Style: white at alpha 60 for the fill and
        /// black at alpha 80 for the one-pixel border. The gallery body therefore keeps the same
        /// look under every Style.
        /// </summary>
        public override void DrawGalleryBody(Graphics g, Rectangle bounds)
        {
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(60, Color.White)))
            using (Pen pen = new Pen(Color.FromArgb(80, Color.Black), 1))
            {
                g.FillRectangle(brush, bounds);
                g.DrawRectangle(pen, bounds);
            }
        }
        public override void DrawPermanentlyNotAvialable(Graphics g, Rectangle bounds)
        {
            // The hatch's background color is Transparent, so only the dark diagonal stripes cover
            // what is already painted in bounds. For that reason, this is meant to be drawn after
            // the item itself.
            using (HatchBrush brush = new HatchBrush(HatchStyle.DarkDownwardDiagonal, Color.FromArgb(60, Color.Black), Color.Transparent))
            {
                g.FillRectangle(brush, bounds);
            }
        }

        public override void DrawTabHeaderWithOpenMenu(Graphics g, Rectangle bounds)
        {
            using (SolidBrush brush = new SolidBrush(Style.CheckedBackgroundColor1))
            using (Pen pen = new Pen(Style.CheckedBorderColor))
            {
                g.FillRectangle(brush, bounds);
                g.DrawRectangle(pen, bounds);
            }

        }
    }
}
