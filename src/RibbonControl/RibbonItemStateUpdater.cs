using System.Collections.Generic;

namespace GarreTix.Ribbon.RibbonControl
{
    /// <summary>
    /// Recomputes one item's state from a context object; the ribbon calls it after each of the
    /// events it listens to. A null event means a full refresh.
    /// </summary>
    public abstract class RibbonItemStateUpdater
    {
        public abstract IEnumerable<IStateChangingEvent> ListeningEvents { get; }

        public abstract void UpdateState(RibbonItem item, IStateChangingEvent changeEvent, object context);
    }
}
