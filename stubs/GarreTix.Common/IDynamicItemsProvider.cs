// Stand-in for the maker's GarreTix.Common library (not served by any registry): only the members this ribbon calls.
using System.Collections.Generic;

namespace GarreTix.Common.Gui.DynamicItems;

/// <summary>Supplies drop-down entries that change at run time.</summary>
public interface IDynamicItemsProvider {
    /// <summary>Changes whenever the data changes; -1 means the data must be read again every time.</summary>
    int CurrentDataVersion { get; }

    /// <summary>Returns the entries and sets dataVersion to the version they belong to.</summary>
    IEnumerable<IDataItem> GetData(ref int dataVersion);
}
