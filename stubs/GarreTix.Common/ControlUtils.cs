// Stand-in for the maker's GarreTix.Common library (not served by any registry): only the members this ribbon calls.
using System;
using System.Linq;
using System.Windows.Forms;

namespace GarreTix.Common.Gui.Utils;

public static class ControlUtils {
    /// <summary>Follows the active (or focus-holding) child from start down to the innermost control; null for null.</summary>
    public static Control FindFocusedControl(Control start) {
        Control control = start;
        while (control != null) {
            Control next = (control as ContainerControl)?.ActiveControl
                ?? control.Controls.Cast<Control>().FirstOrDefault(c => c.ContainsFocus);
            if (next == null) return control;
            control = next;
        }
        return null;
    }

    /// <summary>
    /// Scrolls the bar as the system scrolls for a wheel turn: MouseWheelScrollLines small changes
    /// per notch (a large change when the system is set to scroll by page), kept within the
    /// reachable range. Setting Value raises ValueChanged.
    /// </summary>
    public static void DoSystemMouseWheelScroll(ScrollBar bar, MouseEventArgs e) {
        int lines = SystemInformation.MouseWheelScrollLines;
        int step = lines < 0 ? bar.LargeChange : lines * bar.SmallChange;
        int value = bar.Value - e.Delta * step / SystemInformation.MouseWheelScrollDelta;
        bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum - bar.LargeChange + 1, value));
    }
}
