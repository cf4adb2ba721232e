/*
 * Button rendering modes numbered from 1, so the default value 0 matches no member.
 */
namespace GarreTix.Ribbon.RibbonControl
{
	public enum ButtonDisplayType
	{
		LargeIcon = 1,
		SmallIconWithLabel = 2,
		SmallIcon = 3,
		MenuItem = 4,
		LargeMenuItem = 5,
		ThumbnailMenuItem = 6,
	}
}
