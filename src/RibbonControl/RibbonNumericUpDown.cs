/*
 * Holds a decimal value shown as an optional image or label, a text area and stacked up/down
 * buttons. CalculateLayout derives every sub-rectangle from bounds, and Offset moves them together
 * so hit-testing and painting stay aligned. MouseDown tests the button rectangles to step the
 * value within Minimum and Maximum, and MouseMove tracks which button is hovered for Draw. Setting
 * Value runs OnValueChanged, while the Text setter and SetValueWithoutEvents store silently, with
 * ConfirmText raising the notification afterwards.
 */
using System;
using System.Windows.Forms.VisualStyles;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using GarreTix.Common.Drawing;
using GarreTix.Common.Gui.Rendering;

namespace GarreTix.Ribbon.RibbonControl
{
	public class RibbonNumericUpDown : RibbonImageItem, IRibbonNumericItem, IRibbonTextItem
	{
		#region Declarations
		/// <summary>
		/// Only the button clicks clamp against Minimum and Maximum; Value, Text and
		/// SetValueWithoutEvents store whatever they are given.
		/// </summary>
		private decimal value;
		private decimal step = 1;
		private int decimalPlaces;

		private decimal maximum = 10;
		private bool allowTextEditing = true;

		private Rectangle textBounds;
		private Rectangle editorBounds;
		private Rectangle upButtonBounds;
		private Rectangle downButtonBounds;
		private Rectangle labelBounds;

		private decimal minimum;

		/// <summary>
		/// Compared against its previous value in MouseMove so the item repaints only when the
		/// hovered button changes.
		/// </summary>
		private RibbonNumericUpDownButton hoverButton;

		#region ValueChangedEventHandler
		/// <summary>
		/// Method that will handle the ValueChanged event on a <see cref="RibbonNumericUpDown"/>.
		/// </summary>
		public delegate void ValueChangedEventHandler(object sender, EventArgs e);
		#endregion

		#region ValueChanged
		/// <summary>
		/// Occurs when the value of the <see cref="RibbonNumericUpDown"/> changes.
		/// </summary>
		public event ValueChangedEventHandler ValueChanged;
		#endregion
		#endregion

		#region Overrides
		/// <summary>
		/// Notifies in a fixed order: the ribbon bar, then DefaultAction with the current value,
		/// then ValueChanged subscribers, then the bar's text box refresh; only ValueChanged
		/// receives e.
		/// </summary>
		protected void OnValueChanged(EventArgs e)
		{
			RibbonBar.OnRibbonItemValueChanged(new RibbonNumericItemEventArgs(this, value));
			if (DefaultAction != null)
			{
				DefaultAction(new ActionInput(this, value));
			}

			// Raise the ValueChanged event
			if (ValueChanged != null)
			{
				ValueChanged(this, e);
			}
            
			RibbonBar.UpdateTextBox();
		}
		#endregion

		#region Properties

		#region Value
		public decimal Value
		{
			get { return value; }
			// Raises even when the value is unchanged; for example clicking up at value 10 with
			// maximum 10 gives Min(11,10)=10 and still notifies.
			set 
			{
				this.value = value;
				OnValueChanged(EventArgs.Empty);
			}
		}
		#endregion

		#region DecimalPlaces
		/// <summary>
		/// Affects only the rounding in the Text getter, never the stored value.
		/// </summary>
		public int DecimalPlaces
		{
			get { return decimalPlaces; }
			set { decimalPlaces = value; }
		}
		#endregion

		#region TextBounds
		public Rectangle TextBounds
		{
			get { return textBounds; }
		}
		#endregion

		#region EditorBounds
		public Rectangle EditorBounds
		{
			get { return editorBounds; }
			set { editorBounds = value; }
		}
		#endregion

		#region UpButtonBounds
		public Rectangle UpButtonBounds
		{
			get { return upButtonBounds; }
			set { upButtonBounds = value; }
		}
		#endregion

