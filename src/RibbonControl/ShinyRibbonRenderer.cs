/*
 * Paints the ribbon control's buttons, tabs, groups, menus and overlays with GDI+ by overriding
 * RibbonRenderer drawing hooks. Each hook gets a Graphics and bounds from its caller and paints
 * into them. Colors come from the inherited Style, apart from a few fixed translucent black and
 * white overlays. Most shapes are radius-2 rounded rectangles built through DrawingUtils: hover
 * and checked states get a gloss fill, and pressed states get a plain gradient fill plus an inner
 * shadow drawn under a temporary clip. Tab outlines come from GetTabsOutlinePath and GetTabPath,
 * which clamp the corner size to the tab before adding arcs.
 */
namespace GarreTix.Ribbon.RibbonControl
{
    using GarreTix.Common.Drawing;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Declares no fields of its own, so the result of each drawing call depends only on its
    /// arguments and the inherited Style.
    /// </summary>
    public class ShinyRibbonRenderer : RibbonRenderer
    {
        /// <summary>
        /// Hover look for header buttons: a vertical gradient between the two header hover colors,
        /// filled with the gloss variant and then outlined with a 1-pixel header hover border at
        /// corner radius 2.
        /// </summary>
        public override void DrawHoverHeaderButton(Graphics g, Rectangle bounds)
        {
            DrawingUtils.FillGlossRoundRectangle(g, new LinearGradientBrush(bounds, base.Style.HeaderHoverBackgroundColor1, base.Style.HeaderHoverBackgroundColor2, LinearGradientMode.Vertical), bounds, 2);
            DrawingUtils.DrawRoundRectangle(g, new Pen(base.Style.HeaderHoverBorderColor), bounds, 2);
        }

        /// <summary>
        /// Pressed look for header buttons, built in layers: gradient fill, inner shadow clipped to
        /// the button shape, then the border on top. DrawTabHeaderWithOpenMenu paints the same
        /// layers with the same header pressed colors.
        /// </summary>
        public override void DrawPressedHeaderButton(Graphics g, Rectangle bounds)
        {
            using (Region clip = g.Clip)
            using (LinearGradientBrush brush = new LinearGradientBrush(bounds, base.Style.HeaderPressedBackgroundColor1, base.Style.HeaderPressedBackgroundColor2, LinearGradientMode.Vertical))
            using (GraphicsPath roundRectPath = DrawingUtils.GetRoundRectPath(bounds, 2f))
            using (Pen shadowPen = new Pen(System.Drawing.Color.FromArgb(40, System.Drawing.Color.Black), 2f))
            using (Pen borderPen = new Pen(base.Style.HeaderPressedBorderColor))
            {
                // The fill is plain rather than gloss, which sets the pressed state apart from the
                // hover state.
                DrawingUtils.FillRoundRectangle(g, brush, bounds, 2);
                // Clipping to the rounded button path keeps the shadow strokes inside the button.
                // The rectangles are shifted down and right, so their bottom and right edges fall
                // outside the clip and only the top and left inner edges stay visible.
                g.SetClip(roundRectPath);
                // Two 2-pixel strokes of 40-alpha black at offsets (2,2) and (1,1) overlap along
                // the top-left edge, so the semi-transparent colour adds up into a darker band
                // there.
                DrawingUtils.DrawRoundRectangle(g, shadowPen, DrawingUtils.OffsetRectangle(bounds, 2, 2), 2);
                DrawingUtils.DrawRoundRectangle(g, shadowPen, DrawingUtils.OffsetRectangle(bounds, 1, 1), 2);
                // The saved clip goes back before the border is drawn; otherwise the border stroke
                // would be cut at the path edge and later drawing would stay clipped to this
                // button.
                g.Clip = clip;
                DrawingUtils.DrawRoundRectangle(g, borderPen, bounds, 2);
            }
        }

        /// <summary>
        /// Hover look for ordinary buttons; the same shape as the header hover, but with the
        /// general hover colors.
        /// </summary>
        public override void DrawHoverButton(Graphics g, Rectangle bounds)
        {
            using (LinearGradientBrush brush = new LinearGradientBrush(bounds, base.Style.HoverBackgroundColor1, base.Style.HoverBackgroundColor2, LinearGradientMode.Vertical))
            using (Pen pen = new Pen(base.Style.HoverBorderColor))
            {
                DrawingUtils.FillGlossRoundRectangle(g, brush, bounds, 2);
                DrawingUtils.DrawRoundRectangle(g, pen, bounds, 2);
            }
        }

