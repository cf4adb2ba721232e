/*
 * Event data carrying one RibbonTab, set once in the constructor and read-only afterwards.
 */
namespace GarreTix.Ribbon.RibbonControl
{
    public class RibbonTabEventArgs : System.EventArgs
    {
        public RibbonTab Tab { get; private set; }

        public RibbonTabEventArgs(RibbonTab tab)
        {
            Tab = tab;
        }
    }
}
