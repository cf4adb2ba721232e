// Stand-in for the maker's GarreTix.Common library (not served by any registry): only the members this ribbon calls.
using System.Windows.Forms;

namespace GarreTix.Common.Gui.Scrollable;

/// <summary>A control that takes the mouse wheel while the mouse is over it, even without focus (see ScrollMessageFilter).</summary>
public interface IGlobalScrollable {
    void ProcessMouseWheel(MouseEventArgs e);
}