        /// <summary>
        /// Checked buttons share the hover shape and gloss fill and differ only in the Checked
        /// colors taken from Style.
        /// </summary>
        public override void DrawCheckedButton(Graphics g, Rectangle bounds)
        {
            DrawingUtils.FillGlossRoundRectangle(g, new LinearGradientBrush(bounds, base.Style.CheckedBackgroundColor1, base.Style.CheckedBackgroundColor2, LinearGradientMode.Vertical), bounds, 2);
            DrawingUtils.DrawRoundRectangle(g, new Pen(base.Style.CheckedBorderColor), bounds, 2);
        }

        /// <summary>
        /// Pressed look for ordinary buttons, in the same layer order as DrawPressedHeaderButton:
        /// fill, clipped two-offset shadow, restored clip, border.
        /// </summary>
        public override void DrawPressedButton(Graphics g, Rectangle bounds)
        {
            Region clip = g.Clip;
            DrawingUtils.FillRoundRectangle(g, new LinearGradientBrush(bounds, base.Style.PressedBackgroundColor1, base.Style.PressedBackgroundColor2, LinearGradientMode.Vertical), bounds, 2);
            GraphicsPath roundRectPath = DrawingUtils.GetRoundRectPath(bounds, 2f);
            // The clip path is rounded at radius 2 on all corners and bounds both shadow strokes.
            g.SetClip(roundRectPath);
            DrawingUtils.DrawRoundRectangle(g, new Pen(System.Drawing.Color.FromArgb(40, System.Drawing.Color.Black), 2f), DrawingUtils.OffsetRectangle(bounds, 2, 2), 2);
            DrawingUtils.DrawRoundRectangle(g, new Pen(System.Drawing.Color.FromArgb(40, System.Drawing.Color.Black), 2f), DrawingUtils.OffsetRectangle(bounds, 1, 1), 2);
            g.Clip = clip;
            DrawingUtils.DrawRoundRectangle(g, new Pen(base.Style.PressedBorderColor), bounds, 2);
        }

        /// <summary>
        /// A lighter hover: a solid fill in one color with no gradient or gloss, plus a border,
        /// both with radius 2.
        /// </summary>
        public override void DrawLightHoverButton(Graphics g, Rectangle bounds)
        {
            using (SolidBrush brush = new SolidBrush(base.Style.LightHoverBackgroundColor))
            using (Pen pen = new Pen(base.Style.LightHoverBorderColor))
            {
                DrawingUtils.FillRoundRectangle(g, brush, bounds, 2);
                DrawingUtils.DrawRoundRectangle(g, pen, bounds, 2);
            }
        }

        /// <summary>
        /// Half of a split button. Each corner gets its own radius, with 2 on the first and third
        /// radius arguments and 0 on the second and fourth, so only two corners are rounded. The
        /// fill and the border use the same four radii, so they line up.
        /// </summary>
        public override void DrawHoverLeftButton(Graphics g, Rectangle bounds)
        {
            using (LinearGradientBrush brush = new LinearGradientBrush(bounds, base.Style.HoverBackgroundColor1, base.Style.HoverBackgroundColor2, LinearGradientMode.Vertical))
            using (Pen pen = new Pen(base.Style.HoverBorderColor))
            {
                DrawingUtils.FillGlossRoundRectangle(g, brush, bounds, 2f, 0f, 2f, 0f);
                DrawingUtils.DrawRoundRectangle(g, pen, bounds, 2f, 0f, 2f, 0f);
            }
        }

