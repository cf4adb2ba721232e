/*
 * Ribbon size mode; Large is the default value 0.
 */
namespace GarreTix.Ribbon.RibbonControl
{
	public enum RibbonType
	{
		Large = 0,
		Compacted = 1
	}
}
