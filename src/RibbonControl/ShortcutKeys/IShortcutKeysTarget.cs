/*
 * A named target with bounds that exposes CanBeActivated and Use, and lists its child targets
 * through GetShortcutKeyItems, so targets can nest.
 */
using System.Collections.Generic;
using System.Drawing;

namespace GarreTix.Ribbon.RibbonControl.ShortcutKeys
{
    public interface IShortcutKeysTarget
    {
        bool CanBeActivated { get; }
        string Name { get; }
        Rectangle Bounds { get; }

        void Use();

        IList<IShortcutKeysTarget> GetShortcutKeyItems();
    }
}
