// Stand-in for the maker's GarreTix.Common library (not served by any registry): only the members this ribbon calls.
using System.Drawing;

namespace GarreTix.Common.Gui.DynamicItems;

/// <summary>The data of one dynamic drop-down entry.</summary>
public interface IDataItem {
    string Name { get; }
    string Caption { get; }
    Image Image { get; }
}
