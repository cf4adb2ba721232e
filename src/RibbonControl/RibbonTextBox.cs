/*
 * A ribbon item with an optional image at its left and a text area that shows a single line of
 * text. Layout computes the text area from Bounds and the image size, and drawing fills that area
 * with normal or hover colours before drawing the text. Setting Text or calling ConfirmText
 * reports first to the owning RibbonBar and then to this item's own handlers; SetTextWithoutEvents
 * skips both.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GarreTix.Ribbon.RibbonControl
{
    public class RibbonTextBox : RibbonImageItem, IRibbonTextItem
    {
        public delegate void TextChangedEventHandler(object sender, EventArgs e);

        public event TextChangedEventHandler TextChanged;

        protected void OnTextChanged(EventArgs e)
        {
            // The ribbon is notified before the item's own subscribers, with the text as it is at
            // that moment.
            RibbonBar.OnRibbonItemTextChanged(new RibbonTextItemEventArgs(this, text));
            if (TextChanged != null)
            {
                TextChanged(this, e);
            }
        }

        public delegate void TextConfirmedEventHandler(object sender, EventArgs e);

        public event TextConfirmedEventHandler TextConfirmed;

        protected void OnTextConfirmed(EventArgs e)
        {
            RibbonBar.OnRibbonItemTextConfirmed(new RibbonTextItemEventArgs(this, text));
            if (TextConfirmed != null)
            {
                TextConfirmed(this, e);
            }
        }

        private string text;

        public string Text
        {
            get { return text; }
            // Every assignment raises the changed notifications, even when the new text equals the
            // old.
            set
            {
                text = value;
                OnTextChanged(EventArgs.Empty);
            }
        }

        public override Cursor Cursor
        {
            get { return Cursors.IBeam; }
        }

        private Rectangle textBounds;
        /// <summary>
        /// Computed in CalculateLayout and moved by Offset; read-only from outside.
        /// </summary>
        public Rectangle TextBounds
        {
            get { return textBounds; }
        }

        private bool allowTextEditing = true;
        public bool AllowTextEditing
        {
            get { return allowTextEditing; }
            set { allowTextEditing = value; }
        }

        /// <summary>
        /// A non-zero value replaces the laid-out width; 0 keeps the width from the base layout.
        /// </summary>
        public int Width
        {
            get;
            set;
        }

        public RibbonTextBox()
        {
            Size = new Size(60, 20);
        }

        public RibbonTextBox(RibbonTextBox ribbonTextBox)
            : base(ribbonTextBox)
        {
            // Copies the delegate lists, so the clone starts with the same subscribers as the
            // source.
            TextConfirmed = ribbonTextBox.TextConfirmed;
            TextChanged = ribbonTextBox.TextChanged;
            textBounds = ribbonTextBox.textBounds;
            text = ribbonTextBox.text;
            allowTextEditing = ribbonTextBox.allowTextEditing;
            Width = ribbonTextBox.Width;
        }

        public override void Draw(PaintEventArgs e, PaintContext context)
        {
            Graphics gfx = e.Graphics;
            RectangleF imageBounds = RectangleF.Empty;
            if (Image != null)
            {
                imageBounds = new RectangleF(Bounds.X,
                    Bounds.Y + (Bounds.Height - ImageSize.Height) / 2,
                    ImageSize.Width,
                    ImageSize.Height);
                Image.Draw(gfx, Rectangle.Round(imageBounds), null, null, Common.Gui.Rendering.ApplicationRenderer.IsDarkMode);
            }

            // Hover decides only the background and border colours; the text is drawn the same way
            // in both cases.
            if (RibbonBarBody.HoverItem == this)
            {

                using (SolidBrush brush = new SolidBrush(RibbonBar.Style.HoverTextBoxBackgroundColor))
                using (Pen pen = new Pen(RibbonBar.Style.HoverTextBoxBorderColor, 1f))
                {
                    gfx.FillRectangle(brush, textBounds);
                    gfx.DrawRectangle(pen, textBounds);
                }
            }
            else
            {
                using (SolidBrush brush = new SolidBrush(RibbonBar.Style.TextBoxBackgroundColor))
                using (Pen pen = new Pen(RibbonBar.Style.TextBoxBorderColor, 1f))
                {
                    gfx.FillRectangle(brush, textBounds);
                    gfx.DrawRectangle(pen, textBounds);
                }
            }


            // One line, vertically centred and left aligned; text that does not fit the rectangle
            // is cut off rather than wrapped.
            StringFormat formatter = new StringFormat();
            formatter.LineAlignment = StringAlignment.Center;
            formatter.Alignment = StringAlignment.Near;
            formatter.FormatFlags = StringFormatFlags.NoWrap;
            using (formatter)
            using (SolidBrush textBrush = new SolidBrush(RibbonBar.Style.ItemForeColor))
            {
                gfx.DrawString(Text, RibbonBar.Style.ItemFont, textBrush, textBounds, formatter);
            }
        }


        public override void CalculateLayout(Graphics g, PaintContext context)
        {
            base.CalculateLayout(g, context);

            if (this.Width != 0)
            {
                this.bounds.Width = this.Width;
            }

            if (Image == null)
            {
                // Without an image, the text area takes the whole item, less 2 pixels of height.
                textBounds = bounds;
                textBounds.Height -= 2;
                return;
            }

            // Example: bounds at x 10 with width 100 and a 16-pixel image give a text area at x 28
            // with width 82, leaving 2 pixels after the image.
            textBounds = new Rectangle(bounds.X + ImageSize.Width + 2,
                            bounds.Y,
                            bounds.Width - ImageSize.Width - 2,
                            bounds.Height - 2);
        }

        public override RibbonItem Clone()
        {
            return new RibbonTextBox(this);
        }

        internal override void Offset(int x, int y)
        {
            base.Offset(x, y);
            // textBounds is stored in the same coordinates as bounds, so it must move with them or
            // the text area would draw at its old position.
            textBounds.Offset(x, y);
        }

        public void ConfirmText()
        {
            // Reports the current text as confirmed without changing it.
            OnTextConfirmed(EventArgs.Empty);
        }

        /// <summary>
        /// sets the text property without firing any events
        /// </summary>
        /// <param name="text"></param>
        public void SetTextWithoutEvents(string text)
        {
            this.text = text;
        }
    }
}
