using System;
using System.Windows.Forms.VisualStyles;
using System.Windows.Forms;
using System.Drawing;
using GarreTix.Common.Drawing;

namespace GarreTix.Ribbon.RibbonControl
{
	/// <summary>
	/// Represents an item in an popup menu that is
	/// opened by a <see cref="RibbonSplitButton"/>.
	/// </summary>
	public class RibbonMenuItem
	{
		#region Declarations

		/// <summary>
		/// Owner must be set before Draw or RibbonBar is read, since RibbonBar is taken from it.
		/// </summary>
		private RibbonSplitButton owner;
		/// <summary>
		/// Must be set before Draw, which reads its PermanentlyNotAvailable flag.
		/// </summary>
		private RibbonItem item;

		private string name;
		private string text;

		protected Rectangle bounds;

		private object tag;

		#region ClickEventHandler
		/// <summary>
		/// Represents the method that will handle the <see cref="Click"/> event on a <see cref="RibbonMenuItem"/>.
		/// </summary>
		public delegate void ClickEventHandler(object sender, EventArgs e);
		#endregion

		#region Click
		/// <summary>
		/// Occurs when the <see cref="RibbonMenuItem"/> is clicked.
		/// </summary>
		public event ClickEventHandler Click;

		/// <summary>
		/// Raises the <see cref="Click"/> event.
		/// </summary>
		protected void OnClick(EventArgs e)
		{
			if (Click != null)
			{
				Click(this, e);
			}
		}
		#endregion
		#endregion

		#region Properties

		#region Owner
		public RibbonSplitButton Owner
		{
			get { return owner; }
			set { owner = value; }
		}
		#endregion

		#region RibbonBar
		/// <summary>
		/// Gets the <see cref="RibbonBar"/> that contains the <see cref="RibbonMenuItem"/>.
		/// </summary>
		public RibbonBar RibbonBar
		{
			get { return owner.RibbonBar; }
		}
		#endregion

		#region Item
		public RibbonItem Item
		{
			get { return item; }
			set { item = value; }
		}
		#endregion

		#region Name
		public string Name
		{
			get { return name; }
			set { name = value; }
		}
		#endregion

		#region Text
		public string Text
		{
			get { return text; }
			set { text = value; }
		}
		#endregion

		#region Bounds
		/// <summary>
		/// Gets or sets the boundaries of the <see cref="RibbonMenuItem"/>.
		/// </summary>
		public virtual Rectangle Bounds
		{
			get { return bounds; }
			set { bounds = value; }
		}
		#endregion

		#region Location
		/// <summary>
		/// Gets or sets the Location of the <see cref="RibbonMenuItem"/>.
		/// </summary>
		public Point Location
		{
			get { return bounds.Location; }
			set { bounds.Location = value; }
		}
		#endregion

		#region Size
		/// <summary>
		/// Gets or sets the size of the <see cref="RibbonMenuItem"/>.
		/// </summary>
		public Size Size
		{
			get { return bounds.Size; }
			set { bounds.Size = value; }
		}
		#endregion

		#region Tag
		/// <summary>
		/// Gets or sets the Tag of the <see cref="RibbonMenuItem"/>.
		/// </summary>
		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}
		#endregion
		#endregion

		#region Methods

		#region Constructor
		public RibbonMenuItem(string text)
		{
			// Default size of 70 by 60 until the owner lays the item out.
			Size = new Size(70, 60);
			Text = text;
		}
		#endregion

		#region Draw
		public void Draw(PaintEventArgs e, bool isHover)
		{
			Graphics g = e.Graphics;

			// Float copy is used only for the label rectangle; the renderer takes Bounds itself.
			RectangleF rect = Bounds;

			if (isHover)
			{
				RibbonBar.Renderer.DrawMenuHover(g, Bounds);
			}

			RectangleF labelBounds = Rectangle.Empty;
			StringFormat format = null;
			

            float labelMargin = 2.0f;
            // The label starts at x = 2 in the target's coordinates, not at Bounds.X, and its
            // width runs to rect.Right - 2.
            labelBounds = new RectangleF(
                labelMargin, rect.Y,
                rect.Right - labelMargin, rect.Height);
            format = new StringFormat()
            {
                LineAlignment = StringAlignment.Center,
                Alignment = StringAlignment.Near
            };

            using (format)
            using (SolidBrush brush = new SolidBrush(RibbonBar.Style.ItemForeColor))
            {
                g.DrawString(Text, RibbonBar.Style.ItemFont, brush,
                    labelBounds, format);
            }

			// The unavailable overlay is drawn after the text so it covers it.
			if (item.PermanentlyNotAvailable)
			{
				RibbonBar.Renderer.DrawPermanentlyNotAvialable(g, Bounds);
			}
		}
		#endregion

		#endregion
	}
}
