// Stand-in for the maker's GarreTix.Common library (not served by any registry): only the members this ribbon calls.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GarreTix.Common.Drawing;

public static class DrawingUtils {
    /// <summary>The rectangle grown by amount on every side (shrunk when negative).</summary>
    public static Rectangle InflateRectangle(this Rectangle r, int amount) => Rectangle.Inflate(r, amount, amount);

    public static RectangleF InflateRectangle(RectangleF r, SizeF amount) => RectangleF.Inflate(r, amount.Width, amount.Height);

    public static Rectangle OffsetRectangle(Rectangle r, int dx, int dy) {
        r.Offset(dx, dy);
        return r;
    }

    public static Rectangle GetBoundsWithinBounds(Size size, Rectangle bounds, bool enlarge, ContentAlignment alignment) =>
        Rectangle.Round(GetBoundsWithinBounds((SizeF)size, (RectangleF)bounds, enlarge, alignment));

    /// <summary>
    /// A rectangle of the given size placed in bounds by alignment. A size larger than bounds is
    /// shrunk to fit, keeping its aspect ratio; with enlarge a smaller one is grown to fit too.
    /// </summary>
    public static RectangleF GetBoundsWithinBounds(SizeF size, RectangleF bounds, bool enlarge, ContentAlignment alignment) {
        if (size.Width > 0 && size.Height > 0) {
            float scale = Math.Min(bounds.Width / size.Width, bounds.Height / size.Height);
            if (scale < 1 || enlarge) size = new SizeF(size.Width * scale, size.Height * scale);
        }
        int a = (int)alignment;
        float x = (a & 0x111) != 0 ? bounds.X : (a & 0x222) != 0 ? bounds.X + (bounds.Width - size.Width) / 2 : bounds.Right - size.Width;
        float y = (a & 0x7) != 0 ? bounds.Y : (a & 0x70) != 0 ? bounds.Y + (bounds.Height - size.Height) / 2 : bounds.Bottom - size.Height;
        return new RectangleF(x, y, size.Width, size.Height);
    }

    /// <summary>Black or white, whichever reads better on the background (by perceived brightness).</summary>
    public static Color GetContrastTextColor(Color background) =>
        background.R * 0.299 + background.G * 0.587 + background.B * 0.114 >= 128 ? Color.Black : Color.White;

    public static GraphicsPath GetRoundRectPath(Rectangle r, float radius) => GetRoundRectPath(r, radius, radius, radius, radius);

    public static void DrawRoundRectangle(Graphics g, Pen pen, Rectangle r, float radius) =>
        DrawRoundRectangle(g, pen, r, radius, radius, radius, radius);

    /// <summary>Radii in the order top-left, top-right, bottom-left, bottom-right.</summary>
    public static void DrawRoundRectangle(Graphics g, Pen pen, Rectangle r, float topLeft, float topRight, float bottomLeft, float bottomRight) {
        using (GraphicsPath path = GetRoundRectPath(r, topLeft, topRight, bottomLeft, bottomRight)) g.DrawPath(pen, path);
    }

    public static void FillRoundRectangle(Graphics g, Brush brush, Rectangle r, float radius) =>
        FillRoundRectangle(g, brush, r, radius, radius, radius, radius);

    public static void FillRoundRectangle(Graphics g, Brush brush, Rectangle r, float topLeft, float topRight, float bottomLeft, float bottomRight) {
        using (GraphicsPath path = GetRoundRectPath(r, topLeft, topRight, bottomLeft, bottomRight)) g.FillPath(brush, path);
    }

    public static void FillGlossRoundRectangle(Graphics g, Brush brush, Rectangle r, float radius) =>
        FillGlossRoundRectangle(g, brush, r, radius, radius, radius, radius);

    /// <summary>Fills the shape, then lightens its upper half with a translucent white for a glossy look.</summary>
    public static void FillGlossRoundRectangle(Graphics g, Brush brush, Rectangle r, float topLeft, float topRight, float bottomLeft, float bottomRight) {
        using (GraphicsPath path = GetRoundRectPath(r, topLeft, topRight, bottomLeft, bottomRight))
        using (Brush gloss = new SolidBrush(Color.FromArgb(80, Color.White))) {
            g.FillPath(brush, path);
            GraphicsState state = g.Save();
            g.SetClip(new Rectangle(r.X, r.Y, r.Width + 1, r.Height / 2), CombineMode.Intersect);
            g.FillPath(gloss, path);
            g.Restore(state);
        }
    }

    /// <summary>A check mark inside r, stroked with the given pen width.</summary>
    public static void DrawCheck(Graphics g, Rectangle r, int width, Color color) {
        GraphicsState state = g.Save();
        g.SmoothingMode = SmoothingMode.AntiAlias;
        using (Pen pen = new Pen(color, width) { LineJoin = LineJoin.Round }) {
            g.DrawLines(pen, new[] {
                new PointF(r.X + r.Width * 0.2f, r.Y + r.Height * 0.5f),
                new PointF(r.X + r.Width * 0.42f, r.Y + r.Height * 0.72f),
                new PointF(r.X + r.Width * 0.8f, r.Y + r.Height * 0.28f) });
        }
        g.Restore(state);
    }

    /// <summary>Draws the image centred in bounds, shrunk to fit keeping its aspect ratio (grown too with enlarge).</summary>
    public static void DrawRatioImage(Graphics g, Image image, Rectangle bounds, bool enlarge) =>
        g.DrawImage(image, GetBoundsWithinBounds(image.Size, bounds, enlarge, ContentAlignment.MiddleCenter));

    private static GraphicsPath GetRoundRectPath(Rectangle r, float topLeft, float topRight, float bottomLeft, float bottomRight) {
        GraphicsPath path = new GraphicsPath();
        AddCorner(path, r.Left, r.Top, topLeft, 180);
        AddCorner(path, r.Right - 2 * topRight, r.Top, topRight, 270);
        AddCorner(path, r.Right - 2 * bottomRight, r.Bottom - 2 * bottomRight, bottomRight, 0);
        AddCorner(path, r.Left, r.Bottom - 2 * bottomLeft, bottomLeft, 90);
        path.CloseFigure();
        return path;
    }

    // A quarter arc of the given radius whose bounding square starts at (x, y); a square corner when radius is 0.
    private static void AddCorner(GraphicsPath path, float x, float y, float radius, float startAngle) {
        if (radius > 0) path.AddArc(x, y, 2 * radius, 2 * radius, startAngle, 90);
        else path.AddLine(x, y, x, y);
    }
}