		#region DownButtonBounds
		public Rectangle DownButtonBounds
		{
			get { return downButtonBounds; }
			set { downButtonBounds = value; }
		}
		#endregion

		#region LabelBounds
		public Rectangle LabelBounds
		{
			get { return labelBounds; }
			set { labelBounds = value; }
		}
		#endregion

		#region Step
		public decimal Step
		{
			get { return step; }
			set { step = value; }
		}
		#endregion

		#region Minimum
		public decimal Minimum
		{
			get { return minimum; }
			set { minimum = value; }
		}
		#endregion

		#region Maximum
		public decimal Maximum
		{
			get { return maximum; }
			set { maximum = value; }
		}
		#endregion

		#region Text
		public string Text
		{
			// Math.Round uses midpoint-to-even, so 2.345 with 2 places reads as 2.34 while the
			// value stays 2.345; both ToString and TryParse use the current culture.
			get { return Math.Round(value, decimalPlaces).ToString(); }
			// Raises no event; on a parse failure the value stays as it was. ConfirmText raises
			// the event afterwards.
			set { decimal parsed; if (decimal.TryParse(value, out parsed)) this.value = parsed; }
		}
		#endregion

		#region AllowTextEditing
		public bool AllowTextEditing
		{
			get { return allowTextEditing; }
			set { allowTextEditing = value; }
		}
		#endregion
		#endregion

		#region Methods

		#region Constructors

		public RibbonNumericUpDown()
		{
			Size = new Size(60, 20);
		}