        /// <summary>
        /// Pressed state of the same split half. The fill, both shadow strokes and the border use
        /// the 2,0,2,0 radii, while the clip path is rounded on all four corners.
        /// </summary>
        public override void DrawPressedLeftButton(Graphics g, Rectangle bounds)
        {
            Region clip = g.Clip;
            DrawingUtils.FillRoundRectangle(g, new LinearGradientBrush(bounds, base.Style.PressedBackgroundColor1, base.Style.PressedBackgroundColor2, LinearGradientMode.Vertical), bounds, 2f, 0f, 2f, 0f);
            GraphicsPath roundRectPath = DrawingUtils.GetRoundRectPath(bounds, 2f);
            g.SetClip(roundRectPath);
            DrawingUtils.DrawRoundRectangle(g, new Pen(System.Drawing.Color.FromArgb(40, System.Drawing.Color.Black), 2f), DrawingUtils.OffsetRectangle(bounds, 2, 2), 2f, 0f, 2f, 0f);
            DrawingUtils.DrawRoundRectangle(g, new Pen(System.Drawing.Color.FromArgb(40, System.Drawing.Color.Black), 2f), DrawingUtils.OffsetRectangle(bounds, 1, 1), 2f, 0f, 2f, 0f);
            g.Clip = clip;
            DrawingUtils.DrawRoundRectangle(g, new Pen(base.Style.PressedBorderColor), bounds, 2f, 0f, 2f, 0f);
        }

        /// <summary>
        /// Mirror of DrawHoverLeftButton: the radii 0,2,0,2 round the other pair of corners.
        /// </summary>
        public override void DrawHoverRightButton(Graphics g, Rectangle bounds)
        {
            using (LinearGradientBrush brush = new LinearGradientBrush(bounds, base.Style.HoverBackgroundColor1, base.Style.HoverBackgroundColor2, LinearGradientMode.Vertical))
            using (Pen pen = new Pen(base.Style.HoverBorderColor))
            {
                DrawingUtils.FillGlossRoundRectangle(g, brush, bounds, 0f, 2f, 0f, 2f);
                DrawingUtils.DrawRoundRectangle(g, pen, bounds, 0f, 2f, 0f, 2f);
            }
        }

        /// <summary>
        /// Pressed state for the 0,2,0,2 corner pattern, in the same layer order as the other
        /// pressed methods.
        /// </summary>
        public override void DrawPressedRightButton(Graphics g, Rectangle bounds)
        {
            Region clip = g.Clip;
            DrawingUtils.FillRoundRectangle(g, new LinearGradientBrush(bounds, base.Style.PressedBackgroundColor1, base.Style.PressedBackgroundColor2, LinearGradientMode.Vertical), bounds, 0f, 2f, 0f, 2f);
            GraphicsPath roundRectPath = DrawingUtils.GetRoundRectPath(bounds, 2f);
            g.SetClip(roundRectPath);
            DrawingUtils.DrawRoundRectangle(g, new Pen(System.Drawing.Color.FromArgb(40, System.Drawing.Color.Black), 2f), DrawingUtils.OffsetRectangle(bounds, 2, 2), 0f, 2f, 0f, 2f);
            DrawingUtils.DrawRoundRectangle(g, new Pen(System.Drawing.Color.FromArgb(40, System.Drawing.Color.Black), 2f), DrawingUtils.OffsetRectangle(bounds, 1, 1), 0f, 2f, 0f, 2f);
            g.Clip = clip;
            DrawingUtils.DrawRoundRectangle(g, new Pen(base.Style.PressedBorderColor), bounds, 0f, 2f, 0f, 2f);
        }

        /// <summary>
        /// Hover for a piece rounded by the first two radius arguments (2,2,0,0), with the other
        /// two corners square.
        /// </summary>
        public override void DrawHoverTopButton(Graphics g, Rectangle bounds)
        {
            using (LinearGradientBrush brush = new LinearGradientBrush(bounds, base.Style.HoverBackgroundColor1, base.Style.HoverBackgroundColor2, LinearGradientMode.Vertical))
            using (Pen pen = new Pen(base.Style.HoverBorderColor))
            {
                DrawingUtils.FillGlossRoundRectangle(g, brush, bounds, 2f, 2f, 0f, 0f);
                DrawingUtils.DrawRoundRectangle(g, pen, bounds, 2f, 2f, 0f, 0f);
            }
        }

