/*
 * Supplies gallery groups, with the caller's data version passed by reference alongside
 * CurrentDataVersion.
 */
using System.Collections.Generic;

namespace GarreTix.Ribbon.RibbonControl
{
	public interface IDynamicGalleryItemsProvider
	{
		int CurrentDataVersion { get; }
		List<RibbonGalleryGroup> GetData(ref int dataVersion);
	}
}
