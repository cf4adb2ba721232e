/*
 * Renders text through the theme API into an off-screen 32-bit top-down DIB, then copies that
 * block onto the window's DC at the given bounds. Each call opens and releases its own theme, DCs,
 * font and bitmap, in reverse order of acquisition, so the instance keeps no state between calls.
 * The nested structs mirror the Win32 layouts the imports expect.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using static GarreTix.Ribbon.API.NativeMethods;

namespace GarreTix.Ribbon.API
{
    /// <summary>
    /// Draws text on the DWM glass frame. GDI text ignores alpha there, so the text is drawn with
    /// DrawThemeTextEx into a 32-bit DIB section and copied onto the window.
    /// </summary>
    public class AeroGlassText
    {
        /// <summary>
        /// Glowing adds DTT_GLOWSIZE, so the glowSize argument takes effect; with Normal it is
        /// ignored.
        /// </summary>
        public enum TextStyle
        {
            Normal,
            Glowing
        }

        /// <summary>
        /// DrawThemeTextEx option bits: use crText, use iGlowSize, and draw composited text with
        /// alpha.
        /// </summary>
        private const int DTT_TEXTCOLOR = 0x1;
        private const int DTT_GLOWSIZE = 0x800;
        private const int DTT_COMPOSITED = 0x2000;
        // DT_CENTER | DT_VCENTER | DT_SINGLELINE | DT_NOPREFIX | DT_END_ELLIPSIS
        private const int TextFlags = 0x1 | 0x4 | 0x20 | 0x800 | 0x8000;
        /// <summary>
        /// Copies source pixels unchanged, including the alpha that composited drawing wrote.
        /// </summary>
        private const int SRCCOPY = 0x00CC0020;

        /// <summary>
        /// Sequential layout: field order and types must match the Win32 struct exactly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left, Top, Right, Bottom;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct BITMAPINFOHEADER
        {
            public int biSize, biWidth, biHeight;
            public short biPlanes, biBitCount;
            public int biCompression, biSizeImage, biXPelsPerMeter, biYPelsPerMeter, biClrUsed, biClrImportant;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct DTTOPTS
        {
            /// <summary>
            /// dwSize must hold the struct size; fields left unset stay zero and are unused because
            /// their flags are not set.
            /// </summary>
            public int dwSize, dwFlags, crText, crBorder, crShadow, iTextShadowType;
            public int ptShadowOffsetX, ptShadowOffsetY;
            public int iBorderSize, iFontPropId, iColorPropId, iStateId, fApplyOverlay, iGlowSize;
            public IntPtr pfnDrawTextCallback, lParam;
        }

        [DllImport("gdi32.dll")]
        private static extern IntPtr CreateDIBSection(IntPtr hdc, ref BITMAPINFOHEADER pbmi, uint usage, out IntPtr bits, IntPtr hSection, uint offset);

        [DllImport("gdi32.dll")]
        private static extern bool BitBlt(IntPtr hdc, int x, int y, int cx, int cy, IntPtr hdcSrc, int x1, int y1, int rop);

        [DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr OpenThemeData(IntPtr hwnd, string classList);

        [DllImport("uxtheme.dll")]
        private static extern int CloseThemeData(IntPtr theme);

        [DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
        private static extern int DrawThemeTextEx(IntPtr theme, IntPtr hdc, int partId, int stateId, string text, int length, int flags, ref RECT rect, ref DTTOPTS options);

        public void DrawTextOnGlass(IntPtr hwnd, string text, Font font, Color color, Rectangle bounds, int glowSize, TextStyle style)
        {
            // Returns before any handle is acquired, so an empty area needs no cleanup.
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }

            var theme = OpenThemeData(hwnd, "WINDOW");
            var windowDc = GetDC(hwnd);
            var memoryDc = CreateCompatibleDC(windowDc);
            // A negative height makes the DIB top-down.
            var header = new BITMAPINFOHEADER
            {
                biSize = Marshal.SizeOf(typeof(BITMAPINFOHEADER)),
                biWidth = bounds.Width,
                biHeight = -bounds.Height,
                biPlanes = 1,
                biBitCount = 32
            };
            // Usage 0 requests RGB colours; the pixel pointer is discarded because all drawing
            // goes through the memory DC.
            var dib = CreateDIBSection(windowDc, ref header, 0, out _, IntPtr.Zero, 0);
            var hFont = font.ToHfont();
            // The previous objects are kept so they can be selected back before the font and DIB
            // are deleted.
            var oldBitmap = SelectObject(memoryDc, dib);
            var oldFont = SelectObject(memoryDc, hFont);
            var options = new DTTOPTS
            {
                dwSize = Marshal.SizeOf(typeof(DTTOPTS)),
                dwFlags = DTT_COMPOSITED | DTT_TEXTCOLOR | (style == TextStyle.Glowing ? DTT_GLOWSIZE : 0),
                crText = ColorTranslator.ToWin32(color),
                iGlowSize = glowSize
            };
            // The rectangle is in DIB coordinates: bounds (10,5,200,30) draws into 0..200 by
            // 0..30, and BitBlt then places it at (10,5).
            var rect = new RECT { Right = bounds.Width, Bottom = bounds.Height };
            // A length of -1 means the string is null-terminated.
            DrawThemeTextEx(theme, memoryDc, 0, 0, text, -1, TextFlags, ref rect, ref options);
            BitBlt(windowDc, bounds.X, bounds.Y, bounds.Width, bounds.Height, memoryDc, 0, 0, SRCCOPY);
            // Restores the original objects before deleting, because the font and DIB are still
            // selected into the memory DC until then.
            SelectObject(memoryDc, oldFont);
            SelectObject(memoryDc, oldBitmap);
            DeleteObject(hFont);
            DeleteObject(dib);
            DeleteDC(memoryDc);
            ReleaseDC(hwnd, windowDc);
            CloseThemeData(theme);
        }
    }
}