        /// <summary>
        /// Pressed state for the 2,2,0,0 pattern; only the corner radii differ from
        /// DrawPressedLeftButton.
        /// </summary>
        public override void DrawPressedTopButton(Graphics g, Rectangle bounds)
        {
            Region clip = g.Clip;
            DrawingUtils.FillRoundRectangle(g, new LinearGradientBrush(bounds, base.Style.PressedBackgroundColor1, base.Style.PressedBackgroundColor2, LinearGradientMode.Vertical), bounds, 2f, 2f, 0f, 0f);
            GraphicsPath roundRectPath = DrawingUtils.GetRoundRectPath(bounds, 2f);
            g.SetClip(roundRectPath);
            DrawingUtils.DrawRoundRectangle(g, new Pen(System.Drawing.Color.FromArgb(40, System.Drawing.Color.Black), 2f), DrawingUtils.OffsetRectangle(bounds, 2, 2), 2f, 2f, 0f, 0f);
            DrawingUtils.DrawRoundRectangle(g, new Pen(System.Drawing.Color.FromArgb(40, System.Drawing.Color.Black), 2f), DrawingUtils.OffsetRectangle(bounds, 1, 1), 2f, 2f, 0f, 0f);
            g.Clip = clip;
            DrawingUtils.DrawRoundRectangle(g, new Pen(base.Style.PressedBorderColor), bounds, 2f, 2f, 0f, 0f);
        }

        /// <summary>
        /// Hover for the 0,0,2,2 pattern, which rounds the last two corners.
        /// </summary>
        public override void DrawHoverBottomButton(Graphics g, Rectangle bounds)
        {
            using (LinearGradientBrush brush = new LinearGradientBrush(bounds, base.Style.HoverBackgroundColor1, base.Style.HoverBackgroundColor2, LinearGradientMode.Vertical))
            using (Pen pen = new Pen(base.Style.HoverBorderColor))
            {
                DrawingUtils.FillGlossRoundRectangle(g, brush, bounds, 0f, 0f, 2f, 2f);
                DrawingUtils.DrawRoundRectangle(g, pen, bounds, 0f, 0f, 2f, 2f);
            }
        }

        /// <summary>
        /// Pressed state for the 0,0,2,2 pattern, with the same clip, shadow and border sequence.
        /// </summary>
        public override void DrawPressedBottomButton(Graphics g, Rectangle bounds)
        {
            Region clip = g.Clip;
            DrawingUtils.FillRoundRectangle(g, new LinearGradientBrush(bounds, base.Style.PressedBackgroundColor1, base.Style.PressedBackgroundColor2, LinearGradientMode.Vertical), bounds, 0f, 0f, 2f, 2f);
            GraphicsPath roundRectPath = DrawingUtils.GetRoundRectPath(bounds, 2f);
            g.SetClip(roundRectPath);
            DrawingUtils.DrawRoundRectangle(g, new Pen(System.Drawing.Color.FromArgb(40, System.Drawing.Color.Black), 2f), DrawingUtils.OffsetRectangle(bounds, 2, 2), 0f, 0f, 2f, 2f);
            DrawingUtils.DrawRoundRectangle(g, new Pen(System.Drawing.Color.FromArgb(40, System.Drawing.Color.Black), 2f), DrawingUtils.OffsetRectangle(bounds, 1, 1), 0f, 0f, 2f, 2f);
            g.Clip = clip;
            DrawingUtils.DrawRoundRectangle(g, new Pen(base.Style.PressedBorderColor), bounds, 0f, 0f, 2f, 2f);
        }

        /// <summary>
        /// Menu items get the same hover look as ordinary buttons: the general hover colors, gloss
        /// fill and radius 2.
        /// </summary>
        public override void DrawMenuHover(Graphics g, Rectangle bounds)
        {
            DrawingUtils.FillGlossRoundRectangle(g, new LinearGradientBrush(bounds, base.Style.HoverBackgroundColor1, base.Style.HoverBackgroundColor2, LinearGradientMode.Vertical), bounds, 2);
            DrawingUtils.DrawRoundRectangle(g, new Pen(base.Style.HoverBorderColor), bounds, 2);
        }

        /// <summary>
        /// Fills the ribbon body with a vertical gradient, then draws a 1-pixel border line along
        /// its bottom.
        /// </summary>
        public override void DrawBodyBackground(Graphics g, RectangleF bounds)
        {
            g.FillRectangle(new LinearGradientBrush(bounds, Style.BackgroundColor1, base.Style.BackgroundColor2, LinearGradientMode.Vertical), bounds);
            // The line sits at Bottom - 1 so that it falls on the last pixel row inside bounds
            // rather than just below it.
            g.DrawLine(new Pen(base.Style.BorderColor), bounds.X, bounds.Bottom - 1f, bounds.Right, bounds.Bottom - 1f);
        }

