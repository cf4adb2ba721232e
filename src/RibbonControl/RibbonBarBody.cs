using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GarreTix.Common.Gui.Scrollable;

namespace GarreTix.Ribbon.RibbonControl
{
    /// <summary>
    /// Lower part of a ribbon bar: shows one tab's groups, tracks the group and item under the
    /// mouse and hands mouse input on to them. Text items are edited in place in a text box laid
    /// over their text bounds.
    /// </summary>
    public class RibbonBarBody : UserControl
    {
        private RibbonTab tab;
        private RibbonGroup hoverGroup;
        private RibbonItem hoverItem;
        private TextBox textBox;
        private IRibbonTextItem textItem;

        public RibbonBarBody()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.Selectable, false);
        }

        /// <summary>
        /// The parent ribbon bar, or for a body placed elsewhere the ribbon bar of its tab.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual RibbonBar Owner
        {
            get { return Parent as RibbonBar ?? tab?.RibbonBar; }
        }

        /// <summary>
        /// Setting a tab lays it out and shows it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RibbonTab Tab
        {
            get { return tab; }
            set
            {
                EndTextEditing();
                tab = value;
                hoverGroup = null;
                hoverItem = null;
                UpdateLayout();
            }
        }

        public bool IsTransparent { get; set; }

        /// <summary>
        /// True for the pop-up copy of a collapsed group, whose group gets mouse input with
        /// fromFloatingGroup set.
        /// </summary>
        public bool IsFloating { get; protected set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RibbonGroup HoverGroup
        {
            get { return hoverGroup; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RibbonItem HoverItem
        {
            get { return hoverItem; }
        }

        protected PaintContext CreatePaintContext()
        {
            return new PaintContext(Owner) { HoverItem = hoverItem, IsFloatingGroup = IsFloating };
        }

        /// <summary>
        /// Lays the tab out across the whole client area and makes this body its owner. A body
        /// with no height, as in a collapsed ribbon, leaves the tab to the body that shows it. A
        /// title-bar tab resizes the body to fit.
        /// </summary>
        public virtual void UpdateLayout()
        {
            if (tab == null || Owner == null || Height == 0)
            {
                return;
            }
            tab.Owner = this;
            tab.BodyBounds = ClientRectangle;
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                tab.CalculateLayout(g, CreatePaintContext());
            }
            UpdateTextBox();
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Owner == null)
            {
                return;
            }
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            if (!IsTransparent)
            {
                Owner.Renderer.DrawBodyBackground(e.Graphics, ClientRectangle);
            }
            DrawContent(e, CreatePaintContext());
        }

        protected virtual void DrawContent(PaintEventArgs e, PaintContext context)
        {
            tab?.DrawBody(e, context);
        }

        protected virtual RibbonGroup GetGroupAt(Point point)
        {
            return tab?.GetGroupAt(point);
        }

        /// <summary>
        /// Hover follows the mouse even while a button is held; a press that leaves its item is
        /// cancelled, so releasing elsewhere clicks nothing. Disabled items get no input.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            RibbonItem lastItem = hoverItem;
            RibbonGroup lastGroup = hoverGroup;
            hoverGroup = GetGroupAt(e.Location);
            hoverItem = hoverGroup == null || (hoverGroup.IsCollapsed && !IsFloating) ? null : hoverGroup.GetItemAt(e.Location);
            if (hoverItem != null && !hoverItem.Enabled)
            {
                hoverItem = null;
            }
            if (lastItem != hoverItem && lastItem != null)
            {
                lastItem.MouseLeave();
                lastItem.CancelClick();
            }
            hoverGroup?.MouseMove(e, IsFloating);
            hoverItem?.MouseMove(e);
            Cursor = hoverItem == null ? Cursors.Default : hoverItem.Cursor;
            if (lastItem != hoverItem || lastGroup != hoverGroup || hoverItem != null)
            {
                Invalidate();
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (textItem != null && textItem != hoverItem)
            {
                EndTextEditing();
            }
            hoverGroup?.MouseDown(e, IsFloating);
            hoverItem?.MouseDown(e);
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            hoverGroup?.MouseUp(e, IsFloating);
            hoverItem?.MouseUp(e);
            Invalidate();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            ScrollMessageFilter.Instance.EnterControl(Owner);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (hoverItem != null)
            {
                hoverItem.MouseLeave();
                hoverItem.CancelClick();
            }
            hoverItem = null;
            hoverGroup = null;
            Invalidate();
            ScrollMessageFilter.Instance.LeaveControl(Owner);
        }

        /// <summary>
        /// Called when an item is pressed or used from the keyboard: a text item that allows it is
        /// edited in place.
        /// </summary>
        public void ActivateRibbonItem(RibbonItem item)
        {
            if (item is IRibbonTextItem editable && editable.AllowTextEditing)
            {
                if (textBox == null)
                {
                    textBox = new TextBox { BorderStyle = BorderStyle.None, Visible = false };
                    textBox.TextChanged += TextBox_TextChanged;
                    textBox.KeyDown += TextBox_KeyDown;
                    textBox.Leave += (sender, e) => EndTextEditing();
                    Controls.Add(textBox);
                }
                textItem = editable;
                textBox.Font = Owner.Style.ItemFont;
                UpdateTextBox();
                textBox.Visible = true;
                textBox.Focus();
                textBox.SelectAll();
            }
        }

        /// <summary>
        /// Moves the editor over its item's text bounds and shows the item's current text.
        /// </summary>
        public void UpdateTextBox()
        {
            if (textItem == null)
            {
                return;
            }
            Rectangle bounds = textItem.TextBounds;
            bounds.Inflate(-2, 0);
            textBox.Bounds = new Rectangle(bounds.X, bounds.Y + (bounds.Height - textBox.Height) / 2, bounds.Width, textBox.Height);
            if (textBox.Text != (textItem.Text ?? string.Empty))
            {
                textBox.Text = textItem.Text;
            }
        }

        private void EndTextEditing()
        {
            if (textItem != null)
            {
                textItem = null;
                textBox.Visible = false;
                Invalidate();
            }
        }

        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            if (textItem != null && textItem.Text != textBox.Text)
            {
                textItem.Text = textBox.Text;
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                textItem.ConfirmText();
                EndTextEditing();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                EndTextEditing();
            }
            else
            {
                return;
            }
            e.Handled = true;
            e.SuppressKeyPress = true;
        }
    }
}
