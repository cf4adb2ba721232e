/*
 * Which half of a split button is meant; Button is the default value 0.
 */
namespace GarreTix.Ribbon.RibbonControl
{
	public enum RibbonSplitButtonPart
	{
		Button,
		DropDownButton
	}
}
