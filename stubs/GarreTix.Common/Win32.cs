// Stand-in for the maker's GarreTix.Common library (not served by any registry): only the members this ribbon calls.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using GarreTix.Common.Utils;
using Microsoft.Win32;

namespace GarreTix.Common.Gui.Utils;

/// <summary>The Windows (user32, dwmapi) calls and constants the custom title bar uses. Mono has no DWM, so both switches are false there.</summary>
public static class Win32 {
    public const int WM_ACTIVATE = 0x0006, WM_SETTINGCHANGE = 0x001A, WM_ACTIVATEAPP = 0x001C, WM_NCCALCSIZE = 0x0083,
        WM_NCHITTEST = 0x0084, WM_THEMECHANGED = 0x031A, WM_DWMCOLORIZATIONCOLORCHANGED = 0x0320;
    public const int HTCAPTION = 2, HTLEFT = 10, HTRIGHT = 11, HTTOP = 12, HTTOPLEFT = 13, HTTOPRIGHT = 14,
        HTBOTTOM = 15, HTBOTTOMLEFT = 16, HTBOTTOMRIGHT = 17;
    public const int SWP_FRAMECHANGED = 0x0020, GWL_STYLE = -16, GWL_EXSTYLE = -20, WS_BORDER = 0x00800000, WS_EX_CLIENTEDGE = 0x0200;

    [StructLayout(LayoutKind.Sequential)]
    public struct RECT {
        public int Left, Top, Right, Bottom;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct MARGINS {
        public int Left, Right, Top, Bottom;
    }

    /// <summary>Only the first rectangle (the proposed window rectangle) of the native structure, which is all that is read and written back.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct NCCALCSIZE_PARAMS {
        public RECT rcNewWindow;
    }

    /// <summary>Windows 10 and later give the title bar the user's accent colour.</summary>
    public static bool SupportAccentColors => !Framework.IsRunningOnMono()
        && Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentMajorVersionNumber", null) is int major
        && major >= 10;

    /// <summary>Whether DWM composition is on, so the frame can be extended into the client area.</summary>
    public static bool IsTransparentAeroEnabled => !Framework.IsRunningOnMono() && DwmIsCompositionEnabled(out bool enabled) == 0 && enabled;

    /// <summary>The DWM colorization (accent) colour, made opaque; Transparent when DWM reports none. Throws when the call fails.</summary>
    public static Color GetWindowImmersiveColor() {
        Marshal.ThrowExceptionForHR(DwmGetColorizationColor(out uint argb, out _));
        return argb >> 24 == 0 ? Color.Transparent : Color.FromArgb(255, Color.FromArgb((int)argb));
    }

    [DllImport("dwmapi.dll")]
    public static extern int DwmExtendFrameIntoClientArea(IntPtr hWnd, ref MARGINS margins);

    [DllImport("dwmapi.dll")]
    public static extern int DwmDefWindowProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, out IntPtr result);

    [DllImport("user32.dll")]
    public static extern bool GetWindowRect(IntPtr hWnd, ref RECT rect);

    /// <summary>hWndInsertAfter is one of the small HWND_* values (0 = HWND_TOP).</summary>
    public static bool SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int y, int cx, int cy, int flags) =>
        SetWindowPos(hWnd, new IntPtr(hWndInsertAfter), x, y, cx, cy, flags);

    [DllImport("user32.dll")]
    public static extern int GetWindowLong(IntPtr hWnd, int index);

    [DllImport("user32.dll")]
    public static extern int SetWindowLong(IntPtr hWnd, int index, int value);

    [DllImport("user32.dll")]
    private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, int flags);

    [DllImport("dwmapi.dll")]
    private static extern int DwmIsCompositionEnabled(out bool enabled);

    [DllImport("dwmapi.dll")]
    private static extern int DwmGetColorizationColor(out uint colorization, out bool opaqueBlend);
}