        /// <summary>
        /// Draws the line under the tab strip. With no active tab it is a plain horizontal line;
        /// otherwise it is an outline that runs along the bottom and rises around the active tab.
        /// </summary>
        public override void DrawRibbonHeader(Graphics g, Rectangle headerBounds, Rectangle activeTabBounds)
        {
            // Width 2 with round joins, so the places where the outline's arcs and lines meet are
            // drawn smooth.
            using (Pen pen = new Pen(base.Style.BorderColor, 2f) { LineJoin = LineJoin.Round })
            {
                if (activeTabBounds.IsEmpty)
                {
                    // The y coordinate here is headerBounds.Height, and the line runs from X to
                    // Width.
                    g.DrawLine(pen, headerBounds.X, headerBounds.Height, headerBounds.Width, headerBounds.Height);
                }
                else
                {
                    // A corner size of 5 is passed in; GetTabsOutlinePath can shrink it for small
                    // tabs.
                    using (GraphicsPath tabsOutlinePath = this.GetTabsOutlinePath(headerBounds, activeTabBounds, 5))
                    {
                        g.DrawPath(pen, tabsOutlinePath);
                    }
                }
            }
        }

        /// <summary>
        /// Builds an open path: the baseline from the header's left, up and around the active tab,
        /// and back down to the header's right. Arcs round the tab's top corners and flare out at
        /// its base.
        /// </summary>
        public GraphicsPath GetTabsOutlinePath(RectangleF headerBounds, RectangleF activeTabBounds, int roundWidth)
        {
            // Both heights shrink before any geometry is computed: the header by 1 and the tab by
            // 2. This moves both bottoms up, so the baseline and the tab's base sit higher.
            headerBounds.Height--;
            activeTabBounds.Height -= 2f;
            // The corner size is clamped to the tab's smaller side, but only when that side is
            // below the requested size. For a tab 3 wide and 20 tall (after the -2), roundWidth
            // becomes 3; for a 60 by 30 tab it stays 5.
            if (activeTabBounds.Width < activeTabBounds.Height)
            {
                if (activeTabBounds.Width < roundWidth)
                {
                    roundWidth = (int) activeTabBounds.Width;
                }
            }
            else if (activeTabBounds.Height < roundWidth)
            {
                roundWidth = (int) activeTabBounds.Height;
            }
            // The int cast can truncate a sub-pixel side to 0. Setting it to 1 keeps every arc
            // rectangle at a non-zero size.
            if (roundWidth == 0)
            {
                roundWidth = 1;
            }
            GraphicsPath path = new GraphicsPath();
            // roundWidth / 2 is integer division, so with 5 the lines stop 2 pixels from the arcs,
            // not 2.5. The left baseline segment is added only when the tab's flare starts to the
            // right of x = 0, so a tab at the far left gets no segment.
            if ((activeTabBounds.X - (roundWidth / 2)) > 0f)
            {
                path.AddLine(headerBounds.X, headerBounds.Bottom, activeTabBounds.X - (roundWidth / 2), headerBounds.Bottom);
            }
            // The base flare on the left: a quarter arc in the square just left of the tab's left
            // edge, over angles 0 to 90.
            path.AddArc(new RectangleF(activeTabBounds.Left - roundWidth, activeTabBounds.Bottom - roundWidth, roundWidth, roundWidth), 0f, 90f);
            // The left side of the tab runs between the two left arcs, stopping half a corner
            // (integer-divided) short of each end.
            path.AddLine(new PointF(activeTabBounds.Left, activeTabBounds.Bottom - (roundWidth / 2)), new PointF(activeTabBounds.Left, activeTabBounds.Top + (roundWidth / 2)));
            // Rounds the top-left corner: arc from 180 to 270 degrees in the square at the tab's
            // top-left.
            path.AddArc(new RectangleF(activeTabBounds.Left, activeTabBounds.Top, roundWidth, roundWidth), 180f, 90f);
            // The tab's top edge, between the two top corner arcs.
            path.AddLine(new PointF(activeTabBounds.Left + (roundWidth / 2), activeTabBounds.Top), new PointF(activeTabBounds.Right - (roundWidth / 2), activeTabBounds.Top));
            // Rounds the top-right corner: arc from 270 to 360 degrees in the square at the tab's
            // top-right.
            path.AddArc(new RectangleF(activeTabBounds.Right - roundWidth, activeTabBounds.Top, roundWidth, roundWidth), 270f, 90f);
            path.AddLine(new PointF(activeTabBounds.Right, activeTabBounds.Top + (roundWidth / 2)), new PointF(activeTabBounds.Right, activeTabBounds.Bottom - (roundWidth / 2)));
            // The base flare on the right: a quarter arc over 90 to 180 degrees in the square just
            // right of the tab's right edge, mirroring the left flare.
            path.AddArc(new RectangleF(activeTabBounds.Right, activeTabBounds.Bottom - roundWidth, roundWidth, roundWidth), 90f, 90f);
            // The right baseline segment is added only when space is left before the header's
            // right edge. It runs from the tab's bottom to the header's bottom, which differ by
            // the height trims above.
            if ((activeTabBounds.Right + (roundWidth / 2)) < headerBounds.Right)
            {
                path.AddLine(activeTabBounds.Right + (roundWidth / 2), activeTabBounds.Bottom, headerBounds.Right, headerBounds.Bottom);
            }
            return path;
        }

