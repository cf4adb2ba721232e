/*
 * Event data pairing a numeric ribbon item with a decimal value; both are set once in the
 * constructor.
 */
namespace GarreTix.Ribbon.RibbonControl
{
    public class RibbonNumericItemEventArgs : System.EventArgs
    {
        public IRibbonNumericItem Item { get; private set; }
        public decimal Value { get; private set; }

        public RibbonNumericItemEventArgs(IRibbonNumericItem item, decimal value)
        {
            Item = item;
            Value = value;
        }
    }
}
