/*
 * Event data pairing a ribbon item with the choice made on it; the drop-down button sends one
 * through the ribbon bar when a result is set.
 */
namespace GarreTix.Ribbon.RibbonControl
{
    public class RibbonItemChoiceEventArgs : System.EventArgs
    {
        public RibbonItem Item { get; private set; }
        public object Choice { get; private set; }

        public RibbonItemChoiceEventArgs(RibbonItem item, object choice)
        {
            Item = item;
            Choice = choice;
        }
    }
}
