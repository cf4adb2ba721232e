// Stand-in for the maker's GarreTix.Common library (not served by any registry): only the members this ribbon calls.
using System.Drawing;
using System.Windows.Forms;

namespace GarreTix.Common.Gui.Scrollable;

/// <summary>
/// Sends the mouse wheel to the IGlobalScrollable under the mouse instead of the focused control.
/// Controls report themselves with EnterControl and LeaveControl; the filter registers itself with
/// the application's message loop when first used.
/// </summary>
public class ScrollMessageFilter : IMessageFilter {
    private const int WM_MOUSEWHEEL = 0x020A;
    private static ScrollMessageFilter instance;
    private IGlobalScrollable current;

    public static ScrollMessageFilter Instance {
        get {
            if (instance == null) {
                instance = new ScrollMessageFilter();
                Application.AddMessageFilter(instance);
            }
            return instance;
        }
    }

    public void EnterControl(IGlobalScrollable control) => current = control;

    public void LeaveControl(IGlobalScrollable control) {
        if (current == control) current = null;
    }

    public bool PreFilterMessage(ref Message m) {
        if (m.Msg != WM_MOUSEWHEEL || current == null) return false;
        Control control = current as Control;
        if (control != null && control.IsDisposed) {
            current = null;
            return false;
        }
        // The delta is the signed high word of wParam. The location is taken from the cursor, in
        // the control's client coordinates.
        Point p = control != null ? control.PointToClient(Control.MousePosition) : Control.MousePosition;
        current.ProcessMouseWheel(new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, (short)(m.WParam.ToInt64() >> 16)));
        return true;
    }
}
