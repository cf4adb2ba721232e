/*
 * Event data pairing an IRibbonTextItem with a text string; both are set once by the constructor
 * and read-only afterwards.
 */
namespace GarreTix.Ribbon.RibbonControl
{
    public class RibbonTextItemEventArgs : System.EventArgs
    {
        public IRibbonTextItem Item { get; private set; }
        public string Text { get; private set; }

        public RibbonTextItemEventArgs(IRibbonTextItem item, string text)
        {
            Item = item;
            Text = text;
        }
    }
}
