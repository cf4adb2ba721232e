namespace GarreTix.Ribbon.RibbonControl
{
    /// <summary>
    /// Handed to an item's DefaultAction: the item that fired and the value chosen, or null.
    /// </summary>
    public class ActionInput
    {
        public object Source { get; private set; }
        public object Argument { get; private set; }

        public ActionInput(object source, object argument)
        {
            Source = source;
            Argument = argument;
        }
    }
}
