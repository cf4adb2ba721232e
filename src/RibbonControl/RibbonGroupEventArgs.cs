/*
 * Event data holding the ribbon group an event is about, set once in the constructor.
 */
namespace GarreTix.Ribbon.RibbonControl
{
    public class RibbonGroupEventArgs : System.EventArgs
    {
        public RibbonGroup Group { get; private set; }

        public RibbonGroupEventArgs(RibbonGroup group)
        {
            Group = group;
        }
    }
}
