// Stand-in for the maker's GarreTix.Common library (not served by any registry): only the members this ribbon calls.
namespace GarreTix.Common.Gui.Resizing;

/// <summary>A control whose sizes scale with a zoom factor.</summary>
public interface IZoomable {
    void ZoomControl(float zoom);
}
