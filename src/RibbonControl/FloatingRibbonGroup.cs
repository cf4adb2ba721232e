using System.Drawing;
using System.Windows.Forms;

namespace GarreTix.Ribbon.RibbonControl
{
    /// <summary>
    /// The pop-up copy of a collapsed group: a full-size copy of the group, laid out at the origin
    /// and drawn as a floating group.
    /// </summary>
    public class FloatingRibbonGroup : RibbonBarBody
    {
        private readonly RibbonGroup group;

        public FloatingRibbonGroup(RibbonGroup originalGroup)
        {
            OriginalRibbonGroup = originalGroup;
            IsFloating = true;
            group = new RibbonGroup(originalGroup.Owner, originalGroup) { FloatingOwner = this, Style = RibbonGroupDisplayStyle.Full };
            group.Location = Point.Empty;
            group.Height = Owner.FloatingGroupHeight;
            UpdateLayout();
            Size = group.Bounds.Size;
        }

        public RibbonGroup OriginalRibbonGroup { get; private set; }

        public override RibbonBar Owner
        {
            get { return OriginalRibbonGroup.RibbonBar; }
        }

        /// <summary>
        /// Items of the copy are laid out in this control's coordinates.
        /// </summary>
        public Point AdjustedPointToScreen(Point point)
        {
            return PointToScreen(point);
        }

        public override void UpdateLayout()
        {
            if (group == null)
            {
                return;
            }
            using (Graphics g = Graphics.FromHwnd(System.IntPtr.Zero))
            {
                group.CalculateLayout(g, CreatePaintContext());
            }
            Invalidate();
        }

        protected override void DrawContent(PaintEventArgs e, PaintContext context)
        {
            group.Draw(e, context);
        }

        protected override RibbonGroup GetGroupAt(Point point)
        {
            return group;
        }
    }
}
