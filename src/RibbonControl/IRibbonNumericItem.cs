/*
 * A text item that also exposes a decimal Value.
 */
namespace GarreTix.Ribbon.RibbonControl
{
	public interface IRibbonNumericItem : IRibbonTextItem
	{
		decimal Value { get; set; }
	}
}
