using System.Collections.Generic;
using System.Drawing;
using GarreTix.Common.Drawing;
using GarreTix.Ribbon.RibbonControl.ShortcutKeys;

namespace GarreTix.Ribbon.RibbonControl
{
	/// <summary>
	/// The command (main) part of a split button as a key-tip target of its own; using it
	/// clicks the button. The drop-down part derives from it.
	/// </summary>
	public class RibbonCommandButtonPartWrapper : IShortcutKeysTarget
	{
		protected readonly RibbonSplitButton button;

		public RibbonCommandButtonPartWrapper(RibbonSplitButton button)
		{
			this.button = button;
		}

		public bool CanBeActivated => button.CanBeActivated;

		public string Name => button.Label;

		/// <summary>
		/// Part bounds are relative to the body, so they are shifted down by the body's Top, as
		/// RibbonItem does for whole items.
		/// </summary>
		public virtual Rectangle Bounds => ToRibbonBounds(button.ButtonBounds);

		protected Rectangle ToRibbonBounds(Rectangle partBounds) => DrawingUtils.OffsetRectangle(partBounds, 0, button.RibbonBarBody.Top);

		public virtual void Use()
		{
			button.PerformClick();
		}

		/// <summary>
		/// Null: the part has no nested targets, so the key tips close after it is used.
		/// </summary>
		public IList<IShortcutKeysTarget> GetShortcutKeyItems()
		{
			return null;
		}
	}
}
