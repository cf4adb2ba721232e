/*
 * A ribbon item that draws a themed check box glyph with its label to the right, and flips its
 * checked state when clicked. Layout measures the glyph and the label and sizes the item to fit
 * them; drawing then places both inside Bounds. Setting IsChecked reports the change to the owning
 * RibbonBar, while the copy constructor and SetCheckedWithoutEvents write the field directly and
 * report nothing.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace GarreTix.Ribbon.RibbonControl
{
    public class RibbonCheckBox : RibbonItem
    {
        private bool isChecked = false;

        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                // Raised on every assignment, even when the value does not change.
                RibbonBar.OnRibbonCheckBoxChecked(new RibbonCheckBoxEventArgs(this));
            }
        }

        /// <summary>
        /// CalculateLayout overwrites this with the glyph width the renderer reports, so a value
        /// set here lasts only until the next layout.
        /// </summary>
        public int CheckBoxSize
        {
            get { return checkBoxSize; }
            set { checkBoxSize = value; }
        }

        private int checkBoxSize = 16;
        

        protected RibbonCheckBox()
        { }

        public RibbonCheckBox(string name, string localizationName)
            : base(name, localizationName)
        {
            // Starting size only; CalculateLayout replaces it with a size taken from the measured
            // glyph and label.
            Size = new Size(70, 60);
        }

        public RibbonCheckBox(string localizationName)
            : this(localizationName, localizationName)
        { }

        public RibbonCheckBox(RibbonCheckBox ribbonCheckBox)
            : base(ribbonCheckBox)
        {
            // Copies the backing fields rather than the properties, so cloning raises no checked
            // notification.
            checkBoxSize = ribbonCheckBox.checkBoxSize;
            isChecked = ribbonCheckBox.isChecked;
        }

        public override void Draw(PaintEventArgs e, PaintContext context)
        {
            
            Graphics gfx = e.Graphics;
            Rectangle bounds = Bounds;
            Rectangle checkRectangle = Rectangle.Empty;
            // The glyph is centred vertically: with a height of 24 and a glyph size of 16 it sits
            // 4 pixels below the top.
            checkRectangle = new Rectangle(bounds.X, bounds.Y + (bounds.Height - checkBoxSize) / 2, checkBoxSize, checkBoxSize);
            Rectangle textRectangle = Rectangle.Empty;
            // The label starts 2 pixels to the right of the glyph and runs to the right edge of
            // the item.
            int startX = bounds.X + checkBoxSize + 2;
            textRectangle = new Rectangle(startX, bounds.Y, bounds.Right - startX, bounds.Height);

            CheckBoxRenderer.DrawCheckBox(e.Graphics, checkRectangle.Location, GetState(context));

            using (SolidBrush textBrush = new SolidBrush(RibbonBar.Style.ItemForeColor))
            {
                gfx.DrawString(Label,
                    RibbonBar.Style.ItemFont,
                    textBrush,
                    textRectangle, RibbonRenderer.CenterSf);
            }
            
        }

        public override void MouseUp(MouseEventArgs e)
        {
            base.MouseUp(e);
        }

        protected override void OnClick(System.EventArgs e)
        {
            // The state flips before base.OnClick runs, so base.OnClick sees the new value;
            // Invalidate then requests a repaint that shows it.
            IsChecked = !IsChecked;
            base.OnClick(e);

            this.Invalidate(false);
        }

        private CheckBoxState GetState(PaintContext context)
        {
            // Pressed takes precedence over hover; only when the mouse is not down is hover read
            // from the paint context.
            if (IsMouseDown)
            {
                if (isChecked)
                {
                    return CheckBoxState.CheckedPressed;

                }
                else
                {
                    return CheckBoxState.UncheckedPressed;
                }
            }
            else
            {
                if (isChecked)
                {
                    if (context.HoverItem == this)
                    {
                        return CheckBoxState.CheckedHot;
                    }
                    else
                    {
                        return CheckBoxState.CheckedNormal;

                    }

                }
                else
                {
                    if (context.HoverItem == this)
                    {
                        return CheckBoxState.UncheckedHot;
                    }
                    else
                    {
                        return CheckBoxState.UncheckedNormal;
                    }

                }
            }
        }

        public override void CalculateLayout(Graphics g, PaintContext context)
        {
            base.CalculateLayout(g, context);

            CheckBoxSize = CheckBoxRenderer.GetGlyphSize(g, GetState(context)).Width;
            int textWidth = (int)g.MeasureString(Label, RibbonBar.Style.ItemFont).Width;

            // Example: a 13-pixel glyph and a 50-pixel label give a size of 67 by 17, with 2
            // pixels between glyph and label and 2 to spare.
            Size = new Size(checkBoxSize + 4 + textWidth, checkBoxSize + 4);
        }

        public override RibbonItem Clone()
        {
            return new RibbonCheckBox(this);
        }

        /// <summary>
        /// sets the checkbox to checked without fireing any events
        /// </summary>
        /// <param name="value"></param>
        public void SetCheckedWithoutEvents(bool value)
        {
            // Also requests no repaint, so the caller must redraw for the change to show.
            isChecked = value;
        }
    }
}
