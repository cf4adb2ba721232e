/*
 * A button whose area is split into a main part (ButtonBounds) and a drop-down part
 * (DropDownButtonBounds). MouseMove records which part the pointer is over as HoverPart. Draw uses
 * HoverPart and the display type to pick hover or pressed shapes: top and bottom for LargeIcon,
 * left and right otherwise. MouseUp raises Click only when the release lands on the main part, and
 * DoDefaultAction performs a click.
 */
using System;
using System.Windows.Forms.VisualStyles;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using GarreTix.Common.Drawing;
using ElleRen.Svg;

namespace GarreTix.Ribbon.RibbonControl
{
    /// <summary>
    /// Represents a <see cref="RibbonButton"/> with a drop down menu.
    /// </summary>
    public class RibbonSplitButton : RibbonDropDownButton
    {
        #region Methods
        #region Constructors
        protected RibbonSplitButton()
        {
        }

        public RibbonSplitButton(string text)
            : base(text)
        {
        }

        public RibbonSplitButton(string text, AnyImage image, AnyImage simpleImage)
            : base(text, image, simpleImage)
        {
        }

        public RibbonSplitButton(RibbonSplitButton ribbonSplitButton)
            : base(ribbonSplitButton)
        {
        }
        #endregion

        #region Overrides

        #region Draw
        public override void Draw(PaintEventArgs e, PaintContext context)
        {
            Graphics g = e.Graphics;

            // A float copy that is shifted by (1,1) when the main part is pressed, giving the
            // content a pushed-in look.
            RectangleF buttonRect = ButtonBounds;

            // Checked background is drawn first, so any hover or pressed shapes land on top of it.
            if (IsChecked)
            {
                RibbonBar.Renderer.DrawCheckedButton(g, ButtonBounds);
            }

            #region MouseOver/MouseDown backgrounds
            // The pressed look needs both a held button and this item being the hover item; the
            // whole area gets a light hover first, then the active part gets its pressed shape.
            if (IsMouseDown && context.HoverItem == this)
            {
                RibbonBar.Renderer.DrawLightHoverButton(g, Bounds);
                if (HoverPart == RibbonSplitButtonPart.Button)
                {
                    if (CurrentDisplayType == ButtonDisplayType.LargeIcon)
                    {
                        RibbonBar.Renderer.DrawPressedTopButton(g, ButtonBounds);
                    }
                    else
                    {
                        RibbonBar.Renderer.DrawPressedLeftButton(g, ButtonBounds);
                    }
                    buttonRect.Offset(1, 1);
                }
                else if (HoverPart == RibbonSplitButtonPart.DropDownButton)
                {
                    if (CurrentDisplayType == ButtonDisplayType.LargeIcon)
                    {
                        RibbonBar.Renderer.DrawPressedBottomButton(g, DropDownButtonBounds);
                    }
                    else
                    {
                        RibbonBar.Renderer.DrawPressedRightButton(g, DropDownButtonBounds);
                    }
                }
            }
            else if (context.HoverItem == this
            || IsMouseDown
            )
            {
                RibbonBar.Renderer.DrawLightHoverButton(g, Bounds);
                if (HoverPart == RibbonSplitButtonPart.Button)
                {
                    if (CurrentDisplayType == ButtonDisplayType.LargeIcon)
                    {
                        RibbonBar.Renderer.DrawHoverTopButton(g, ButtonBounds);
                    }
                    else
                    {
                        RibbonBar.Renderer.DrawHoverLeftButton(g, ButtonBounds);
                    }
                }
                else if (HoverPart == RibbonSplitButtonPart.DropDownButton)
                {
                    if (CurrentDisplayType == ButtonDisplayType.LargeIcon)
                    {
                        RibbonBar.Renderer.DrawHoverBottomButton(g, DropDownButtonBounds);
                    }
                    else
                    {
                        RibbonBar.Renderer.DrawHoverRightButton(g, DropDownButtonBounds);
                    }
                }
            }
            #endregion

            DrawButtonContent(g, buttonRect);
        }
        #endregion
        #region Mouse Methods
        public override void MouseMove(MouseEventArgs e)
        {
            base.MouseMove(e);

            //Determine which part of this item the mouse is hovering over
            if (ButtonBounds.Contains(e.Location))
            {
                HoverPart = RibbonSplitButtonPart.Button;
            }
            else
            {
                HoverPart = RibbonSplitButtonPart.DropDownButton;
            }
        }

        public override void MouseUp(MouseEventArgs e)
        {
            // base.MouseUp is not called, so all release handling happens here; releasing over the
            // drop-down part clears the press without raising Click.
            if (IsMouseDown)
            {
                IsMouseDown = false;
                // Check to see if the mouse was on the button
                if (ButtonBounds.Contains(e.Location))
                {
                    OnClick(new EventArgs());
                }
            }
        }
        #endregion

        /// <summary>
        /// The default action is a click on the main part.
        /// </summary>
        protected override void DoDefaultAction()
        {
            PerformClick();
        }

        public override RibbonItem Clone()
        {
            return new RibbonSplitButton(this);
        }
        #endregion
        #endregion
    }
}
