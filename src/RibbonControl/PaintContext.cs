namespace GarreTix.Ribbon.RibbonControl
{
    /// <summary>
    /// State of one paint or layout pass: the ribbon being drawn, the item under the mouse, and
    /// whether the pass draws inside a drop-down or a floating copy of a group.
    /// </summary>
    public class PaintContext
    {
        public PaintContext(RibbonBar ribbonBar)
        {
            RibbonBar = ribbonBar;
        }

        public RibbonBar RibbonBar { get; private set; }

        /// <summary>
        /// Compared by reference to choose the hover or pressed look.
        /// </summary>
        public RibbonItem HoverItem { get; set; }

        public bool IsDropDown { get; set; }

        /// <summary>
        /// A floating copy is drawn full-size and never compacted or collapsed.
        /// </summary>
        public bool IsFloatingGroup { get; internal set; }
    }
}
