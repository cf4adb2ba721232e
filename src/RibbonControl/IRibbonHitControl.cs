/*
 * Something the ribbon can hit-test at a point and click from code.
 */
using System.Drawing;

namespace GarreTix.Ribbon.RibbonControl
{
    public interface IRibbonHitControl
    {
        bool Contains(Point location);
        void PerformClick();
    }
}
