/*
 * A lightweight button with no window of its own: whoever hosts it hit-tests with Contains, paints
 * it with Draw, passing the current hover state, and calls PerformClick, which raises Click with
 * this button as sender. Draw fills and outlines Bounds according to Enabled and hover, then
 * passes the same Graphics to the optional Paint callback.
 */
using System;
using System.Drawing;

namespace GarreTix.Ribbon.RibbonControl
{
    public class RibbonSpecialButton : IRibbonHitControl
    {
        public delegate void ClickEventHandler(object sender, EventArgs e);
        public event ClickEventHandler Click;
        protected void OnClick(EventArgs e)
        {
            if (Click != null)
            {
                Click(this, e);
            }
        }

        public Rectangle Bounds { get; set; }
        public Image Icon { get; set; }
        public Action<RibbonSpecialButton, Graphics> Paint { get; set; }
        public bool Enabled { get; set; }

        public RibbonSpecialButton()
        {
            // Starts enabled; a disabled button gets only a flat gray fill with no border.
            Enabled = true;
        }

        public void PerformClick()
        {
            OnClick(EventArgs.Empty);
        }

        public bool Contains(Point location)
        {
            return Bounds.Contains(location);
        }

        public void Draw(Graphics g, bool isHover)
        {
            if (Enabled)
            {
                if (isHover)
                {
                    g.FillRectangle(Brushes.LightSkyBlue, Bounds);
                    g.DrawRectangle(Pens.DodgerBlue, Bounds);
                }
                else
                {
                    g.FillRectangle(Brushes.WhiteSmoke, Bounds);
                    using (Pen pen = new Pen(Color.FromArgb(175, 175, 175)))
                    {
                        g.DrawRectangle(pen, Bounds);
                    }
                }
            }
            else
            {
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(175, 175, 175)))
                {
                    g.FillRectangle(brush, Bounds);
                }
            }

            // Icon is not drawn here, so anything drawn on top of the background has to come from
            // this callback, which runs after the fill and border.
            if (Paint != null)
            {
                Paint(this, g);
            }
        }
    }
}
