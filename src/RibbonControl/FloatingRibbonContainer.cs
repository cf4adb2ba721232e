namespace GarreTix.Ribbon.RibbonControl
{
    /// <summary>
    /// The pop-up of a collapsed ribbon: a body of its own that takes over the active tab and shows
    /// it at the size it has in the expanded ribbon. Expanding the ribbon gives the tab back.
    /// </summary>
    public class FloatingRibbonContainer : RibbonBarBody
    {
        public FloatingRibbonContainer(RibbonBar ribbonBar)
        {
            Size = new System.Drawing.Size(ribbonBar.Width, ribbonBar.FullHeight - ribbonBar.TabHeaderSize);
            Tab = ribbonBar.ActiveTab;
        }
    }
}
