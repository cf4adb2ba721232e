/*
 * Draws a divider line in GroupBorderColor and can never be activated. It is horizontal and spans
 * the owner's width when it has an Owner but no ParentGroup. Otherwise it is vertical in a 4-pixel
 * slot whose height comes from a neighbour or from the group.
 */
using System;
using System.Windows.Forms.VisualStyles;
using System.Windows.Forms;
using System.Drawing;

namespace GarreTix.Ribbon.RibbonControl
{
	public class RibbonSeparator : RibbonItem
	{
		public bool IsHorizontal
		{
			get { return (ParentGroup == null && Owner != null); }
		}

		public RibbonSeparator()
		{
		}

		public RibbonSeparator(RibbonSeparator ribbonSeparator)
			:base(ribbonSeparator)
		{
		}

		public override void Draw(PaintEventArgs e, PaintContext context)
		{
			if (RibbonBar == null)
				return;
			Graphics g = e.Graphics;

			using (Pen pen = new Pen(RibbonBar.Style.GroupBorderColor))
			{
				if (IsHorizontal)
				{
					g.DrawLine(pen,
					new Point(bounds.X, bounds.Y + bounds.Height / 2),
					new Point(bounds.Right, bounds.Y + bounds.Height / 2));
				}
				else
				{
					g.DrawLine(pen,
					new Point(bounds.X + bounds.Width / 2, bounds.Y),
					new Point(bounds.X + bounds.Width / 2, bounds.Bottom));
				}
			}
		}

		public override void CalculateLayout(Graphics g, PaintContext context)
		{

			// The horizontal case takes the owner's full width and a height of 4, and the line is
			// drawn at half that height.
			if(ParentGroup == null && Owner != null)
			{
				//horizontal
				Size = new Size(Owner.Size.Width,4);
				return;
			}
			//else is vertical

			if (ParentGroup.Layout == RibbonGroupLayout.LeftRight)
			{
				// In a left-right group, the previous item's height is preferred, then the next
				// item's; a separator alone in its group uses the group's inner height.
				int index = ParentGroup.Items.IndexOf(this);
				if(index > 0)
				{
					Size = new Size(4, ParentGroup.Items[index-1].Bounds.Height);
				}
				else if(index + 1 < ParentGroup.Items.Count)
				{
					Size = new Size(4, ParentGroup.Items[index + 1].Bounds.Height);
				}
				else
				{
					Size = new Size(4, ParentGroup.InnerBounds.Height);
				}
			}
			else
			{
				Size = new Size(4, ParentGroup.InnerBounds.Height);
			}
		}

		/// <summary>
		/// Returning false keeps the separator from ever becoming the active item.
		/// </summary>
		public override bool CanBeActivated
		{
			get
			{
				return false;
			}
		}

		public override RibbonItem Clone()
		{
			return new RibbonSeparator(this);
		}
	}
}