        /// <summary>
        /// Fills and outlines one tab page header with the path from GetTabPath, using a 2-pixel
        /// pen. The fill comes first so that the border stays visible over it.
        /// </summary>
        public override void DrawTabPageHeader(Graphics g, Rectangle bounds)
        {
            // The pen, the brush and the path are all disposed when the using block ends.
            using (Pen pen = new Pen(base.Style.TabPageBorderColor, 2f))
            using (LinearGradientBrush brush = new LinearGradientBrush(bounds, base.Style.TabPageBackgroundColor, base.Style.TabPageBackgroundColor2, LinearGradientMode.Vertical))
            using (GraphicsPath tabPath = this.GetTabPath(bounds, 5))
            {
                g.FillPath(brush, tabPath);
                g.DrawPath(pen, tabPath);
            }
        }

        /// <summary>
        /// Same shape and order as DrawTabPageHeader, with the HoverTabPage colors.
        /// </summary>
        public override void DrawHoverTabPageHeader(Graphics g, Rectangle bounds)
        {
            Pen pen = new Pen(base.Style.HoverTabPageBorderColor, 2f);
            LinearGradientBrush brush = new LinearGradientBrush(bounds, base.Style.HoverTabPageBackgroundColor, base.Style.HoverTabPageBackgroundColor2, LinearGradientMode.Vertical);
            GraphicsPath tabPath = this.GetTabPath(bounds, 5);
            g.FillPath(brush, tabPath);
            g.DrawPath(pen, tabPath);
        }

        /// <summary>
        /// Same shape again, with the HoverTab colors.
        /// </summary>
        public override void DrawHoverTabHeader(Graphics g, Rectangle bounds)
        {
            Pen pen = new Pen(base.Style.HoverTabBorderColor, 2f);
            LinearGradientBrush brush = new LinearGradientBrush(bounds, base.Style.HoverTabBackgroundColor, base.Style.HoverTabBackgroundColor2, LinearGradientMode.Vertical);
            GraphicsPath tabPath = this.GetTabPath(bounds, 5);
            g.FillPath(brush, tabPath);
            g.DrawPath(pen, tabPath);
        }

