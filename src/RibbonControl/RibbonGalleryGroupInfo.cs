/*
 * A gallery component that serves as a caption row for a gallery group. It draws the group caption
 * in bold, left-aligned and vertically centred in Bounds. Its hit-test members report no hit, do
 * nothing on click and ignore selection, so the row can never be hovered, clicked or selected.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GarreTix.Ribbon.RibbonControl
{
    public class RibbonGalleryGroupInfo : IRibbonGalleryComponent, IRibbonHitControl
    {
        #region Constructors

        public RibbonGalleryGroupInfo(RibbonGalleryGroup group)
        {
            Group = group;
        }

        #endregion

        public RibbonGalleryGroup Group { get; private set; }

        #region IRibbonGalleryComponent Members

        public Rectangle Bounds { get; set; }

        public void Draw(PaintEventArgs e, Font font, RibbonBar ribbon)
        {
            Graphics g = e.Graphics;

            using (var format = new StringFormat
            {
                LineAlignment = StringAlignment.Center,
                Alignment = StringAlignment.Near
            })
            using (var boldFont = new Font(font, FontStyle.Bold))
            using (var foreBrush = new SolidBrush(ribbon.Style.GalleryItemForeColor))
            {
                // The bold font, brush and format are created on each draw and disposed right
                // after it.
                g.DrawString(Group.Caption, boldFont, foreBrush, Bounds, format);
            }
        }

        #endregion

        #region IRibbonHitControl Members

        /// <summary>
        /// Always false, so hit-testing never picks this row.
        /// </summary>
        public bool Contains(Point location)
        {
            return false;
        }

        public void PerformClick()
        {
        }

        /// <summary>
        /// Always false; assigned values are ignored.
        /// </summary>
        public bool IsSelectable
        {
            get { return false; }
            set { }
        }

        #endregion
    }
}
