// Stand-in for the maker's GarreTix.Common library (not served by any registry): only the members this ribbon calls.
using System.Drawing;
using System.Drawing.Imaging;
using GarreTix.Common.Drawing;

namespace ElleRen.Svg;

/// <summary>An icon: a bitmap that draws itself scaled into a rectangle, optionally tinted in one colour.</summary>
public class AnyImage {
    private readonly Image image;

    public AnyImage(Image image) {
        this.image = image;
    }

    /// <summary>
    /// Draws the image scaled into bounds, keeping its aspect ratio. When a colour is given
    /// (color1, else color2) the image's shape is drawn in that colour: every pixel takes the
    /// colour and keeps its own alpha, which is how a monochrome icon is tinted. There is no
    /// dark-mode variant of a bitmap, so darkMode changes nothing.
    /// </summary>
    public void Draw(Graphics g, Rectangle bounds, Color? color1, Color? color2, bool darkMode) {
        Rectangle target = DrawingUtils.GetBoundsWithinBounds(image.Size, bounds, true, ContentAlignment.MiddleCenter);
        Color? tint = color1 ?? color2;
        if (tint == null) {
            g.DrawImage(image, target);
            return;
        }
        Color c = tint.Value;
        ColorMatrix matrix = new ColorMatrix(new[] {
            new float[5], new float[5], new float[5],
            new float[] { 0, 0, 0, c.A / 255f, 0 },
            new float[] { c.R / 255f, c.G / 255f, c.B / 255f, 0, 1 } });
        using (ImageAttributes attributes = new ImageAttributes()) {
            attributes.SetColorMatrix(matrix);
            g.DrawImage(image, target, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
        }
    }
}
