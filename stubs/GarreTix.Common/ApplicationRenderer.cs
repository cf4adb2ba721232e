// Stand-in for the maker's GarreTix.Common library (not served by any registry): only the members this ribbon calls.
using System.Drawing;

namespace GarreTix.Common.Gui.Rendering;

/// <summary>The application theme: a plain light theme built on the system colours.</summary>
public static class ApplicationRenderer {
    public static bool IsDarkMode => false;
    public static Color ListBackgroundColor => SystemColors.Window;
    public static Color ListAlternateRowColor => Blend(SystemColors.Window, SystemColors.WindowText, 0.05f);
    public static Color PanelBackgroundColor => SystemColors.Control;
    public static Color PanelForeColor => SystemColors.ControlText;
    public static Color SideMenuBackgroundColor => SystemColors.Highlight;
    public static Color SideMenuForeColor => SystemColors.HighlightText;
    public static Color SideSubMenuBackgroundColor => SystemColors.ControlLight;
    public static Color SideSubMenuForeColor => SystemColors.ControlText;

    /// <summary>A text colour readable on the active title bar.</summary>
    public static Color GetForeColorForCaption() => SystemColors.ActiveCaptionText;

    private static Color Blend(Color a, Color b, float amount) =>
        Color.FromArgb((int)(a.R + (b.R - a.R) * amount), (int)(a.G + (b.G - a.G) * amount), (int)(a.B + (b.B - a.B) * amount));
}
