/*
 * Models one labelled group of ribbon items: it lays the items out, draws them either in full or
 * as a single collapsed tile, handles mouse input for the header's dialog button, and provides
 * keyboard-shortcut targets. The owning tab supplies the RibbonBar, which in turn supplies sizes,
 * style and renderer, so most members need the group to be attached to a tab. Adding or removing
 * items sets the invalidated flag, and DrawFull runs CalculateLayout before painting while that
 * flag is set. CalculateLayout first picks button display types, then positions items, then
 * derives the header, dialog-button and collapsed rectangles from fullBounds. Clicking or
 * activating a collapsed group opens a FloatingRibbonGroup copy as a drop-down.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using GarreTix.Common.Drawing;
using GarreTix.Ribbon.RibbonControl.ShortcutKeys;

namespace GarreTix.Ribbon.RibbonControl
{
    public class RibbonGroup : IShortcutKeysTarget
    {
        /// <summary>
        /// Signature used by DialogOpening; subscribers get the group as sender.
        /// </summary>
        public delegate void DialogOpeningEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Raised after the RibbonBar has been told, whether the dialog button was clicked or
        /// ShowDialog was called.
        /// </summary>
        public event DialogOpeningEventHandler DialogOpening;

        private RibbonTab owner;
        private string name;
        private string text;
        /// <summary>
        /// TopBottom stacks items into columns; any other value allows the row-based layout when
        /// the group is tall enough.
        /// </summary>
        private RibbonGroupLayout layout = RibbonGroupLayout.TopBottom;
        private List<RibbonItem> items = new List<RibbonItem>();
        /// <summary>
        /// Starts true so the first DrawFull computes the layout; AddItem and RemoveItem set it
        /// again.
        /// </summary>
        private bool invalidated = true;

        /// <summary>
        /// Notifies the ribbon bar first and then local subscribers. RibbonBar is reached through
        /// the owner tab, so this needs an owner.
        /// </summary>
        protected void OnDialogOpening(EventArgs e)
        {
            RibbonBar.OnDialogOpen(new RibbonGroupEventArgs(this));
            if (DialogOpening != null)
            {
                DialogOpening(this, e);
            }
        }

        /// <summary>
        /// Gets the tab that owns this group
        /// </summary>
        public RibbonTab Owner
        {
            get { return owner; }
            set { owner = value; }
        }

        /// <summary>
        /// Gets the floating ribbon group that owns this group
        /// </summary>
        public FloatingRibbonGroup FloatingOwner { get; internal set; }

        /// <summary>
        /// Gets the ribbon that owns this group
        /// </summary>
        public RibbonBar RibbonBar
        {
            get
            {
                // A group that has not yet been added to a tab has no ribbon bar; callers such as
                // AddItem check for null.
                if (owner == null)
                {
                    return null;
                }
                return owner.RibbonBar;
            }
        }

        /// <summary>
        /// Gets whether this group is an empty group (there for drag and drop purposes)
        /// </summary>
        public bool IsEmpty { get; internal set; }

        /// <summary>
        /// Gets or sets the name of the group
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Gets or sets the user-defined tag for this group.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Gets or sets the localization name for the ribbon group
        /// </summary>
        public string LocalizationName { get; set; }

        /// <summary>
        /// Gets or sets the text of the ribbon group
        /// </summary>
        public string Text { 
            get {
                return text;
            }
            
            set {
                text = value;
            }
        }

        /// <summary>
        /// Gets or sets the layout of the ribbon group
        /// </summary>
        public RibbonGroupLayout Layout { 
            get {
                return layout;
            }

            set {
                layout = value;
            }
        }

        /// <summary>
        /// Gets the ribbon items in the ribbon group
        /// </summary>
        public List<RibbonItem> Items { 
            get {
                return items;
            }

            set {
                items = value;
            }
        }

        /// <summary>
        /// Gets the bounds of the ribbon group
        /// </summary>
        public System.Drawing.Rectangle Bounds
        {
            get
            {
                if (IsCollapsed)
                {
                    return collapsedBounds;
                }

                return fullBounds;
            }
        }

        /// <summary>
        /// Gets whether the group should display the header bar with group name
        /// </summary>
        public bool IsHeaderDisplayed
        {
            get
            {
                // Matches the cases where HeaderHeight returns zero: title-bar tabs and compacted
                // ribbons have no header. It reads owner and RibbonBar directly, so the group must
                // be attached.
                return (owner.Type != RibbonTabType.TitleBar) && !(RibbonBar.RibbonType == RibbonType.Compacted);
            }
        }

        private System.Drawing.Rectangle collapsedBounds;
        
        /// <summary>
        /// Gets or sets the bounds in collapsed mode
        /// </summary>
        public System.Drawing.Rectangle CollapsedBounds
        {
            get { return collapsedBounds; }
            set { collapsedBounds = value; }
        }


        private System.Drawing.Rectangle fullBounds;
        
        /// <summary>
        /// Gets or sets the bounds in full mode
        /// </summary>
        public System.Drawing.Rectangle FullBounds
        {
            get { return fullBounds; }
            set { fullBounds = value; }
        }

        /// <summary>
        /// Padding and the two item offsets come from the ribbon bar, so they can only be read once
        /// the group belongs to a tab.
        /// </summary>
        public int Padding
        {
            get { return RibbonBar.GroupPadding; }
        }

        public int HorizontalItemOffset
        {
            get { return RibbonBar.HorizontalItemOffset; }
        }

        public int VerticalItemOffset
        {
            get { return RibbonBar.VerticalItemOffset; }
        }

        public int HeaderHeight
        {
            get
            {
                if (owner != null)
                {
                    // Title-bar tabs and compacted ribbons reserve no header strip. This keeps
                    // InnerBounds, the layout limits and the header rectangle consistent with
                    // IsHeaderDisplayed.
                    if (owner.Type == RibbonTabType.TitleBar || owner.RibbonBar.RibbonType == RibbonType.Compacted)
                    {
                        return 0;
                    }
                }
                return RibbonBar.GroupHeaderHeight;
            }
        }

        private System.Drawing.Image icon;
        /// <summary>
        /// Gets or sets the image displayed in collapsed mode
        /// </summary>
        public System.Drawing.Image Icon
        {
            get { return icon; }
            set { icon = value; }
        }

        /// <summary>
        /// Gets the bounds inside the ribbon group's borders
        /// </summary>
        public System.Drawing.Rectangle InnerBounds
        {
            get
            {
                // The rectangle is relative to the group's own origin, not to Location. For
                // example, Width 100, Height 90, Padding 3 and HeaderHeight 20 give (3, 3, 94,
                // 64).
                return new System.Drawing.Rectangle(Padding, Padding, Width - (Padding * 2), Height - (Padding * 2) - HeaderHeight);
            }
        }

        /// <summary>
        /// Gets or sets the location of the ribbon group
        /// </summary>
        public System.Drawing.Point Location
        {
            get { return Bounds.Location; }
            set
            {
                // Both rectangles are moved together, so the group stays in place when it switches
                // between collapsed and full display.
                collapsedBounds.Location = value;
                fullBounds.Location = value;
            }
        }

        /// <summary>
        /// Gets the width of the ribbon group
        /// </summary>
        public int Width
        {
            get { return Bounds.Width; }
        }

        /// <summary>
        /// Gets or sets the height of the ribbon group
        /// </summary>
        public int Height
        {
            get { return Bounds.Height; }
            set
            {
                // Both rectangles get the same height, so Height reads the same in either mode.
                collapsedBounds.Height = value;
                fullBounds.Height = value;
            }
        }

        private bool showDialogButton;
        /// <summary>
        /// Gets or sets whether the ribbon group's header has the arrow to open an advanced dialog
        /// </summary>
        public bool ShowDialogButton
        {
            get { return showDialogButton; }
            set { showDialogButton = value; }
        }

        /// <summary>
        /// Gets the bounds of the dialog opening button
        /// </summary>
        public System.Drawing.Rectangle DialogButtonBounds
        {
            get { return dialogButtonBounds; }
            private set { dialogButtonBounds = value; }
        }

        private System.Drawing.Rectangle dialogButtonBounds;

        /// <summary>
        /// Gets the bounds of the header
        /// </summary>
        public System.Drawing.Rectangle HeaderBounds
        {
            get { return headerBounds; }
            private set { headerBounds = value; }
        }
        private System.Drawing.Rectangle headerBounds;
        
        private int priority;
        /// <summary>
        /// Gets or sets the priority of the group, used for automatically collapsing groups
        /// </summary>
        public int Priority
        {
            get { return priority; }
            set { priority = value; }
        }

        private bool isCollapsed;
        
        /// <summary>
        /// Gets or sets whether the ribbon group is collapsed
        /// </summary>
        public bool IsCollapsed
        {
            get
            {
                // OneButton style forces collapsed display whatever isCollapsed holds. Style
                // itself reports OneButton while the group is open as a drop-down.
                if (Style == RibbonGroupDisplayStyle.OneButton)
                {
                    return true;
                }

                return isCollapsed;
            }
            set { isCollapsed = value; }
        }

        private bool isOpenAsDropDown;
        public bool IsOpenAsDropDown
        {
            get { return isOpenAsDropDown; }
            set { isOpenAsDropDown = value; }
        }

        private RibbonGroupDisplayStyle style;
        /// <summary>
        /// Gets or sets the display style for the ribbon group.
        /// </summary>
        public RibbonGroupDisplayStyle Style {
            get
            {
                // While the group is shown as a drop-down it reports OneButton, and that makes
                // IsCollapsed true as well.
                if (isOpenAsDropDown)
                {
                    return RibbonGroupDisplayStyle.OneButton;
                }

                return style;
            }
            set
            {
                // The stored style is applied to the buttons at once; CalculateLayout may later
                // override it for floating or compacted display.
                style = value;
                UpdateButtonDisplayStyles(style);
            }
        }

        private bool enabled = true;
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public int CollapsePriority { get; set; }

        public RibbonGroup(string localizationName)
        {
            LocalizationName = localizationName;
            // The display text starts out equal to the localization name until Text is set.
            text = localizationName;
            Initialize();
        }

        /// <summary>
        /// Used for floating copies
        /// </summary>
        public RibbonGroup(RibbonTab owner, RibbonGroup group)
        {
            this.owner = owner;
            this.priority = group.priority;
            this.showDialogButton = group.showDialogButton;
            this.style = group.style;
            this.text = group.text;
            this.LocalizationName = group.LocalizationName;
            this.collapsedBounds = group.collapsedBounds;
            this.fullBounds = group.fullBounds;
            this.layout = group.layout;
            this.Tag = group.Tag;
            this.DialogOpening = group.DialogOpening;
            foreach (RibbonItem item in group.items)
            {
                // Each item is cloned and re-parented, so the floating copy's layout does not move
                // the original items. AddItem is called with leading-separator skipping, so a
                // separator at the front is dropped.
                RibbonItem newItem = item.Clone();
                newItem.ParentGroup = this;
                AddItem(newItem, true);
            }
        }
        
        private void Initialize()
        {
        }

        public RibbonItem AddItem(RibbonItem item, bool ommitLeadingSeparator = true)
        {
            // A separator offered as the first item is dropped and null is returned, so callers
            // must allow for a null result.
            if (ommitLeadingSeparator == true && item is RibbonSeparator && items.Count == 0)
            {
                return null;
            }
            item.ParentGroup = this;
            items.Add(item);
            invalidated = true;
            // Shortcut keys are registered only when the group is already attached to a ribbon
            // bar.
            if (RibbonBar != null)
            {
                RibbonBar.RegisterShortcutKeys(item);
            }

            return item;
        }

        public void RemoveItem(RibbonItem item)
        {
            // The item is detached and its shortcut keys are unregistered even if it was not in
            // the list.
            item.ParentGroup = null;
            items.Remove(item);
            invalidated = true;
            if (RibbonBar != null)
            {
                RibbonBar.UnregisterShortcutKeys(item);
            }
        }

        public void Draw(PaintEventArgs e, PaintContext context)
        {
            // A floating copy is always drawn in full, even though its Style reports OneButton.
            if (IsCollapsed && !context.IsFloatingGroup)
            {
                DrawCollapsed(e, context);
            }
            else
            {
                DrawFull(e, context);
            }
        }

        private void DrawCollapsed(PaintEventArgs e, PaintContext context)
        {
            Graphics g = e.Graphics;
            DrawGroupBackground(g, collapsedBounds);

            // The picture area is a square inset 3 pixels from the top. For the 40-pixel width
            // that CalculateLayout gives and a height of 90, it is 34 by 34 at (X+3, Y+3).
            int imageDimension = Math.Min(collapsedBounds.Width, collapsedBounds.Height) - 6;
            Rectangle imageRect = new Rectangle(collapsedBounds.X + ((collapsedBounds.Width - imageDimension) / 2), collapsedBounds.Y + 3, imageDimension, imageDimension);

            Rectangle iconRect = DrawingUtils.InflateRectangle(imageRect, -10);

            using (Pen borderPen = new Pen(RibbonBar.Style.GroupBorderColor, 1f))
            {
                DrawingUtils.DrawRoundRectangle(g, borderPen, collapsedBounds, 2);
            }

            if (icon != null)
            {
                g.DrawImage(icon, Rectangle.Round(iconRect));
            }

            // The label fills the space between the picture and the bottom arrow strip; with a
            // height of 90 and a 34-pixel picture it is 46 pixels tall.
            RectangleF labelRect = new RectangleF(collapsedBounds.X, imageRect.Bottom + 2, collapsedBounds.Width, collapsedBounds.Height - imageRect.Height - 10);

            using (StringFormat labelFormat = new StringFormat())
            using (SolidBrush labelBrush = new SolidBrush(RibbonBar.Style.ItemForeColor))
            {
                labelFormat.LineAlignment = StringAlignment.Near;
                labelFormat.Alignment = StringAlignment.Center;

                g.DrawString(Text, RibbonBar.Style.ItemFont, labelBrush, labelRect, labelFormat);
            }

            // The bottom 10 pixels hold a down arrow, marking the tile as one that opens a
            // drop-down.
            CommonShapes.DrawDownArrow(g, RibbonBar.Style.ItemForeColor, new Rectangle(collapsedBounds.X, collapsedBounds.Bottom - 10, collapsedBounds.Width, 10));
        }

        public void DrawFull(PaintEventArgs e, PaintContext context)
        {
            // Layout is computed lazily here, so items get their bounds just before they are
            // painted.
            if (invalidated)
            {
                CalculateLayout(e.Graphics, context);
            }

            Graphics g = e.Graphics;
            // Title-bar tabs get no group background, header or dialog symbol; only the items are
            // drawn.
            if (Owner.Type != RibbonTabType.TitleBar)
            {
                DrawGroupBackground(g, fullBounds);
            }

            foreach (RibbonItem item in items)
            {
                if (item.Visible)
                {
                    // These are the same visibility filters the layout methods use when they set
                    // IsTemporarilyHidden. Items excluded there are skipped here too.
                    if (RibbonBar.ShowPermanentlyNotAvailableFeatures || !item.PermanentlyNotAvailable)
                    {
                        if (!item.IsTemporarilyHidden)
                        {
                            item.Draw(e, context);
                        }
                    }
                }
            }

            if (Owner.Type != RibbonTabType.TitleBar)
            {
                if (RibbonBar.RibbonType != RibbonType.Compacted)
                {
                    RibbonBar.Renderer.DrawGroupHeader(g, headerBounds, text);
                }

                if (showDialogButton)
                {
                    // The hover flag is kept up to date by MouseMove, which repaints the ribbon
                    // whenever the flag changes.
                    if (dialogButtonHover)
                    {
                        RibbonBar.Renderer.DrawDialogSymbol(g, RibbonBar.Style.HoverSymbolColor, dialogButtonBounds);
                    }
                    else
                    {
                        RibbonBar.Renderer.DrawDialogSymbol(g, RibbonBar.Style.GroupForeColor, dialogButtonBounds);
                    }
                }
            }
        }

        private void DrawGroupBackground(Graphics g, Rectangle bounds)
        {
            // The ribbon body tracks which group is under the mouse, and that group gets the hover
            // background.
            if (RibbonBar.Body.HoverGroup == this)
            {
                RibbonBar.Renderer.DrawHoverGroupBackground(g, bounds);
            }
            else
            {
                RibbonBar.Renderer.DrawGroupBackground(g, bounds);
            }
        }

        public void CalculateLayout(Graphics g, PaintContext context)
        {
            // Floating copies always show full-size buttons, and compacted ribbons always use
            // small icons. Otherwise the group's own stored style applies.
            if (context.IsFloatingGroup)
            {
                UpdateButtonDisplayStyles(RibbonGroupDisplayStyle.Full);
            }
            else if (RibbonBar.RibbonType == RibbonType.Compacted)
            {
                UpdateButtonDisplayStyles(RibbonGroupDisplayStyle.SmallIcons);
            }
            else
            {
                UpdateButtonDisplayStyles(style);
            }

            // The row layout is used only when it is requested and the group is at least two small
            // icons tall; otherwise the column layout runs.
            if (layout == RibbonGroupLayout.TopBottom || Height < (RibbonBar.SmallIconSize.Height * 2))
            {
                CalculateTopBottomLayout(g, context);
            }
            else
            {
                CalculateLeftRightLayout(g, context);
            }

            if (IsHeaderDisplayed)
            {
                // The header is a strip along the bottom of the full bounds, inset 1 pixel on each
                // side.
                headerBounds = new Rectangle(fullBounds.X + 1, fullBounds.Bottom - HeaderHeight, fullBounds.Width - 2, HeaderHeight);

                if (showDialogButton)
                {
                    if (IsHeaderDisplayed)
                    {
                        // The dialog button is a square 2 pixels smaller than the header height at
                        // the header's right end, and the header is narrowed by its width.
                        dialogButtonBounds = new Rectangle(headerBounds.Right - HeaderHeight - 1, headerBounds.Y + 1, HeaderHeight - 2, HeaderHeight - 2);
                    }
                    else
                    {
                        dialogButtonBounds = Rectangle.Empty;
                    }

                    headerBounds.Width -= dialogButtonBounds.Width;
                }
                else
                {
                    dialogButtonBounds = Rectangle.Empty;
                }
            }
            else
            {
                if (showDialogButton)
                {
                    // With no header, the button sits at the bottom-right inside the padding, and
                    // the group widens to fit it. With a 16-pixel small icon it is 14 by 14, and
                    // the group widens by 16.
                    int dimension = RibbonBar.SmallIconSize.Height - 2;
                    dialogButtonBounds = new Rectangle(Bounds.Right - Padding, Bounds.Bottom - dimension - Padding, dimension, dimension);
                    Rectangle bounds = fullBounds;
                    bounds.Width += dialogButtonBounds.Width + 2;
                    fullBounds = bounds;
                }
            }

            // The collapsed tile always has a fixed width of 40 and the full height, and it starts
            // at the same origin as the full bounds.
            collapsedBounds = new Rectangle(fullBounds.X, fullBounds.Y, 40, fullBounds.Height);

            // A group with no visible items takes up no space in either mode.
            if (!items.Any(x => x.Visible))
            {
                collapsedBounds = Rectangle.Empty;
                fullBounds = Rectangle.Empty;
            }
        }

        /// <summary>
        /// Places items left to right in rows. An item whose WrapAfter is set ends its row.
        /// Leftover vertical space is then spread evenly between the rows.
        /// </summary>
        private void CalculateLeftRightLayout(Graphics g, PaintContext context)
        {
            int y = fullBounds.Y + Padding;
            int x = fullBounds.X + Padding;
            int currentHeight = 0;

            int totalWidth = 0;
            int rowCount = 1;
            int itemsSinceSeparator = 0;
            foreach (RibbonItem item in items)
            {
                if (item.Visible)
                {
                    if (RibbonBar.ShowPermanentlyNotAvailableFeatures || !item.PermanentlyNotAvailable)
                    {
                        // Leftover hidden flags from an earlier layout are reset, so an item that
                        // has become visible again is drawn.
                        item.IsTemporarilyHidden = false;
                        if (item is RibbonSeparator)
                        {
                            // A separator with no item before it in the current run, such as a
                            // leading or doubled separator, is hidden and takes no space.
                            if (itemsSinceSeparator == 0)
                            {
                                item.IsTemporarilyHidden = true;
                                continue;
                            }
                            else
                            {
                                item.IsTemporarilyHidden = false;
                                itemsSinceSeparator = 0;
                            }
                        }
                        else
                        {
                            itemsSinceSeparator++;
                        }

                        item.Location = new Point(x, y);
                        item.CalculateLayout(g, context);
                        // x moves past the item plus the offset, so totalWidth includes the
                        // trailing offset of the widest row.
                        x += item.Bounds.Width + HorizontalItemOffset;
                        currentHeight = Math.Max(item.Bounds.Height, currentHeight);

                        if (item.WrapAfter)
                        {
                            y += currentHeight + VerticalItemOffset;
                            rowCount++;

                            totalWidth = Math.Max(x, totalWidth);

                            x = fullBounds.X + Padding;
                            currentHeight = 0;
                        }
                    }
                    else
                    {
                        item.IsTemporarilyHidden = true;
                    }
                }
                else
                {
                    item.IsTemporarilyHidden = true;
                }
            }

            totalWidth = Math.Max(x, totalWidth);

            // The free height is split into rowCount+1 equal gaps. For example, if the formula's
            // difference is 18 and there are two rows, each gap is 6, so row one moves down 6 and
            // row two moves down 12.
            int distributedOffset = (Height - HeaderHeight - (y + currentHeight)) / (rowCount + 1);
            int totalDistributedOffset = distributedOffset;
            foreach (RibbonItem item in items)
            {
                // Every item is shifted, including hidden ones, and the shift grows after each
                // item whose WrapAfter is set.
                item.Offset(0, totalDistributedOffset);
                if (item.WrapAfter)
                {
                    totalDistributedOffset += distributedOffset;
                }
            }

            // Width is measured from the group's left edge. The minimum of 1 keeps the width
            // positive when nothing was placed.
            fullBounds.Width = Math.Max(totalWidth - fullBounds.X, 1);
        }

        /// <summary>
        /// Stacks items top to bottom into columns. A separator starts a new column, and an item
        /// that would pass the header starts one too. In a compacted ribbon it puts everything in
        /// one vertically centred row instead.
        /// </summary>
        private void CalculateTopBottomLayout(Graphics g, PaintContext context)
        {
            int y = fullBounds.Y + Padding;
            int x = fullBounds.X + Padding;
            int currentWidth = 0;

            // Each new column restarts from this top position.
            int initY = y;
            int itemsSinceSeparator = 0;
            foreach (RibbonItem item in items)
            {
                if (item.Visible)
                {
                    if (RibbonBar.ShowPermanentlyNotAvailableFeatures || !item.PermanentlyNotAvailable)
                    {
                        item.IsTemporarilyHidden = false;
                        if (item is RibbonSeparator)
                        {
                            // A separator after real items ends the current column: x moves past
                            // that column's width, and the separator is placed at the top of the
                            // next one.
                            if (itemsSinceSeparator > 0)
                            {
                                x += currentWidth + HorizontalItemOffset;

                                y = initY;
                                // The separator itself becomes the current column content. After
                                // the separator is laid out, x moves past it as well, so the next
                                // items start another column.
                                currentWidth = 1;
                                itemsSinceSeparator = 0;
                                item.IsTemporarilyHidden = false;
                            }
                            else
                            {
                                item.IsTemporarilyHidden = true;
                                continue;
                            }
                        }
                        else
                        {
                            itemsSinceSeparator++;
                        }

                        // Galleries are resized to suit the ribbon size: compact cells two small
                        // icons wide when compacted, and fixed 60-pixel cells for the large
                        // ribbon.
                        if (RibbonBar.RibbonType == RibbonType.Compacted && !context.IsFloatingGroup)
                        {
                            if (item is RibbonGallery)
                            {
                                RibbonGallery gallery = (RibbonGallery)item;
                                gallery.ItemOffset = new Size(1, 1);
                                gallery.Padding = 1;
                                gallery.ItemWidth = this.RibbonBar.SmallIconSize.Width * 2;
                            }
                        }
                        else if (RibbonBar.RibbonType == RibbonType.Large && item is RibbonGallery)
                        {
                            RibbonGallery gallery = (RibbonGallery)item;
                            gallery.ItemOffset = new Size(1, 1);
                            gallery.Padding = 1;
                            gallery.ItemWidth = 60;
                        }

                        item.Location = new Point(x, y);
                        item.CalculateLayout(g, context);
                        if (RibbonBar.RibbonType == RibbonType.Compacted && !context.IsFloatingGroup)
                        {
                            // Compacted ribbons use a single row, so each item is centred
                            // vertically and laid out again at its new position. With
                            // Bounds.Height 30 and an item 22 tall, it sits 4 below initY.
                            y = initY + (Bounds.Height - item.Bounds.Height) / 2;
                            item.Bounds = new Rectangle(x, y, item.Bounds.Width, item.Bounds.Height);
                            item.CalculateLayout(g, context);
                            x += item.Bounds.Width + HorizontalItemOffset;

                            y = initY;
                        }
                        else if (item is RibbonSeparator)
                        {
                            x += item.Bounds.Width + HorizontalItemOffset;
                            y = initY;
                        }
                        else
                        {
                            // The item is placed first and the check comes afterwards. If its
                            // bottom plus the offset passes the header, it is moved to a new
                            // column.
                            y += item.Bounds.Height + VerticalItemOffset;

                            // For example, with Y 0, Padding 3, bottom 90 and header 20, the limit
                            // is 70. Items 22 tall with an offset of 2 are placed at 3 and 27; the
                            // third reaches 75, so it moves to the top of the next column.
                            if (y > fullBounds.Bottom - HeaderHeight)
                            {
                                x += currentWidth + HorizontalItemOffset;
                                y = initY;

                                item.Bounds = new Rectangle(x, y, item.Bounds.Width, item.Bounds.Height);
                                item.CalculateLayout(g, context);

                                y += item.Bounds.Height + VerticalItemOffset;
                                currentWidth = item.Bounds.Width;
                            }

                            // The column's width is that of its widest item, and the next column
                            // starts after it.
                            currentWidth = Math.Max(item.Bounds.Width, currentWidth);
                        }
                    }
                    else
                    {
                        item.IsTemporarilyHidden = true;
                    }
                }
                else
                {
                    item.IsTemporarilyHidden = true;
                }
            }

            // The last column's width and the right padding complete the group's width.
            x += currentWidth + Padding;
            fullBounds.Width = Math.Max(x - fullBounds.X, 1);
        }

        /// <summary>
        /// Returns the first eligible item in list order whose bounds contain the point, or null.
        /// Hidden items are ignored because their bounds may be stale.
        /// </summary>
        public RibbonItem GetItemAt(System.Drawing.Point point)
        {
            foreach (RibbonItem item in items)
            {
                if (item.Visible && !item.IsTemporarilyHidden)
                {
                    if (item.Bounds.Contains(point))
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        bool isMouseDown;
        public virtual void MouseDown(MouseEventArgs e, bool fromFloatingGroup = false)
        {
            isMouseDown = true;
            // Dialog-button presses are recorded only in full display or from a floating copy. A
            // collapsed tile's stored button bounds do not match what is drawn.
            if (!IsCollapsed || fromFloatingGroup)
            {
                dialogButtonClicked = dialogButtonBounds.Contains(e.Location);
            }

            Activate(fromFloatingGroup);
        }

        private void Activate(bool fromFloatingGroup)
        {
            // Only a collapsed group reacts. It opens a floating copy of itself just below its
            // current bounds.
            if (IsCollapsed && !fromFloatingGroup)
            {
                    FloatingRibbonGroup floatingCopy = new FloatingRibbonGroup(this);
                    RibbonBar.ShowGroupDropDown(floatingCopy, new Point(Bounds.Left, Bounds.Bottom));
            }
        }

        bool dialogButtonHover;
        /// <summary>
        /// The whole ribbon is repainted only when the hover state changes, not on every move.
        /// </summary>
        public virtual void MouseMove(MouseEventArgs e, bool fromFloatingGroup = false)
        {
            bool oldDialogHoverState = dialogButtonHover;
            dialogButtonHover = dialogButtonBounds.Contains(e.Location);

            if (dialogButtonHover != oldDialogHoverState)
            {
                RibbonBar.Invalidate();
            }
        }

        bool dialogButtonClicked;
        public virtual void MouseUp(MouseEventArgs e, bool fromFloatingGroup = false)
        {
            // The dialog opens on release if the press started on the dialog button; where the
            // mouse is released is not checked.
            if (dialogButtonClicked)
            {
                OnDialogOpening(new EventArgs());
                dialogButtonClicked = false;
            }
            isMouseDown = false;
        }

        /// <summary>
        /// Updates the display type of each button that has AutoDisplayType set. The style
        /// parameter hides the field, so callers can apply a temporary style without changing the
        /// stored one.
        /// </summary>
        public void UpdateButtonDisplayStyles(RibbonGroupDisplayStyle style)
        {
            for (int i = 0; i < items.Count; i++)
            {
                RibbonItem item = items[i];
                if (item is RibbonButton)
                {
                    RibbonButton button = (RibbonButton)item;
                    if (button.AutoDisplayType == true)
                    {
                        // IsInGroupOfThreeButtons returning true makes the button take the
                        // non-large choice for the style.
                        bool preferLarge = !IsInGroupOfThreeButtons(items, i);
                        // The default type and the type derived from the style are compared by
                        // their underlying enum values, and the higher one is kept.
                        ButtonDisplayType displayType = (ButtonDisplayType)Math.Max((int)button.DefaultDisplayType, (int)ConvertToButtonDisplayStyle(style, preferLarge));
                        // In this style, a button whose default is a small icon with a label drops
                        // the label.
                        if (style == RibbonGroupDisplayStyle.LargeButtonAndIcons
                            && button.DefaultDisplayType == ButtonDisplayType.SmallIconWithLabel)
                        {
                            displayType = ButtonDisplayType.SmallIcon;
                        }

                        button.CurrentDisplayType = displayType;
                    }
                }
            }
        }

        /// <summary>
        /// Looks at the unbroken run of buttons on each side of index, stopping at the first item
        /// that is not a button. Large-icon buttons are counted until a small one is met; small
        /// ones are counted as well. For three large buttons in a row, every index returns true;
        /// for a single large button, or for a pair, it returns false, so those stay large.
        /// </summary>
        private bool IsInGroupOfThreeButtons(List<RibbonItem> items, int index)
        {
            int largeAfter = 0;
            int smallAfter = 0;

            bool metSmall = false;
            for (int i = index + 1; i < items.Count; i++)
            {
                if (!(items[i] is RibbonButton))
                {
                    break;
                }
                RibbonButton button = (RibbonButton)items[i];

                if (button.DefaultDisplayType == ButtonDisplayType.LargeIcon)
                {
                    // Large buttons past the first small one belong to a different cluster, so
                    // counting stops there.
                    if (metSmall) break;
                    largeAfter++;
                }
                else if (button.DefaultDisplayType == ButtonDisplayType.SmallIcon || button.DefaultDisplayType == ButtonDisplayType.SmallIconWithLabel)
                {
                    smallAfter++;
                    metSmall = true;
                }
            }

            int largeBefore = 0;
            int smallBefore = 0;
            metSmall = false;
            for (int i = index - 1; i >= 0; i--)
            {
                if (!(items[i] is RibbonButton))
                {
                    break;
                }
                RibbonButton button = (RibbonButton)items[i];

                if (button.DefaultDisplayType == ButtonDisplayType.LargeIcon)
                {
                    if (metSmall) break;
                    largeBefore++;
                }
                else if (button.DefaultDisplayType == ButtonDisplayType.SmallIcon || button.DefaultDisplayType == ButtonDisplayType.SmallIconWithLabel)
                {
                    smallBefore++;
                    metSmall = true;
                }
            }

            // The large buttons after this one, taken modulo 3, show where it falls within a run
            // of three. Two followers means it opens a run.
            int rowParity = largeAfter % 3;
            int smallParity = smallBefore % 3;

            if (rowParity == 2)
            {
                return true;
            }
            else if (rowParity == 1)
            {
                // With one large button after it, a large button before it puts it in the middle
                // of three.
                if (largeBefore >= 1)
                {
                    return true;
                }
            }
            else
            {
                // With none after it, two large buttons before it make it the last of three. A
                // small button before it also makes it take the small type.
                if (largeBefore >= 2)
                {
                    return true;
                }
                else if (smallParity >= 1)
                {
                    return true;
                }
            }

            if (rowParity == 1 && smallParity == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps a group style to a button type. Both mixed styles use the large icon when
        /// preferLarge is set. Any style not listed, such as Full, gives LargeIcon.
        /// </summary>
        private ButtonDisplayType ConvertToButtonDisplayStyle(RibbonGroupDisplayStyle style, bool preferLarge)
        {
            switch (style)
            {
                case RibbonGroupDisplayStyle.LargeAndSmallButtons:
                    if (preferLarge) return ButtonDisplayType.LargeIcon;
                    else return ButtonDisplayType.SmallIconWithLabel;
                case RibbonGroupDisplayStyle.LargeButtonAndIcons:
                    if (preferLarge) return ButtonDisplayType.LargeIcon;
                    else return ButtonDisplayType.SmallIcon;
                case RibbonGroupDisplayStyle.OneButton:
                    return ButtonDisplayType.LargeMenuItem;
                case RibbonGroupDisplayStyle.SmallButtons:
                    return ButtonDisplayType.SmallIconWithLabel;
                case RibbonGroupDisplayStyle.SmallIcons:
                    return ButtonDisplayType.SmallIcon;
                default:
                    return ButtonDisplayType.LargeIcon;
            }
        }

        #region IShortcutKeysTarget Members

        string IShortcutKeysTarget.Name
        {
            // The shortcut-key system identifies the group by its displayed text.
            get { return text; }
        }

        System.Drawing.Rectangle IShortcutKeysTarget.Bounds
        {
            get
            {
                // The group's bounds are shifted down by the ribbon body's top edge, so the
                // shortcut overlay is placed in ribbon coordinates.
                return DrawingUtils.OffsetRectangle(Bounds, 0, RibbonBar.Body.Top);
            }
        }

        void IShortcutKeysTarget.Use()
        {
            // Activating through a shortcut behaves like a click on the group: a collapsed group
            // opens its drop-down, and a full group does nothing.
            Activate(false);
        }

        IList<IShortcutKeysTarget> IShortcutKeysTarget.GetShortcutKeyItems()
        {
            // This local list hides the items field. Null entries are skipped, and each split
            // button is offered as two targets, one for its command part and one for its drop-down
            // part.
            List<IShortcutKeysTarget> items = new List<IShortcutKeysTarget>();
            foreach (RibbonItem item in Items)
            {
                if (item != null)
                {
                    if (item is RibbonSplitButton)
                    {
                        RibbonSplitButton splitButton = (RibbonSplitButton)item;
                        items.Add(new RibbonCommandButtonPartWrapper(splitButton));
                        items.Add(new RibbonDropDownButtonPartWrapper(splitButton));
                    }
                    else
                    {
                        items.Add(item);
                    }
                }
            }

            return items;
        }

        bool IShortcutKeysTarget.CanBeActivated
        {
            // Groups always accept shortcut activation, whatever their collapsed state or the
            // enabled flag.
            get { return true; }
        }

        #endregion

        public void ShowDialog()
        {
            // Opens the dialog the same way a dialog-button click does.
            OnDialogOpening(EventArgs.Empty);
        }

        public void Clear()
        {
            // Loops over a copy because RemoveItem changes the list. Each item is detached and its
            // shortcut keys are unregistered.
            foreach (RibbonItem item in new List<RibbonItem>(items))
            {
                RemoveItem(item);
            }
        }
    }
}
