using System.Collections.Generic;
using System.Drawing;
using GarreTix.Common.Drawing;
using GarreTix.Ribbon.RibbonControl.ShortcutKeys;

namespace GarreTix.Ribbon.RibbonControl
{
	/// <summary>
	/// The drop-down (arrow) part of a split button as a key-tip target of its own; using it
	/// opens the button's menu.
	/// </summary>
	public class RibbonDropDownButtonPartWrapper : IShortcutKeysTarget
	{
		private readonly RibbonSplitButton button;

		public RibbonDropDownButtonPartWrapper(RibbonSplitButton button)
		{
			this.button = button;
		}

		public bool CanBeActivated => button.CanBeActivated;

		public string Name => button.Label;

		/// <summary>
		/// Part bounds are relative to the body, so they are shifted down by the body's Top, as
		/// RibbonItem does for whole items.
		/// </summary>
		public Rectangle Bounds => DrawingUtils.OffsetRectangle(button.DropDownButtonBounds, 0, button.RibbonBarBody.Top);

		public void Use()
		{
			button.OpenDropDown();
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
