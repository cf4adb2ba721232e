/*
 * Stack takes the value 2 implicitly; the default value 0 matches neither member.
 */
namespace GarreTix.Ribbon.RibbonControl
{
	public enum RibbonGalleryLayout
	{
		Flow = 1,
		Stack
	}
}
