/*
 * A ribbon button with a drop-down arrow. When the arrow is pressed or its default action runs, it
 * shows its child ribbon items in a menu panel, or shows a custom panel instead. Items can come
 * from a dynamic provider; reading Items rebuilds the provider's entries when the provider's data
 * version changes. Setting Bounds calls RecalculateInnerBounds, which splits the outer rectangle
 * into image, text, button and arrow areas that Draw paints and Offset moves. Choices come back
 * through ClickItem or SetResult, which run DefaultAction and then raise ItemClicked or ResultSet.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GarreTix.Common.Gui.DynamicItems;
using GarreTix.Common.Gui.Rendering;
using ElleRen.Svg;

namespace GarreTix.Ribbon.RibbonControl
{
    public class RibbonDropDownButton : RibbonButton
    {
        #region Events

        public delegate void MenuItemEventHandler(object sender, MenuItemEventArgs e);

        public event MenuItemEventHandler ItemClicked;

        /// <summary>
        /// DefaultAction runs before the ItemClicked subscribers, and both receive the clicked
        /// item.
        /// </summary>
        protected virtual void OnItemClicked(MenuItemEventArgs e)
        {
            if (DefaultAction != null)
                DefaultAction.Invoke(new ActionInput(this, e.Item));

            if (ItemClicked != null)
                ItemClicked(this, e);
        }

        public delegate void ResultSetEventHandler(object sender, CustomResultEventArgs e);

        public event ResultSetEventHandler ResultSet;

        /// <summary>
        /// Order is fixed: the ribbon bar is told of the choice first, then DefaultAction gets the
        /// result, then ResultSet subscribers run.
        /// </summary>
        protected virtual void OnResultSet(CustomResultEventArgs e)
        {
            RibbonBar.OnRibbonItemChoiceChanged(new RibbonItemChoiceEventArgs(this, e.Result));

            if (DefaultAction != null)
                DefaultAction.Invoke(new ActionInput(this, e.Result));

            if (ResultSet != null)
                ResultSet(this, e);
        }

        #endregion

        #region Properties

        public override Rectangle Bounds
        {
            get => base.Bounds;
            // Inner rectangles depend on the outer bounds, so every bounds change recomputes them.
            // The recalculation adds the arrow width to side-by-side layouts, so it starts from the
            // bounds without it.
            set
            {
                // Example for a side-by-side layout: a value 100 wide with DropDownButtonSize 12
                // stores 88 here, and RecalculateInnerBounds adds the 12 back, giving bounds 100
                // wide.
                base.Bounds = CurrentDisplayType == ButtonDisplayType.LargeIcon
                    ? value
                    : new Rectangle(value.X, value.Y, value.Width - RibbonBar.DropDownButtonSize, value.Height);
                RecalculateInnerBounds();
            }
        }

        public Rectangle TextBounds
        {
            get => textBounds;
            set => textBounds = value;
        }

        public Rectangle ImageBounds
        {
            get => imageBounds;
            set => imageBounds = value;
        }

        public Rectangle ButtonBounds
        {
            get => buttonBounds;
            set => buttonBounds = value;
        }

        public Rectangle DropDownButtonBounds
        {
            get => dropDownButtonBounds;
            set => dropDownButtonBounds = value;
        }

        public Rectangle DropDownArrowBounds
        {
            get => dropDownArrowBounds;
            set => dropDownArrowBounds = value;
        }

        /// <summary>
        /// Holds the entries in display order, both static and provider-supplied. AddItem sets each
        /// entry's Owner to this button.
        /// </summary>
        private List<RibbonItem> items = new List<RibbonItem>();

        protected RibbonSplitButtonPart HoverPart
        {
            get => hoverPart;
            set => hoverPart = value;
        }

        public IDynamicItemsProvider DynamicItemsProvider { get; set; }

        /// <summary>
        /// A provider version of -1 forces a rebuild on every read. Otherwise the entries are
        /// rebuilt only when the version differs from the one stored by GetData through its ref
        /// argument. Only data items are removed, so statically added items stay and fresh data
        /// items are appended after them.
        /// </summary>
        public IList<RibbonItem> Items
        {
            get
            {
                if (DynamicItemsProvider != null)
                    if (DynamicItemsProvider.CurrentDataVersion == -1 ||
                        dynamicDataVersion != DynamicItemsProvider.CurrentDataVersion)
                    {
                        ClearDataItems();
                        foreach (IDataItem item in DynamicItemsProvider.GetData(ref dynamicDataVersion)
                        ) AddItem(DataItemToRibbonItemConverter.Convert(item));
                        UpdateLayout();
                    }

                return items.AsReadOnly();
            }
            // Appends the given items to the current list; it does not replace the list.
            set
            {
                foreach (RibbonItem item in value)
                    AddItem(item);
            }
        }

        public RibbonItem SelectedItem
        {
            get => selectedItem;
            set => selectedItem = value;
        }

        public virtual IDropDownPanel CustomPanel
        {
            get => customPanel;
            set => customPanel = value;
        }

        #endregion

        #region Fields

        private Rectangle textBounds;
        private Rectangle imageBounds;
        private Rectangle buttonBounds;
        private Rectangle dropDownButtonBounds;
        private Rectangle dropDownArrowBounds;
        private RibbonSplitButtonPart hoverPart;
        /// <summary>
        /// Holds the provider version recorded by the last GetData call, so Items can tell whether
        /// its data items are stale.
        /// </summary>
        private int dynamicDataVersion = 0;
        private RibbonItem selectedItem;
        private IDropDownPanel customPanel;

        #endregion

        #region Constructors

        protected RibbonDropDownButton()
        {
        }

        public RibbonDropDownButton(string localizationName) : base(localizationName)
        {
        }

        public RibbonDropDownButton(string localizationName, AnyImage image, AnyImage simpleImage) : base(
            localizationName, image, simpleImage)
        {
        }

        /// <summary>
        /// The clone shares the event subscribers, the custom panel and the provider by reference.
        /// Child items are cloned and re-owned through AddItem.
        /// </summary>
        public RibbonDropDownButton(RibbonDropDownButton ribbonDropDownButton) : base(ribbonDropDownButton)
        {
            ItemClicked = ribbonDropDownButton.ItemClicked;
            ResultSet = ribbonDropDownButton.ResultSet;
            customPanel = ribbonDropDownButton.customPanel;

            textBounds = ribbonDropDownButton.textBounds;
            imageBounds = ribbonDropDownButton.imageBounds;
            buttonBounds = ribbonDropDownButton.buttonBounds;
            dropDownButtonBounds = ribbonDropDownButton.dropDownButtonBounds;
            dropDownArrowBounds = ribbonDropDownButton.dropDownArrowBounds;
            hoverPart = ribbonDropDownButton.hoverPart;
            selectedItem = ribbonDropDownButton.selectedItem;
            dynamicDataVersion = ribbonDropDownButton.dynamicDataVersion;
            DynamicItemsProvider = ribbonDropDownButton.DynamicItemsProvider;

            foreach (RibbonItem item in ribbonDropDownButton.items)
                AddItem(item.Clone());
        }

        #endregion

        #region Methods

        /// <summary>
        /// The pressed look needs both a held mouse button and the pointer over this button; either
        /// one alone gives the hover look. The unavailable overlay is drawn last, on top of the
        /// content.
        /// </summary>
        public override void Draw(PaintEventArgs e, PaintContext context)
        {
            Graphics g = e.Graphics;

            if (IsMouseDown && context.HoverItem == this)
                RibbonBar.Renderer.DrawPressedButton(g, Bounds);
            else if (context.HoverItem == this || IsMouseDown)
                RibbonBar.Renderer.DrawHoverButton(g, Bounds);

            DrawButtonContent(g, Bounds);

            if (PermanentlyNotAvailable)
                RibbonBar.Renderer.DrawPermanentlyNotAvialable(g, Bounds);
        }

        protected void DrawButtonContent(Graphics g, RectangleF drawingBounds)
        {
            // The simple icon is used only when the ribbon is set to show simple icons and this
            // button has one; otherwise the full image is drawn, with the dark-mode flag passed
            // on.
            if (RibbonBar.ShowSimpleIcons && SimpleImage != null)
                SimpleImage.Draw(g, Rectangle.Round(imageBounds), null, null, false);
            else if (Image != null)
                Image.Draw(g, Rectangle.Round(imageBounds), null, null, ApplicationRenderer.IsDarkMode);

            // Stays null for display types that draw no label; a using block accepts a null
            // resource.
            StringFormat format = null;
            if (CurrentDisplayType == ButtonDisplayType.LargeIcon)
                format = new StringFormat
                {
                    FormatFlags = StringFormatFlags.MeasureTrailingSpaces,
                    LineAlignment = StringAlignment.Center,
                    Alignment = StringAlignment.Center
                };
            else if (CurrentDisplayType == ButtonDisplayType.SmallIconWithLabel)
                format = new StringFormat
                {
                    LineAlignment = StringAlignment.Center,
                    Alignment = StringAlignment.Near
                };

            // A multi-line label gets two trailing spaces. With MeasureTrailingSpaces in the large
            // layout, those spaces count toward centring and move the last line left, away from
            // the arrow.
            using (format)
            using (var foreBrush = new SolidBrush(RibbonBar.Style.ItemForeColor))
                if (CurrentDisplayType == ButtonDisplayType.LargeIcon ||
                    CurrentDisplayType == ButtonDisplayType.SmallIconWithLabel)
                    if (HasMultiLineLabel)
                        g.DrawString(Label + "  ", RibbonBar.Style.ItemFont, foreBrush,
                            textBounds, format);
                    else
                        g.DrawString(Label, RibbonBar.Style.ItemFont, foreBrush,
                            textBounds, format);

            // The arrow is drawn for every display type, in whatever area RecalculateInnerBounds
            // gave it.
            CommonShapes.DrawDownArrow(g, RibbonBar.Style.ItemForeColor, dropDownArrowBounds);
        }

        /// <summary>
        /// In the large layout the image is centred at the top: bounds 50 wide with a 32-wide image
        /// gives an x offset of 9. A multi-line label takes everything below the image, and the
        /// arrow sits in the last font-height row at the right. A single-line label leaves a strip
        /// DropDownButtonSize tall at the bottom for the arrow. Side-by-side layouts append that
        /// strip to the right of the button and widen bounds by it.
        /// </summary>
        private void RecalculateInnerBounds()
        {
            buttonBounds = bounds;
            dropDownButtonBounds = bounds;

            if (CurrentDisplayType == ButtonDisplayType.LargeIcon)
            {
                imageBounds = new Rectangle(bounds.X + (bounds.Width - ImageSize.Width) / 2, bounds.Y, ImageSize.Width,
                    ImageSize.Height);

                // The button part ends 2 pixels below the image placed above.
                buttonBounds.Height = imageBounds.Bottom - buttonBounds.Top + 2;
                dropDownButtonBounds.Y = buttonBounds.Bottom;
                dropDownButtonBounds.Height = bounds.Bottom - dropDownButtonBounds.Y;

                if (HasMultiLineLabel)
                {
                    textBounds = new Rectangle(bounds.X, imageBounds.Bottom, bounds.Width,
                        bounds.Bottom - imageBounds.Bottom);
                    dropDownArrowBounds = new Rectangle(bounds.Right - RibbonBar.DropDownButtonSize,
                        textBounds.Bottom - RibbonBar.Style.ItemFont.Height, RibbonBar.DropDownButtonSize,
                        RibbonBar.Style.ItemFont.Height);
                }
                else
                {
                    textBounds = new Rectangle(bounds.X, imageBounds.Bottom, bounds.Width,
                        bounds.Height - imageBounds.Height - RibbonBar.DropDownButtonSize);
                    dropDownArrowBounds = new Rectangle(textBounds.X, textBounds.Bottom, textBounds.Width,
                        RibbonBar.DropDownButtonSize);
                }
            }
            else
            {
                dropDownButtonBounds.X = buttonBounds.Right;
                dropDownButtonBounds.Width = RibbonBar.DropDownButtonSize;
                dropDownArrowBounds = dropDownButtonBounds;

                // Writes the field directly, not through Bounds, so the width reduction in the
                // setter does not run again.
                bounds = new Rectangle(bounds.X, bounds.Y, bounds.Width + dropDownButtonBounds.Width, bounds.Height);

                imageBounds = new Rectangle(bounds.X, bounds.Y + (bounds.Height - ImageSize.Height) / 2,
                    ImageSize.Width, ImageSize.Height);

                // The label starts 2 pixels after the image and runs to the right edge of the
                // widened bounds.
                int textX = imageBounds.Right + 2;

                textBounds = new Rectangle(textX, bounds.Y, bounds.Right - textX, bounds.Height);
            }
        }

        /// <summary>
        /// Visible entries are stacked from (4, 4). Button entries without a menu display type are
        /// forced to MenuItem. After the loop, every entry, visible or not, takes the widest
        /// visible width: widths 80 and 120 both become 120.
        /// </summary>
        public override void CalculateLayout(Graphics g, PaintContext context)
        {
            base.CalculateLayout(g, context);

            RecalculateInnerBounds();

            int maxWidth = 0;

            int y = 4;
            foreach (RibbonItem item in items)
                if (item.Visible)
                {
                    item.Location = new Point(4, y);
                    if (item is RibbonButton button)
                    {
                        if (button.DefaultDisplayType != ButtonDisplayType.MenuItem
                            && button.DefaultDisplayType != ButtonDisplayType.LargeMenuItem &&
                            button.DefaultDisplayType != ButtonDisplayType.ThumbnailMenuItem)
                            button.CurrentDisplayType = ButtonDisplayType.MenuItem;
                        else
                            button.CurrentDisplayType = button.DefaultDisplayType;
                    }

                    item.CalculateLayout(g, context);
                    if (item.Size.Width > maxWidth)
                        maxWidth = item.Size.Width;
                    y += item.Size.Height;
                }

            foreach (RibbonItem item in items)
                item.Size = new Size(maxWidth, item.Size.Height);
        }

        /// <summary>
        /// MouseMove always sets hoverPart to the drop-down part, so after any mouse move over the
        /// button a press opens the menu.
        /// </summary>
        public override void MouseDown(MouseEventArgs e)
        {
            base.MouseDown(e);

            if (hoverPart == RibbonSplitButtonPart.DropDownButton)
                OpenDropDown();
        }

        /// <summary>
        /// Reserves room on a label's second line for the arrow plus a 2-pixel gap.
        /// </summary>
        protected override float GetSecondLineAdditionSpaceWidth()
        {
            return RibbonBar.DropDownButtonSize + 2;
        }

        /// <summary>
        /// State and visibility updaters run before layout, so their results decide which entries
        /// the menu lists. A custom panel is shown as it is, without this refresh. The panel opens
        /// below and to the right of the button's bottom-left corner, converted to screen
        /// coordinates.
        /// </summary>
        public void OpenDropDown()
        {
            IDropDownPanel panel;
            if (CustomPanel == null)
            {
                UpdateItems(Items);
                UpdateLayout();
                // Lists the entries just refreshed; reading Items again would rebuild the
                // entries of a provider that reports -1.
                panel = new DropDownMenuPanel(items.Where(x => x.Visible)) { ItemHeight = RibbonBar.MenuItemHeight };
            }
            else
            {
                panel = CustomPanel;
            }

            panel.Button = this;

            RibbonBar.ShowDropDown(panel, PointToScreen(new Point(bounds.Left, bounds.Bottom)),
                ToolStripDropDownDirection.BelowRight, true);
        }

        /// <summary>
        /// Runs each item's state updater and visibility updater against the ribbon's default
        /// context.
        /// </summary>
        private void UpdateItems(IList<RibbonItem> items)
        {
            foreach (RibbonItem item in items)
            {
                if (item.StateUpdater != null)
                    item.StateUpdater.UpdateState(item, null, RibbonBar.DefaultContext);

                if (item.VisibilityStateUpdater != null)
                    item.VisibilityStateUpdater.UpdateState(item, null, RibbonBar.DefaultContext);
            }
        }

        public override void MouseMove(MouseEventArgs e)
        {
            base.MouseMove(e);
            hoverPart = RibbonSplitButtonPart.DropDownButton;
        }

        /// <summary>
        /// Only clears the pressed flag, so the next Draw stops showing the pressed look.
        /// </summary>
        public override void MouseUp(MouseEventArgs e)
        {
            if (IsMouseDown)
                IsMouseDown = false;
        }

        /// <summary>
        /// Returns the same item so callers can keep configuring it.
        /// </summary>
        public RibbonItem AddItem(RibbonItem item)
        {
            item.Owner = this;
            items.Add(item);
            return item;
        }

        /// <summary>
        /// SelectedItem is set before the handlers run, so they can read it.
        /// </summary>
        internal void ClickItem(RibbonItem item)
        {
            SelectedItem = item;
            OnItemClicked(new MenuItemEventArgs(item));
        }

        /// <summary>
        /// Lets a custom panel report a value instead of a menu item.
        /// </summary>
        public void SetResult(object result)
        {
            OnResultSet(new CustomResultEventArgs(result));
        }

        public override RibbonItem Clone()
        {
            return new RibbonDropDownButton(this);
        }

        protected override void DoDefaultAction()
        {
            OpenDropDown();
        }

        /// <summary>
        /// The inner rectangles are stored in the same coordinates as Bounds, so they must move
        /// with it or drawing and hit areas would drift.
        /// </summary>
        internal override void Offset(int x, int y)
        {
            base.Offset(x, y);

            buttonBounds.Offset(x, y);
            dropDownButtonBounds.Offset(x, y);
            dropDownArrowBounds.Offset(x, y);
            textBounds.Offset(x, y);
            imageBounds.Offset(x, y);
        }

        /// <summary>
        /// Clears each item's Owner before emptying the list.
        /// </summary>
        private void Clear()
        {
            foreach (RibbonItem item in items)
                item.Owner = null;

            items.Clear();
        }

        private void ClearDataItems()
        {
            // Loops over a copy because removing from the list being enumerated would throw.
            foreach (RibbonItem item in new List<RibbonItem>(items))
                if (item.IsDataItem)
                {
                    item.Owner = null;
                    items.Remove(item);
                }
        }

        /// <summary>
        /// Gets a Graphics for text measuring outside a paint pass from a throwaway 1×1 bitmap.
        /// </summary>
        void UpdateLayout()
        {
            using (Bitmap b = new Bitmap(1, 1))
            {
                using (Graphics g = Graphics.FromImage(b))
                {
                    CalculateLayout(g, new PaintContext(RibbonBar));
                }
            }
        }

        #endregion
    }
}
