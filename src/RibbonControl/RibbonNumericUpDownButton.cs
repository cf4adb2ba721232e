/*
 * Spin button part, with None as the default value 0.
 */
namespace GarreTix.Ribbon.RibbonControl
{
	public enum RibbonNumericUpDownButton
	{
		None,
		Up,
		Down,
	}
}
