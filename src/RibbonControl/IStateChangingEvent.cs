namespace GarreTix.Ribbon.RibbonControl
{
    /// <summary>
    /// An application event after which the enabled or visible state of ribbon items may change.
    /// </summary>
    public interface IStateChangingEvent
    {
    }
}
