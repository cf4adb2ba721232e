/*
 * Builds triangle points from a rectangle through GetArrowSize and GetArrow, then fills them. The
 * Color overloads create and dispose their own brush. DrawDropDownArrow moves the arrow down and
 * adds a one-pixel bar above it.
 */
using System.Drawing;

namespace GarreTix.Ribbon.RibbonControl
{
    /// <summary>
    /// Small arrow glyphs, centred in the rectangle they are given.
    /// </summary>
    public static class CommonShapes
    {
        public static void DrawDownArrow(Graphics g, Color color, Rectangle bounds)
        {
            using (Brush brush = new SolidBrush(color))
            {
                DrawDownArrow(g, brush, bounds);
            }
        }

        public static void DrawDownArrow(Graphics g, Brush brush, Rectangle bounds)
        {
            g.FillPolygon(brush, GetArrow(bounds, true));
        }

        public static void DrawUpArrow(Graphics g, Color color, Rectangle bounds)
        {
            using (Brush brush = new SolidBrush(color))
            {
                g.FillPolygon(brush, GetArrow(bounds, false));
            }
        }

        /// <summary>
        /// The gallery's "more" glyph: a bar above a down arrow.
        /// </summary>
        public static void DrawDropDownArrow(Graphics g, Color color, Rectangle bounds)
        {
            int size = GetArrowSize(bounds);
            // The arrow's rectangle keeps the full height, so the arrow can extend below bounds.
            Rectangle arrowBounds = new Rectangle(bounds.X, bounds.Y + size / 2 + 1, bounds.Width, bounds.Height);
            using (Brush brush = new SolidBrush(color))
            {
                // For bounds (0,0,12,12): size is 4 and arrowBounds.Y is 3, so a 9-px bar is drawn
                // at (2,4), and the arrow below it spans rows 7 to 12.
                g.FillRectangle(brush, bounds.X + bounds.Width / 2 - size, arrowBounds.Y + arrowBounds.Height / 2 - size - 1, size * 2 + 1, 1);
                g.FillPolygon(brush, GetArrow(arrowBounds, true));
            }
        }

        /// <summary>
        /// Half the arrow's width, and its height: a third of the shorter side, at least 2 px.
        /// </summary>
        private static int GetArrowSize(Rectangle bounds)
        {
            // For example, 12 by 9 gives max(2, 9/3) = 3, and 4 by 4 gives 2.
            return System.Math.Max(2, System.Math.Min(bounds.Width, bounds.Height) / 3);
        }

        private static Point[] GetArrow(Rectangle bounds, bool down)
        {
            int size = GetArrowSize(bounds);
            int x = bounds.X + bounds.Width / 2;
            // For bounds (0,0,12,9): size is 3, x is 6, top is 3 and bottom is 6, so the down
            // arrow is (3,3), (10,3), (6,7).
            int top = bounds.Y + (bounds.Height - size) / 2;
            int bottom = top + size;
            if (down)
            {
                // The right corner and the tip reach one pixel further than the left corner and
                // the base.
                return new[] { new Point(x - size, top), new Point(x + size + 1, top), new Point(x, bottom + 1) };
            }
            return new[] { new Point(x - size, bottom), new Point(x + size + 1, bottom), new Point(x, top - 1) };
        }
    }
}