        /// <summary>
        /// Builds a closed-looking tab shape: the bottom edge first, then up the left side, across
        /// the top and down the right. The arcs at the base flare out past the tab's sides, as in
        /// GetTabsOutlinePath.
        /// </summary>
        public GraphicsPath GetTabPath(RectangleF bounds, int roundWidth)
        {
            // Same clamp as GetTabsOutlinePath. Unlike that method, this one does not replace a
            // clamped 0 with 1, and it does not trim the height first.
            if (bounds.Width < bounds.Height)
            {
                if (bounds.Width < roundWidth)
                {
                    roundWidth = (int) bounds.Width;
                }
            }
            else if (bounds.Height < roundWidth)
            {
                roundWidth = (int) bounds.Height;
            }
            GraphicsPath path = new GraphicsPath();
            // The bottom edge runs right to left and reaches half a corner past each side. With
            // roundWidth 5 it spans from Right + 2 to Left - 2.
            path.AddLine(bounds.Right + (roundWidth / 2), bounds.Bottom, bounds.Left - (roundWidth / 2), bounds.Bottom);
            path.AddArc(new RectangleF(bounds.Left - roundWidth, bounds.Bottom - roundWidth, roundWidth, roundWidth), 0f, 90f);
            path.AddLine(new PointF(bounds.Left, bounds.Bottom - (roundWidth / 2)), new PointF(bounds.Left, bounds.Top + (roundWidth / 2)));
            path.AddArc(new RectangleF(bounds.Left, bounds.Top, roundWidth, roundWidth), 180f, 90f);
            path.AddLine(new PointF(bounds.Left + (roundWidth / 2), bounds.Top), new PointF(bounds.Right - (roundWidth / 2), bounds.Top));
            path.AddArc(new RectangleF(bounds.Right - roundWidth, bounds.Top, roundWidth, roundWidth), 270f, 90f);
            path.AddLine(new PointF(bounds.Right, bounds.Top + (roundWidth / 2)), new PointF(bounds.Right, bounds.Bottom - (roundWidth / 2)));
            path.AddArc(new RectangleF(bounds.Right, bounds.Bottom - roundWidth, roundWidth, roundWidth), 90f, 90f);
            return path;
        }

        /// <summary>
        /// Group background: a rounded gradient fill, then a 1-pixel rounded border in
        /// GroupBorderColor, both with radius 2.
        /// </summary>
        public override void DrawGroupBackground(Graphics g, Rectangle bounds)
        {
            using (Brush brush = new LinearGradientBrush(bounds, base.Style.GroupBackgroundColor1, base.Style.GroupBackgroundColor2, LinearGradientMode.Vertical))
            {
                DrawingUtils.FillRoundRectangle(g, brush, Rectangle.Round(bounds), 2);
            }
            using (Pen pen = new Pen(base.Style.GroupBorderColor, 1f))
            {
                DrawingUtils.DrawRoundRectangle(g, pen, Rectangle.Round(bounds), 2);
            }
        }

        /// <summary>
        /// Hover variant of the group background. Only the fill colors change; the border keeps the
        /// normal GroupBorderColor.
        /// </summary>
        public override void DrawHoverGroupBackground(Graphics g, Rectangle bounds)
        {
            using (Brush brush = new LinearGradientBrush(bounds, base.Style.HoverGroupBackgroundColor1, base.Style.HoverGroupBackgroundColor2, LinearGradientMode.Vertical))
            {
                DrawingUtils.FillRoundRectangle(g, brush, Rectangle.Round(bounds), 2);
            }
            using (Pen pen = new Pen(base.Style.GroupBorderColor, 1f))
            {
                DrawingUtils.DrawRoundRectangle(g, pen, Rectangle.Round(bounds), 2);
            }
        }

        public override void DrawDialogSymbol(Graphics g, System.Drawing.Color color, Rectangle bounds)
        {
            // The symbol is drawn inside bounds shrunk by 8 on the sides, or by a third of the width
            // where that is less, which leaves a margin around the glyph at every size.
            Rectangle rectangle = DrawingUtils.InflateRectangle(bounds, -System.Math.Min(8, bounds.Width / 3));
            using (Pen pen = new Pen(color))
            {
                using (Brush brush = new SolidBrush(color))
                {
                    // Top and left edges of the glyph's frame, meeting at its top-left corner.
                    g.DrawLine(pen, rectangle.X, rectangle.Y, rectangle.Right, rectangle.Y);
                    g.DrawLine(pen, rectangle.X, rectangle.Y, rectangle.X, rectangle.Bottom);
                    // A diagonal from the point one third of the way in to the bottom-right
                    // corner. For a 14-pixel-wide rectangle the third is 4 by integer division.
                    g.DrawLine(pen, rectangle.X + (rectangle.Width / 3), rectangle.Y + (rectangle.Height / 3), rectangle.Right, rectangle.Bottom);
                    // A filled triangle in the bottom-right corner, with its points at the bottom
                    // one third in, the bottom-right corner, and the right edge one third down. It
                    // forms the head at the end of the diagonal.
                    g.FillPolygon(brush, new Point[] { new Point(rectangle.X + (rectangle.Width / 3), rectangle.Bottom), new Point(rectangle.Right, rectangle.Bottom), new Point(rectangle.Right, rectangle.Y + (rectangle.Height / 3)) });
                }
            }
        }

