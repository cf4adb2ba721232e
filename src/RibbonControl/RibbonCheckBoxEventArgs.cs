/*
 * Event data carrying one RibbonCheckBox, set once in the constructor and read-only afterwards.
 */
namespace GarreTix.Ribbon.RibbonControl
{
    public class RibbonCheckBoxEventArgs : System.EventArgs
    {
        public RibbonCheckBox CheckBox { get; private set; }

        public RibbonCheckBoxEventArgs(RibbonCheckBox checkBox)
        {
            CheckBox = checkBox;
        }
    }
}
