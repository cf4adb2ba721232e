/*
 * Shows a list of RibbonItems as a popup panel that scrolls vertically, tracks a hover item, and
 * activates that item on mouse-up or Enter. On load, DoLayout runs Calculate, which gives every
 * item one common width and sets up the scroll bar. DoLayout then sizes the panel from the items'
 * vertical span. Painting and hit-testing both shift by the scroll bar's Value, so item Bounds
 * stay in unscrolled content coordinates. Mouse moves, arrow keys and ConfirmSelection all share
 * hoverItem; confirming closes the owner, clicks the item, then notifies Button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Windows.Forms.VisualStyles;
using System.Linq;
using GarreTix.Common.Drawing;

namespace GarreTix.Ribbon.RibbonControl
{
	public class DropDownMenuPanel : UserControl, IDropDownPanel
	{
		#region Declarations
		private RibbonItem hoverItem;
		private EnhancedDropDownControl owner;
		private List<RibbonItem> items = new List<RibbonItem>();
		private int itemHeight = 20;
		/// <summary>
		/// The common width Calculate gives each item; it starts at 50 and is only ever raised.
		/// </summary>
		private int maxItemWidth = 50;
		#endregion

		#region Properties
		/// <summary>
		/// OnPaint and ConfirmSelection dereference this, so it must be set before the panel is
		/// shown.
		/// </summary>
		public RibbonDropDownButton Button { get; set; }
		public int ItemHeight
		{
			get { return itemHeight; }
			set { itemHeight = value; }
		}

		public RibbonItem HoverItem
		{
			get { return hoverItem; }
			private set { hoverItem = value; }
		}

		

		public EnhancedDropDownControl Owner
		{
			get { return owner; }
			set { owner = value; }
		}
		#endregion

		#region Methods
		#region Constructor
		public DropDownMenuPanel(IEnumerable<RibbonItem> items)
		{
			InitializeComponent();
			// Copies the sequence into a new list, so later changes to the caller's collection do
			// not reach the panel.
			this.items = new List<RibbonItem>(items);
		}
		#endregion

		#region Overrides
		#region OnLoad
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			DoLayout();
		}
		#endregion

		#region DoLayout
		private void SetDefaultSize()
		{
			int height = 10;
			if (items.Count > 0)
			{
				// The span from the first item's top to the last item's bottom, which assumes
				// items are ordered top to bottom; for example Y=0 and Bottom=120 give a
				// 128-pixel-tall panel.
				height = items.Last().Bounds.Bottom - items.First().Bounds.Y;
			}

			// Width is capped at 300, so the default maxItemWidth of 50 gives 58; an empty list
			// gives 18 pixels of height.
			this.Size = new Size(Math.Min(maxItemWidth + 8, 300), height + 8);
		}

		public void DoLayout()
		{
			// Calculate must run first because SetDefaultSize reads the maxItemWidth it updates.
			UpdateLayout();

			SetDefaultSize();
		}

		private void UpdateLayout()
		{
			// A 1x1 bitmap supplies a Graphics when no paint event is in progress.
			Bitmap b = new Bitmap(1, 1);
			using (Graphics g = Graphics.FromImage(b))
			{
				Calculate(g);
			}
			b.Dispose();
		}
		#endregion

		#region OnPaint
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			g.InterpolationMode = InterpolationMode.HighQualityBicubic;


			Button.RibbonBar.Renderer.DrawBodyBackground(g, Bounds);

			DrawItems(e);

			// Undoes the scroll translation applied in DrawItems, so the border is drawn at the
			// panel's visible edges.
			g.ResetTransform();
			g.DrawRectangle(Pens.LightGray,
				new Rectangle(0, 0, Width - 1, Height - 1));
		}

		private void DrawItems(PaintEventArgs e)
		{
			PaintContext context = new PaintContext(Button.RibbonBar);
			context.HoverItem = hoverItem;
			context.IsDropDown = true;
			Rectangle clip = e.ClipRectangle;
			// Moves the clip into content coordinates so items outside the visible window are
			// skipped; with Value 40, an item at Y=40 paints at the top.
			clip.Y += scrollBar.Value;
			e.Graphics.TranslateTransform(0, -scrollBar.Value);
			foreach (RibbonItem item in items)
			{
				if (!clip.IntersectsWith(item.Bounds))
				{
					continue;
				}

				item.Draw(e, context);
			}
		}
		#endregion

		#region Mouse Methods
		private RibbonItem GetItemAt(Point location)
		{
			// Converts a client point to content coordinates; the first containing item wins, and
			// null means empty space.
			location.Y += scrollBar.Value;
			foreach (RibbonItem item in items)
			{
				if (item.Bounds.Contains(location))
				{
					return item;
				}
			}
			return null;
		}

		#region OnMouseDown
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
		}
		#endregion

		#region OnMouseMove
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// Repaints both the previous and the new hover areas, inflated by 4 pixels so their
			// borders are redrawn.
			if (hoverItem != null)
			{
				Invalidate(hoverItem.Bounds.InflateRectangle(4));
			}
			hoverItem = GetItemAt(e.Location);
			if (hoverItem != null)
			{
				Invalidate(hoverItem.Bounds.InflateRectangle(4));
			}
		}
		#endregion

		#region OnMouseUp
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			ConfirmSelection();
		}

		private void ConfirmSelection()
		{
			// With no hover item, a click on empty space or an Enter press does nothing.
			if (hoverItem != null)
			{
				// The owner closes before the item's click and Button's notification run.
				owner.Close(ToolStripDropDownCloseReason.ItemClicked);
				hoverItem.PerformClick();
				Button.ClickItem(hoverItem);
			}
		}
		#endregion

		#region OnMouseLeave
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			// After the pointer leaves, Enter does nothing until an arrow key sets a hover item
			// again.
			hoverItem = null;
			Invalidate();
		}
		#endregion
		#endregion

		private void Calculate(Graphics g)
		{
			foreach(RibbonItem item in items)
			{
				// maxItemWidth only grows; it starts at 50 and never shrinks on re-layout. Items
				// widened for a shown scroll bar are measured without it.
				maxItemWidth = Math.Max(maxItemWidth, item.Bounds.Width - (scrollBar.Visible ? scrollBar.Width : 0));
			}

			//update scrollbar
			if (items != null && items.Count > 0)
			{
				// Maximum is the content height and LargeChange is the visible height; for example
				// 300 against 200 shows the bar.
				scrollBar.Maximum = items.Last().Bounds.Bottom - items.First().Bounds.Y;
				scrollBar.LargeChange = ClientSize.Height;
				scrollBar.SmallChange = itemHeight;
				scrollBar.Visible = (scrollBar.Maximum > scrollBar.LargeChange);
			}
			else
			{
				scrollBar.Maximum = 0;
				scrollBar.Visible = false;
			}

			if (scrollBar.Visible)
			{
				foreach (RibbonItem item in items)
				{
					item.Bounds = new Rectangle(
						item.Bounds.X,
						item.Bounds.Y,
						maxItemWidth + scrollBar.Width,
						item.Bounds.Height);
				}
			}
			else
			{
				foreach (RibbonItem item in items)
				{
					item.Bounds = new Rectangle(
						item.Bounds.X,
						item.Bounds.Y,
						maxItemWidth,
						item.Bounds.Height);
				}
			}
		}
		#endregion

		#region scrollBar_Scroll
		/// <summary>
		/// Both handlers re-lay out and repaint synchronously, so the content follows the thumb.
		/// </summary>
		private void scrollBar_Scroll(object sender, ScrollEventArgs e)
		{
			UpdateLayout();
			Invalidate();
			Update();
		}
		#endregion

		#region scrollBar_ValueChanged
		private void scrollBar_ValueChanged(object sender, EventArgs e)
		{
			UpdateLayout();
			Invalidate();
			Update();
		}
		#endregion

		#region SelectResult
		public void SelectResult(object result)
		{
		}
		#endregion

		#region OnMouseWheel
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			if (scrollBar.Visible)
			{
				if (e.Delta < 0)
				{
					// Each wheel notch moves SmallChange (itemHeight) times the system's wheel
					// lines, for example 20*3=60 pixels; scrolling down is clamped at Maximum
					// minus Height and scrolling up at Minimum.
					scrollBar.Value = Math.Min(scrollBar.Value 
						+ scrollBar.SmallChange * SystemInformation.MouseWheelScrollLines,
						scrollBar.Maximum - Height);
				}
				else
				{
					scrollBar.Value = Math.Max(scrollBar.Value 
						- scrollBar.SmallChange * SystemInformation.MouseWheelScrollLines,
						scrollBar.Minimum);
				}
			}
		}
		#endregion

		#region ProcessCmdKey
		/// <summary>
		/// Up and Left step back, Down and Right step forward, and Return confirms; handled keys
		/// return true so they go no further.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			#region Move up or down
			if (items != null)
			{
				if (keyData == Keys.Down)
				{
					MoveBy(1);
					
					return true;
				}
				if(keyData == Keys.Up)
				{
					MoveBy(-1);
					return true;
				}

				if (keyData == Keys.Left)
				{
					MoveBy(-1);
					
					return true;
				}
				if (keyData == Keys.Right)
				{
					MoveBy(1);

					return true;
				}
			}
			#endregion

			if (keyData == Keys.Return)
			{
				ConfirmSelection();
				return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}


		private void MoveBy(int steps)
		{
			if (items.Count == 0)
			{
				return;
			}

			// IndexOf gives -1 when nothing is hovered, so either direction clamps to index 0.
			int itemIdx = items.IndexOf(hoverItem);

			// Clamped to 0..Count-1, so stepping past either end stays on the first or last item.
			itemIdx = Math.Max(Math.Min(itemIdx + steps, items.Count - 1), 0);

			hoverItem = items[itemIdx];

			Invalidate();
		}
		#endregion

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}
		#endregion

		#endregion

		#region Designer stuff
        private IContainer components;
		private VScrollBar scrollBar;

		/// <summary>
		/// The scroll bar is docked right and hidden until Calculate shows it; both Scroll and
		/// ValueChanged trigger re-layout.
		/// </summary>
		private void InitializeComponent()
		{
			this.scrollBar = new VScrollBar();
			this.SuspendLayout();
			// 
			// scrollBar
			// 
			this.scrollBar.Dock = DockStyle.Right;
			this.scrollBar.Location = new Point(133, 0);
			this.scrollBar.Name = "scrollBar";
			this.scrollBar.Size = new Size(17, 150);
			this.scrollBar.TabIndex = 1;
			this.scrollBar.Visible = false;
			this.scrollBar.Scroll += new ScrollEventHandler(scrollBar_Scroll);
			this.scrollBar.ValueChanged += new EventHandler(scrollBar_ValueChanged);
			// 
			// DropDownMenuPanel
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = Color.White;
			this.Controls.Add(this.scrollBar);
			this.DoubleBuffered = true;
			this.Name = "DropDownMenuPanel";
			this.ResumeLayout(false);
		}


        #endregion
	}
}