        /// <summary>
        /// The header strip gets a rounded gradient fill and no border. The text is drawn over it
        /// with the group font and color, in the single-line centered format from the base class.
        /// </summary>
        public override void DrawGroupHeader(Graphics g, Rectangle bounds, string text)
        {
            using (LinearGradientBrush brush = new LinearGradientBrush(bounds, base.Style.GroupHeaderBackgroundColor1, base.Style.GroupHeaderBackgroundColor2, LinearGradientMode.Vertical))
            using (SolidBrush textBrush = new SolidBrush(base.Style.GroupForeColor))
            {
                DrawingUtils.FillRoundRectangle(g, brush, bounds, 2);
                g.DrawString(text, base.Style.GroupFont, textBrush, bounds, OneLineCenterSf);
            }
        }

        /// <summary>
        /// Items use the general hover colors, the gloss fill and radius 2, like buttons and menu
        /// items.
        /// </summary>
        public override void DrawHoverItem(Graphics g, Rectangle bounds)
        {
            DrawingUtils.FillGlossRoundRectangle(g, new LinearGradientBrush(bounds, base.Style.HoverBackgroundColor1, base.Style.HoverBackgroundColor2, LinearGradientMode.Vertical), bounds, 2);
            DrawingUtils.DrawRoundRectangle(g, new Pen(base.Style.HoverBorderColor), bounds, 2);
        }

        /// <summary>
        /// The gallery body uses fixed colors instead of Style: 60-alpha white over whatever is
        /// beneath it, with a 100-alpha black 1-pixel border.
        /// </summary>
        public override void DrawGalleryBody(Graphics g, Rectangle bounds)
        {
            DrawingUtils.FillRoundRectangle(g, new SolidBrush(System.Drawing.Color.FromArgb(60, System.Drawing.Color.White)), bounds, 2);
            DrawingUtils.DrawRoundRectangle(g, new Pen(System.Drawing.Color.FromArgb(100, System.Drawing.Color.Black), 1f), bounds, 2);
        }

        public override void DrawPermanentlyNotAvialable(Graphics g, Rectangle bounds)
        {
            // The hatch is 60-alpha black lines on a transparent background drawn over the item, so
            // the item stays visible but looks unavailable.
            DrawingUtils.FillRoundRectangle(g, new HatchBrush(HatchStyle.DarkDownwardDiagonal, System.Drawing.Color.FromArgb(60, System.Drawing.Color.Black), System.Drawing.Color.Transparent), bounds, 2);
        }

        /// <summary>
        /// A tab header with its menu open looks the same as a pressed header button: the header
        /// pressed gradient, a two-stroke inner shadow clipped to the rounded path, then the header
        /// pressed border.
        /// </summary>
        public override void DrawTabHeaderWithOpenMenu(Graphics g, Rectangle bounds)
        {
            Region clip = g.Clip;
            DrawingUtils.FillRoundRectangle(g, new LinearGradientBrush(bounds, base.Style.HeaderPressedBackgroundColor1, base.Style.HeaderPressedBackgroundColor2, LinearGradientMode.Vertical), bounds, 2);
            GraphicsPath roundRectPath = DrawingUtils.GetRoundRectPath(bounds, 2f);
            // The clip keeps the (2,2) and (1,1) offset shadow strokes inside the rounded header;
            // the saved clip is put back before the border is drawn.
            g.SetClip(roundRectPath);
            DrawingUtils.DrawRoundRectangle(g, new Pen(System.Drawing.Color.FromArgb(40, System.Drawing.Color.Black), 2f), DrawingUtils.OffsetRectangle(bounds, 2, 2), 2);
            DrawingUtils.DrawRoundRectangle(g, new Pen(System.Drawing.Color.FromArgb(40, System.Drawing.Color.Black), 2f), DrawingUtils.OffsetRectangle(bounds, 1, 1), 2);
            g.Clip = clip;
            DrawingUtils.DrawRoundRectangle(g, new Pen(base.Style.HeaderPressedBorderColor), bounds, 2);
        }

        /// <summary>
        /// No setup is needed; every value comes from the inherited Style at drawing time.
        /// </summary>
        public ShinyRibbonRenderer()
        {
        }
    }
}
