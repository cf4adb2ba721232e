/*
 * A hit-testable gallery element with settable bounds and selectability, drawn with a given font
 * and ribbon.
 */
namespace GarreTix.Ribbon.RibbonControl
{
	using System.Drawing;
	using System.Windows.Forms;

	public interface IRibbonGalleryComponent : IRibbonHitControl
	{
		Rectangle Bounds { get; set; }
		bool IsSelectable { get; set; }
		void Draw(PaintEventArgs e, Font font, RibbonBar ribbon);
	}
}
