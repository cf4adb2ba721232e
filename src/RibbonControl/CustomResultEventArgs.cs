/*
 * Event data carrying one result object, fixed once the arguments are created.
 */
namespace GarreTix.Ribbon.RibbonControl
{
    public class CustomResultEventArgs : System.EventArgs
    {
        public object Result { get; private set; }

        public CustomResultEventArgs(object result)
        {
            Result = result;
        }
    }
}