		/// <summary>
		/// Copying the ValueChanged delegate means the clone notifies the same subscribers as the
		/// source.
		/// </summary>
		public RibbonNumericUpDown(RibbonNumericUpDown ribbonNumericUpDown)
			: base(ribbonNumericUpDown)
		{
			ValueChanged = ribbonNumericUpDown.ValueChanged;
			textBounds = ribbonNumericUpDown.textBounds;
			value = ribbonNumericUpDown.value;
			allowTextEditing = ribbonNumericUpDown.allowTextEditing;
			decimalPlaces = ribbonNumericUpDown.decimalPlaces;
			downButtonBounds = ribbonNumericUpDown.downButtonBounds;
			upButtonBounds = ribbonNumericUpDown.upButtonBounds;
			editorBounds = ribbonNumericUpDown.editorBounds;
			maximum = ribbonNumericUpDown.maximum;
			minimum = ribbonNumericUpDown.minimum;
			step = ribbonNumericUpDown.step;
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Down clamps at minimum and up at maximum; for example value 0.5, step 1 and minimum 0
		/// give 0.
		/// </summary>
		public override void MouseDown(MouseEventArgs e)
		{
			base.MouseDown(e);
			#region Checking For Up/Down Arrow Click //
			//Check to see if they clicked the down button
			if (downButtonBounds.Contains(e.Location))
			{
				Value = Math.Max(value - step, minimum);
			}
			//Check to see if they clicked the up button
			else if (upButtonBounds.Contains(e.Location))
			{
				Value = Math.Min(value + step, maximum);
			}
			#endregion

			// Invalidated on every press, including ones outside both buttons.
			RibbonBar.Invalidate(textBounds);
		}

		public override void MouseMove(MouseEventArgs e)
		{
			base.MouseMove(e);
			RibbonNumericUpDownButton oldHoverButton = hoverButton;
			#region hoverButton Assignment
			if (downButtonBounds.Contains(e.Location))
			{
				hoverButton = RibbonNumericUpDownButton.Down;
			}
			else if (upButtonBounds.Contains(e.Location))
			{
				hoverButton = RibbonNumericUpDownButton.Up;
			}
			else
			{
				hoverButton = RibbonNumericUpDownButton.None;
			}
			#endregion

			if (oldHoverButton != hoverButton)
			{
				Invalidate();
			}
		}

		public override void Draw(PaintEventArgs e, PaintContext context)
		{
			Graphics g = e.Graphics;
			
			#region Declarations
			StringFormat format = new StringFormat()
			{
				LineAlignment = StringAlignment.Center,
				Alignment = StringAlignment.Near,
				FormatFlags = StringFormatFlags.NoWrap
			};

			RectangleF rect = Rectangle.Empty;
			#endregion

			#region Image/Label drawing
			//If the ribbonNumericUpDown has an image, draw it
			if (Image != null)
			{
				// Centres the image vertically at the left edge; a 20-pixel-high item with a
				// 16-pixel image draws it at Y+2.
				rect = new RectangleF(Bounds.X,
					Bounds.Y + (Bounds.Height - ImageSize.Height) / 2,
					ImageSize.Width, ImageSize.Height);

				Image.Draw(g, Rectangle.Round(rect), null, null, ApplicationRenderer.IsDarkMode);
			}
			else
			{
				using (SolidBrush labelBrush = new SolidBrush(RibbonBar.Style.ItemForeColor))
				{
					g.DrawString(Label, RibbonBar.Style.ItemFont, labelBrush,
						labelBounds, format);
				}
			}
			#endregion

			#region Text box drawing
			// Chooses the hover style from RibbonBarBody.HoverItem rather than context.HoverItem.
			if (RibbonBarBody.HoverItem == this)
			{
				//Draw the background for the text box
				using (SolidBrush backgroundBrush = new SolidBrush(RibbonBar.Style.HoverTextBoxBackgroundColor))
				{
					g.FillRectangle(backgroundBrush,
						editorBounds);
				}

				using (Pen buttonPen = new Pen(RibbonBar.Style.HoverTextBoxBorderColor, 1.0f))
				{
					g.DrawRectangle(buttonPen,
						downButtonBounds);
					g.DrawRectangle(buttonPen,
						upButtonBounds);
				}

				#region Draw downButtonBounds/Lower buttons
				if (hoverButton == RibbonNumericUpDownButton.Down)
				{
					using (LinearGradientBrush hoverBrush = new LinearGradientBrush(downButtonBounds, RibbonBar.Style.HoverBackgroundColor1,
						RibbonBar.Style.HoverBackgroundColor2, LinearGradientMode.Vertical))
					using (Pen hoverPen = new Pen(RibbonBar.Style.HoverBorderColor))
					{
						g.FillRectangle(hoverBrush, downButtonBounds);
						g.DrawRectangle(hoverPen, downButtonBounds);
					}

					CommonShapes.DrawDownArrow(g, RibbonBar.Style.ItemForeColor, downButtonBounds);
				}
				else
				{
					CommonShapes.DrawDownArrow(g, RibbonBar.Style.TextBoxBorderColor, downButtonBounds);
				}
				#endregion

				#region Draw upButtonBounds/Higher buttons
				if (hoverButton == RibbonNumericUpDownButton.Up)
				{
					using (LinearGradientBrush hoverBrush = new LinearGradientBrush(upButtonBounds, RibbonBar.Style.HoverBackgroundColor1,
						RibbonBar.Style.HoverBackgroundColor2, LinearGradientMode.Vertical))
					using (Pen hoverPen = new Pen(RibbonBar.Style.HoverBorderColor))
					{
						g.FillRectangle(hoverBrush, upButtonBounds);
						g.DrawRectangle(hoverPen, upButtonBounds);
					}

					CommonShapes.DrawUpArrow(g, RibbonBar.Style.ItemForeColor, upButtonBounds);
				}
				else
				{
					CommonShapes.DrawUpArrow(g, RibbonBar.Style.TextBoxBorderColor, upButtonBounds);
				}
				#endregion

				//Draw the line around the edge of the text box
				using (Pen borderPen = new Pen(RibbonBar.Style.HoverTextBoxBorderColor, 1.0f))
				{
					g.DrawRectangle(borderPen,
						editorBounds);
				}
			}
			else
			{
				//Draw the background for the text box
				using (SolidBrush backgroundBrush = new SolidBrush(RibbonBar.Style.TextBoxBackgroundColor))
				{
					g.FillRectangle(backgroundBrush,
						editorBounds);
				}

				//Draw the line around the edge of the text box
				using (Pen borderPen = new Pen(RibbonBar.Style.TextBoxBorderColor, 1.0f))
				{
					g.DrawRectangle(borderPen,
						editorBounds);
				}
				//Draw the arrows for the up/down buttons
				CommonShapes.DrawUpArrow(g, RibbonBar.Style.TextBoxBorderColor, upButtonBounds);
				CommonShapes.DrawDownArrow(g, RibbonBar.Style.TextBoxBorderColor, downButtonBounds);
			}
			//Draw the string in the text box
				using (format)
				using (SolidBrush textBrush = new SolidBrush(RibbonBar.Style.ItemForeColor))
				{
					g.DrawString(Text, RibbonBar.Style.ItemFont, textBrush,
						textBounds, format);
				}
			#endregion
		}

		public override void CalculateLayout(Graphics g, PaintContext context)
		{
			base.CalculateLayout(g, context);

			// Integer division runs first, so heights of 20 and 22 both give 15.
			int buttonWidth = bounds.Height / 4 * 3;
			int buttonHeight;

			if (Image == null)
			{
				#region Set the LabelBounds and TextBounds
				if (!String.IsNullOrWhiteSpace(Label))
				{
					SizeF labelSize =
						g.MeasureString(Label, RibbonBar.Style.ItemFont);

					labelBounds =
						new Rectangle(
							Bounds.X,
							Bounds.Y,
							(int)labelSize.Width + 2,
							Bounds.Height);
				}
				else
				{
					labelBounds = Rectangle.Empty;
				}
				// With bounds (0,0,60,20) and no label: text is (2,0,43,18), up is (45,0,15,9),
				// down is (45,9,15,9), and the editor spans 2..60 by 0..18.
				textBounds = new Rectangle(
					bounds.X + labelBounds.Width + 2,
					bounds.Y,
					bounds.Width - buttonWidth - labelBounds.Width - 2,
					bounds.Height - 2);
				#endregion
			}
			else
			{
				textBounds =
					new Rectangle(
						bounds.X + ImageSize.Width + 2,
						bounds.Y,
						bounds.Width - ImageSize.Width - 2 - buttonWidth,
						bounds.Height - 2);
			}

			//calculate the button height
			buttonHeight = textBounds.Height / 2;

			#region Calculate the button and text boxes bounds
			upButtonBounds = new Rectangle(bounds.Right - buttonWidth, bounds.Y, buttonWidth, buttonHeight);
			downButtonBounds = new Rectangle(bounds.Right - buttonWidth, bounds.Y + buttonHeight, buttonWidth, buttonHeight);
			// The editor runs from the text's left edge to the buttons' right edge, so its
			// background and border enclose both.
			editorBounds = Rectangle.FromLTRB(textBounds.X, textBounds.Y, upButtonBounds.Right, textBounds.Bottom);
			#endregion
		}

		public override RibbonItem Clone()
		{
			return new RibbonNumericUpDown(this);
		}

		internal override void Offset(int x, int y)
		{
			// Every cached rectangle must move with the base bounds, or clicks and painting would
			// miss the buttons.
			base.Offset(x, y);
			textBounds.Offset(x, y);
			labelBounds.Offset(x, y);

			editorBounds.Offset(x, y);
			downButtonBounds.Offset(x, y);
			upButtonBounds.Offset(x, y);
		}

		#endregion


		public void ConfirmText()
		{
			// Used after the Text setter has stored a parsed value, which raises nothing by
			// itself.
			OnValueChanged(EventArgs.Empty);
		}


		public void SetValueWithoutEvents(decimal newValue)
		{
			// Neither notifies nor repaints.
			this.value = newValue;
		}

		#endregion
	}
}
