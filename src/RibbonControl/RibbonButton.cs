/*
 * A ribbon item that sizes itself from its label and icon, then paints them in one of several
 * display layouts. CalculateLayout sets ImageSize and Size from the current display type and
 * caches measured label widths per font. Draw reuses that ImageSize to place the image and text
 * inside Bounds, so layout has to run before drawing. A click can toggle the checked state, and it
 * also notifies the owning ribbon bar. Changing the label clears the cached widths so the next
 * layout measures again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using GarreTix.Common.Drawing;
using GarreTix.Common.Gui.Rendering;

using ElleRen.Svg;

namespace GarreTix.Ribbon.RibbonControl
{
	public class RibbonButton : RibbonImageItem
	{
		/// <summary>
		/// When false, CurrentDisplayType ignores the value set by layout and always returns
		/// defaultDisplayType.
		/// </summary>
		private bool autoDisplayType = true;
		private ButtonDisplayType defaultDisplayType = ButtonDisplayType.LargeIcon;
		private ButtonDisplayType currentDisplayType = ButtonDisplayType.LargeIcon;
		/// <summary>
		/// Cached label widths, null until measured. calculatedWidth serves LargeIcon only.
		/// calculatedSmallWidth is shared by every other labelled type, so a width measured under
		/// one of them is reused by the others until the font or label changes.
		/// </summary>
		private int? calculatedWidth = null;
		private int? calculatedSmallWidth = null;
		/// <summary>
		/// The font each cached width was measured with; a different ItemFont makes CalculateLayout
		/// measure again.
		/// </summary>
		private Font widthCalculatedForFont;
		private Font smallWidthCalculatedForFont;
		private ButtonDisplayType layoutCalculatedForDisplayType;
		private float layoutCalculateForDpi;
		private Point layoutCalculateForLocation;
		private bool hasMultiLineLabel;

		public bool HasMultiLineLabel => this.hasMultiLineLabel;

		public bool AutoDisplayType
		{
			get
			{
				return this.autoDisplayType;
			}
			set
			{
				this.autoDisplayType = value;
			}
		}

		public ButtonDisplayType DefaultDisplayType
		{
			get
			{
				return this.defaultDisplayType;
			}
			set
			{
				this.defaultDisplayType = value;
			}
		}

		public ButtonDisplayType CurrentDisplayType
		{
			get
			{
				if (this.autoDisplayType)
				{
					return this.currentDisplayType;
				}
				else
				{
					return this.defaultDisplayType;
				}
			}
			// Internal, so code in this assembly can assign the layout-chosen type; it only takes
			// effect while AutoDisplayType is true.
			internal set
			{
				this.currentDisplayType = value;
			}
		}

		protected RibbonButton()
		{
		}

		public RibbonButton(string localizationName) : this(localizationName, localizationName)
		{
		}

		public RibbonButton(string name, string localizationName) : base(name, localizationName)
		{
			// Starting size until CalculateLayout replaces it.
			this.Size = new Size(70, 60);
		}

		public RibbonButton(string localizationName, AnyImage image, AnyImage simpleImage)
			: this(localizationName)
		{
			this.Image = image;
			this.SimpleImage = simpleImage;
		}

		/// <summary>
		/// Copies the check and display-type state. The cached widths start null, so a clone
		/// measures its label on its first layout.
		/// </summary>
		public RibbonButton(RibbonButton ribbonButton) : base(ribbonButton)
		{
			this.isChecked = ribbonButton.isChecked;
			this.checkOnClick = ribbonButton.checkOnClick;
			this.autoDisplayType = ribbonButton.autoDisplayType;
			this.currentDisplayType = ribbonButton.currentDisplayType;
			this.defaultDisplayType = ribbonButton.defaultDisplayType;
		}

		public override void Draw(PaintEventArgs e, PaintContext context)
		{
			if (this.RibbonBar == null)
			{
				return;
			}

			Graphics g = e.Graphics;

			Rectangle myBounds = this.Bounds;
			Rectangle drawingBounds = new Rectangle(this.Bounds.X, this.Bounds.Y,
				this.Bounds.Width - 1, this.Bounds.Height - 1);
			if (this.IsChecked)
			{
				this.RibbonBar.Renderer.DrawCheckedButton(g, drawingBounds);
			}
			// The pressed look needs the button held and the pointer still over it, and the
			// content then shifts by one pixel. If the button is held but the pointer has left, or
			// the pointer hovers without pressing, the hover look is drawn instead.
			if (this.IsMouseDown && context.HoverItem == this)
			{
				this.RibbonBar.Renderer.DrawPressedButton(g, drawingBounds);
				myBounds.Offset(1, 1);
			}
			else if (context.HoverItem == this || this.IsMouseDown)
			{
				this.RibbonBar.Renderer.DrawHoverButton(g, drawingBounds);
			}

			RectangleF imageRect = Rectangle.Empty;
			if (this.CurrentDisplayType == ButtonDisplayType.LargeIcon)
			{
				// The icon is centred horizontally and top-aligned. Example: width 70 and a
				// 32-pixel icon give x = X + 19.
				imageRect = new RectangleF(myBounds.X + (myBounds.Width - this.ImageSize.Width) / 2, myBounds.Y,
					this.ImageSize.Width, this.ImageSize.Height);
			}
			else if (this.CurrentDisplayType == ButtonDisplayType.SmallIcon
				|| this.CurrentDisplayType == ButtonDisplayType.SmallIconWithLabel
				|| this.CurrentDisplayType == ButtonDisplayType.MenuItem
				|| this.CurrentDisplayType == ButtonDisplayType.LargeMenuItem
				|| this.CurrentDisplayType == ButtonDisplayType.ThumbnailMenuItem)
			{
				// With no image and zero image width, an empty slot at the top-left lets the label
				// start near the left edge.
				if (this.Image == null && this.ImageSize.Width == 0)
				{
					imageRect = new RectangleF(myBounds.X, myBounds.Y, 0, 0);
				}
				else
				{
					// Horizontal centring uses Height, which puts the icon in a square slot at the
					// left as wide as the row. Example: height 20 and a 16-pixel icon give a
					// 2-pixel offset on both axes.
					imageRect = new RectangleF(myBounds.X + (myBounds.Height - this.ImageSize.Width) / 2,
						myBounds.Y + (myBounds.Height - this.ImageSize.Height) / 2, this.ImageSize.Width, this.ImageSize.Height);
				}
			}
			// The monochrome simple image, tinted with the item fore color, wins when the ribbon
			// shows simple icons. Otherwise the full image is drawn. With neither, a checked
			// MenuItem draws a check mark in the image slot.
			if (this.RibbonBar.ShowSimpleIcons && this.SimpleImage != null)
			{
				this.SimpleImage.Draw(g, Rectangle.Round(imageRect), context.RibbonBar.Style.ItemForeColor, context.RibbonBar.Style.ItemForeColor, false);
			}
			else if (this.Image != null)
			{
				this.Image.Draw(g, Rectangle.Round(imageRect), null, null, ApplicationRenderer.IsDarkMode);
			}
			else if (this.CurrentDisplayType == ButtonDisplayType.MenuItem && this.isChecked)
			{
				Color foreColor = context.IsDropDown ? this.RibbonBar.Style.DropDownItemForeColor : this.RibbonBar.Style.ItemForeColor;
				DrawingUtils.DrawCheck(g, Rectangle.Round(imageRect), 2, foreColor);
			}

			RectangleF textRect = Rectangle.Empty;
			StringFormat sf = null;
			if (this.CurrentDisplayType == ButtonDisplayType.LargeIcon)
			{
				// The label fills the space under the image and is centred both ways.
				textRect = new RectangleF(myBounds.X, imageRect.Bottom, myBounds.Width,
					myBounds.Height - imageRect.Height);
				sf = new StringFormat() { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Center };
			}
			else if (this.CurrentDisplayType == ButtonDisplayType.SmallIconWithLabel || this.CurrentDisplayType == ButtonDisplayType.MenuItem)
			{
				float startX = imageRect.Right + 2;
				textRect = new RectangleF(startX, myBounds.Y, myBounds.Right - startX, myBounds.Height);
				sf = new StringFormat() { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Near };
			}
			else if (this.CurrentDisplayType == ButtonDisplayType.LargeMenuItem || this.CurrentDisplayType == ButtonDisplayType.ThumbnailMenuItem)
			{
				float startX = imageRect.Right + 12;
				textRect = new RectangleF(startX, myBounds.Y, myBounds.Right - startX, myBounds.Height);
				sf = new StringFormat() { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Near };
			}
			// SmallIcon draws no label. A StringFormat exists only for the types listed here, and
			// the using block disposes it.
			if (this.CurrentDisplayType == ButtonDisplayType.LargeIcon
				|| this.CurrentDisplayType == ButtonDisplayType.SmallIconWithLabel
				|| this.CurrentDisplayType == ButtonDisplayType.MenuItem
				|| this.CurrentDisplayType == ButtonDisplayType.LargeMenuItem || this.CurrentDisplayType == ButtonDisplayType.ThumbnailMenuItem)
			{
				Color foreColor = context.IsDropDown ? this.RibbonBar.Style.DropDownItemForeColor : this.RibbonBar.Style.ItemForeColor;
				using (sf)
				using (SolidBrush textBrush = new SolidBrush(foreColor))
				{
					g.DrawString(this.Label, this.RibbonBar.Style.ItemFont, textBrush, textRect, sf);
				}
			}

			// The overlay is drawn last so it covers the image and label.
			if (this.PermanentlyNotAvailable)
			{
				this.RibbonBar.Renderer.DrawPermanentlyNotAvialable(g, myBounds);
			}
		}

		/// <summary>
		/// Uses RibbonBar without a null check, and LargeIcon also needs ParentGroup, so call this
		/// only once the item is attached.
		/// </summary>
		public override void CalculateLayout(Graphics g, PaintContext context)
		{
			base.CalculateLayout(g, context);

			switch (this.CurrentDisplayType)
			{
				case ButtonDisplayType.LargeIcon:
					this.ImageSize = this.RibbonBar.LargeIconSize;
					if (this.calculatedWidth == null || this.widthCalculatedForFont != this.RibbonBar.Style.ItemFont)
					{
						SizeF textSize = g.MeasureString(this.Label, this.RibbonBar.Style.ItemFont);
						// A label with a space may wrap, so its width comes from the narrowest
						// two-line split, not from the single-line measurement.
						if (this.Label.Contains(" "))
						{
							float twoLineLabelWidth =
								this.GetTwoLineTextWidth(g, this.Label, this.RibbonBar.Style.ItemFont);
							// Example: best split 40 wide and a 32-pixel icon give 40 + 4 = 44.
							this.calculatedWidth = (int)Math.Max(twoLineLabelWidth, this.ImageSize.Width) + 4;
							this.hasMultiLineLabel = true;
						}
						else
						{
							this.calculatedWidth = (int)Math.Max(textSize.Width, this.ImageSize.Width) + 4;
							this.hasMultiLineLabel = false;
						}
						this.widthCalculatedForFont = this.RibbonBar.Style.ItemFont;
					}
					// The height fills the group below its header, less padding at top and bottom.
					this.Size = new Size(this.calculatedWidth ?? 1,
						this.ParentGroup.Height - this.ParentGroup.HeaderHeight - this.ParentGroup.Padding * 2);
					break;
				case ButtonDisplayType.SmallIconWithLabel:
					// Without an image the width collapses to zero but the row keeps the icon
					// height.
					if (this.Image == null)
					{
						this.ImageSize = new Size(0, this.RibbonBar.SmallIconSize.Height);
					}
					else
					{
						this.ImageSize = this.RibbonBar.SmallIconSize;
					}
					if (this.calculatedSmallWidth == null || this.smallWidthCalculatedForFont != this.RibbonBar.Style.ItemFont)
					{
						SizeF textSize = g.MeasureString(this.Label, this.RibbonBar.Style.ItemFont);
						this.calculatedSmallWidth = (int)Math.Ceiling(textSize.Width);
						this.smallWidthCalculatedForFont = this.RibbonBar.Style.ItemFont;
					}
					// Example: a 16×16 icon and a 50-pixel label give 16 + 8 + 50 = 74 by 20.
					this.Size = new Size(this.ImageSize.Width + 8 + (this.calculatedSmallWidth ?? 1), this.ImageSize.Height + 4);
					break;
				case ButtonDisplayType.SmallIcon:
					this.ImageSize = this.RibbonBar.SmallIconSize;
					this.Size = new Size(this.ImageSize.Width + 4, this.ImageSize.Height + 4);
					break;
				case ButtonDisplayType.MenuItem:
					this.ImageSize = this.RibbonBar.SmallIconSize;
					if (this.calculatedSmallWidth == null || this.smallWidthCalculatedForFont != this.RibbonBar.Style.ItemFont)
					{
						SizeF textSize = g.MeasureString(this.Label, this.RibbonBar.Style.ItemFont);
						this.calculatedSmallWidth = (int)textSize.Width;
						this.smallWidthCalculatedForFont = this.RibbonBar.Style.ItemFont;
					}
					this.Size = new Size(this.ImageSize.Width + 10 + (this.calculatedSmallWidth ?? 1), this.ImageSize.Height + 4);
					break;
				case ButtonDisplayType.LargeMenuItem:
					this.ImageSize = this.RibbonBar.LargeIconSize;
					if (this.calculatedSmallWidth == null || this.smallWidthCalculatedForFont != this.RibbonBar.Style.ItemFont)
					{
						SizeF textSize = g.MeasureString(this.Label, this.RibbonBar.Style.ItemFont);
						this.calculatedSmallWidth = (int)textSize.Width;
						this.smallWidthCalculatedForFont = this.RibbonBar.Style.ItemFont;
					}
					this.Size = new Size(this.ImageSize.Width + 15 + (this.calculatedSmallWidth ?? 1), this.ImageSize.Height + 4);
					break;
				case ButtonDisplayType.ThumbnailMenuItem:
					this.ImageSize = this.RibbonBar.ThumbnailIconSize;
					if (this.calculatedSmallWidth == null || this.smallWidthCalculatedForFont != this.RibbonBar.Style.ItemFont)
					{
						SizeF textSize = g.MeasureString(this.Label, this.RibbonBar.Style.ItemFont);
						this.calculatedSmallWidth = (int)textSize.Width;
						this.smallWidthCalculatedForFont = this.RibbonBar.Style.ItemFont;
					}
					this.Size = new Size(this.ImageSize.Width + 20 + (this.calculatedSmallWidth ?? 1), this.ImageSize.Height + 4);
					break;
			}
		}

		/// <summary>
		/// Tries each space as a line break, from right to left, and keeps the split whose wider
		/// line is narrowest. Example: "Save As Copy" compares "Save As"/"Copy" with "Save"/"As
		/// Copy". Returns 0 when the text has no space.
		/// </summary>
		private float GetTwoLineTextWidth(Graphics g, string text, Font font)
		{
			float narrowestWidth = float.MaxValue;
			int searchPoint = text.Length;
			// The check for -1 stops the loop after a space at index 0, because searchPoint has
			// been decremented below zero and cannot be passed to LastIndexOf.
			while (searchPoint != -1 && (searchPoint = text.LastIndexOf(" ", searchPoint)) != -1)
			{
				float firstLineWidth = g.MeasureString(text.Substring(0, searchPoint), font).Width;
				float secondLineWidth = g.MeasureString(text.Substring(searchPoint + 1), font).Width;
				secondLineWidth += this.GetSecondLineAdditionSpaceWidth();
				float widerLineWidth = Math.Max(firstLineWidth, secondLineWidth);
				narrowestWidth = Math.Min(narrowestWidth, widerLineWidth);
				// Moves the start of the search left of the space just found, so the next pass
				// finds the previous space.
				searchPoint--;
			}
			if (narrowestWidth == float.MaxValue)
			{
				return 0;
			}
			return narrowestWidth;
		}

		/// <summary>
		/// Extra width added to every candidate second line; zero here, and subclasses can widen
		/// it.
		/// </summary>
		protected virtual float GetSecondLineAdditionSpaceWidth()
		{
			return 0;
		}

		/// <summary>
		/// The check state toggles before base.OnClick, so click handlers already see the new
		/// value. The ribbon-level notification follows.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			if (this.checkOnClick)
			{
				this.IsChecked = !this.IsChecked;
			}
			base.OnClick(e);
			if (this.RibbonBar != null)
			{
				this.RibbonBar.OnRibbonButtonClicked(new RibbonButtonEventArgs(this));
			}
		}

		public override RibbonItem Clone()
		{
			return new RibbonButton(this);
		}

		protected bool isChecked;
		private bool checkOnClick;

		public bool IsChecked
		{
			get
			{
				return this.isChecked;
			}
			set
			{
				// Invalidating repaints the checked background.
				this.isChecked = value;
				this.Invalidate(false);
			}
		}

		public bool CheckOnClick
		{
			get
			{
				return this.checkOnClick;
			}
			set
			{
				this.checkOnClick = value;
			}
		}

		/// <summary>
		/// Changes the state without calling Invalidate, so the caller must repaint.
		/// </summary>
		public void SetCheckedWithoutEvents(bool value)
		{
			this.isChecked = value;
		}

		/// <summary>
		/// Clearing both caches makes the next CalculateLayout measure again, which also refreshes
		/// hasMultiLineLabel.
		/// </summary>
		protected override void OnLabelChanged()
		{
			base.OnLabelChanged();
			this.calculatedWidth = null;
			this.calculatedSmallWidth = null;
		}
	}
}
