using ElleRen.Svg;
using GarreTix.Common.Gui.DynamicItems;

namespace GarreTix.Ribbon.RibbonControl
{
    /// <summary>
    /// Builds the drop-down entry for one dynamic data item.
    /// </summary>
    public static class DataItemToRibbonItemConverter
    {
        /// <summary>
        /// The entry is marked as a data item, so the drop-down can drop it when the data changes.
        /// </summary>
        public static RibbonItem Convert(IDataItem item)
        {
            return new RibbonButton(item.Name, item.Caption)
            {
                Image = item.Image == null ? null : new AnyImage(item.Image),
                IsDataItem = true
            };
        }
    }
}
