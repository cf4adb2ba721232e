// Stand-in for the maker's GarreTix.Common library (not served by any registry): only the members this ribbon calls.
namespace GarreTix.Common.Drawing;

/// <summary>A set of colours offered by a colour drop-down panel. The ribbon only passes it around.</summary>
public class Palette {
}
