using System.Collections.Generic;

namespace GarreTix.Ribbon.RibbonControl
{
    /// <summary>
    /// A titled group of gallery tiles; an empty caption shows no header row.
    /// </summary>
    public class RibbonGalleryGroup
    {
        public RibbonGalleryGroup(string caption)
        {
            Caption = caption;
        }

        public string Caption { get; private set; }

        public List<IRibbonGalleryItem> Items { get; } = new List<IRibbonGalleryItem>();
    }
}
