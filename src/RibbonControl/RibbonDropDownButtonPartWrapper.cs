using System.Drawing;

namespace GarreTix.Ribbon.RibbonControl
{
	/// <summary>
	/// The drop-down (arrow) part of a split button as a key-tip target of its own; using it
	/// opens the button's menu.
	/// </summary>
	public class RibbonDropDownButtonPartWrapper : RibbonCommandButtonPartWrapper
	{
		public RibbonDropDownButtonPartWrapper(RibbonSplitButton button) : base(button)
		{
		}

		public override Rectangle Bounds => ToRibbonBounds(button.DropDownButtonBounds);

		public override void Use()
		{
			button.OpenDropDown();
		}
	}
}
