/*
 * Event data carrying one RibbonButton, set once in the constructor and read-only afterwards.
 */
namespace GarreTix.Ribbon.RibbonControl
{
    public class RibbonButtonEventArgs : System.EventArgs
    {
        public RibbonButton Button { get; private set; }

        public RibbonButtonEventArgs(RibbonButton button)
        {
            Button = button;
        }
    }
}
