namespace GarreTix.Ribbon.RibbonControl
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Windows.Forms;

    using GarreTix.Common.Drawing;
    using GarreTix.Common.Gui.Rendering;
    using GarreTix.Common.Gui.Scrollable;
    using GarreTix.Common.Gui.Utils;

    /// <summary>
    /// Displays a <see cref="RibbonGallery" /> as a list of options tiled across the screen.
    /// </summary>
    public class RibbonGalleryControl : UserControl, IGlobalScrollable
    {
        /// <summary>
        /// The <see cref="EnhancedDropDownControl" /> that hosts this control.
        /// </summary>
        private EnhancedDropDownControl owner;

        /// <summary>
        /// An instance of the <see cref="RibbonGallery" />.
        /// </summary>
        private RibbonGallery gallery;

        /// <summary>
        /// The layout used to arrange the items.
        /// </summary>
        private RibbonGalleryLayout layoutType = RibbonGalleryLayout.Flow;

        /// <summary>
        /// The number of items in one row, used for keyboard navigation.
        /// </summary>
        private int itemsPerRow = 1;

        /// <summary>
        /// The size of each item in the gallery.
        /// </summary>
        private Size itemSize = new Size(50, 70);

        /// <summary>
        /// The offset between each item.
        /// </summary>
        private Size itemOffset = new Size(8, 8);

        /// <summary>
        /// Which object is currently hovered over.
        /// </summary>
        private IRibbonGalleryComponent hoverItem;

        /// <summary>
        /// A list of items in the gallery.
        /// </summary>
        private List<IRibbonGalleryComponent> items = new List<IRibbonGalleryComponent>();

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonGalleryControl"/> class.
        /// </summary>
        /// <param name="gallery">The gallery.</param>
        public RibbonGalleryControl(RibbonGallery gallery)
        {
            // InitializeComponent sets Size, which raises OnResize and so CalculateLayout. That
            // pass returns at once because the gallery field is still null here. The scroll bar
            // must exist before any layout runs, since CalculateLayout ends in UpdateScrollBars.
            this.InitializeComponent();

            this.gallery = gallery;
        }

        /// <summary>
        /// Gets or sets the owner.
        /// </summary>
        /// <value>The owner.</value>
        public EnhancedDropDownControl Owner
        {
            get { return this.owner; }
            set { this.owner = value; }
        }

        /// <summary>
        /// Gets or sets the layout used by the gallery.
        /// </summary>
        /// <value>The layout type.</value>
        public RibbonGalleryLayout LayoutType
        {
            get
            {
                return this.layoutType;
            }

            set
            {
                this.layoutType = value;
                // The layout is rebuilt at once. Stack also resets itemsPerRow to 1, so Up and
                // Down then move one entry at a time.
                this.CalculateLayout();
            }
        }

        /// <summary>
        /// Gets or sets the size of the gallery item.
        /// </summary>
        /// <value>The size of each item in the gallery.</value>
        public Size ItemSize
        {
            get
            {
                return this.itemSize;
            }

            set
            {
                this.itemSize = value;
                // itemsPerRow in the flow layout is derived from this width, so keyboard steps
                // change with it.
                this.CalculateLayout();
            }
        }

        #region Overrides of Control

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Load"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The back color is read from ApplicationRenderer at load time, so a BackColor set
            // before loading is replaced.
            this.ApplyTheme();
        }

        /// <summary>
        /// Applies the theme.
        /// </summary>
        private void ApplyTheme()
        {
            this.BackColor = ApplicationRenderer.ListBackgroundColor;
        }

        /// <summary>
        /// Calculates the layout of the gallery.  If the layout type is set to
        /// flow then the items are arranged similarly to word wrap.  If the layout
        /// type is set to stack then all of the items are stacked into one column.
        /// </summary>
        public void CalculateLayout()
        {
            // Without a gallery the previous items and scroll bar settings are left as they were.
            if (this.gallery == null)
            {
                return;
            }

            bool scrollBarVisible = this.verticalScrollBar.Visible;

            // The list is rebuilt with new info objects on every pass. hoverItem is not cleared,
            // so afterwards it can refer to an entry that is no longer in the list. MoveBy then
            // finds index -1.
            this.items.Clear();

            if (this.gallery.Groups != null)
            {
                // Any other layout value leaves the list empty, and UpdateScrollBars then hides
                // the scroll bar.
                if (this.layoutType == RibbonGalleryLayout.Flow)
                {
                    this.CalculateFlowLayout();
                }
                else if (this.layoutType == RibbonGalleryLayout.Stack)
                {
                    this.CalculateStackLayout();
                }
            }

            this.UpdateScrollBars();

            // The flow layout wraps at ClientWidth, which the scroll bar narrows, so the items
            // are laid out again when the scroll bar has just appeared or gone.
            if (this.verticalScrollBar.Visible != scrollBarVisible)
            {
                this.CalculateLayout();
            }
        }

        /// <summary>
        /// Calculates the stack layout.
        /// </summary>
        private void CalculateStackLayout()
        {
            int x = this.Padding.Left;
            int y = this.Padding.Top;

            foreach (RibbonGalleryGroup group in this.gallery.Groups)
            {
                // Create the group item.
                if (!string.IsNullOrEmpty(group.Caption))
                {
                    // Groups with a null or empty caption get no header, and their tiles follow
                    // straight on. A header is the font height plus 6 px high, e.g. 19 px for a 13
                    // px font.
                    RibbonGalleryGroupInfo galleryGroup = new RibbonGalleryGroupInfo(group);
                    galleryGroup.Bounds = new Rectangle(x, y, this.Width - this.Padding.Horizontal, this.Font.Height + 6);
                    this.items.Add(galleryGroup);
                    y += galleryGroup.Bounds.Height;
                }

                // Create the items.
                foreach (IRibbonGalleryItem galleryItem in group.Items)
                {
                    // Create the gallery item.
                    RibbonGalleryItemInfo item = new RibbonGalleryItemInfo(galleryItem);
                    this.items.Add(item);

                    // In a stack a tile spans the full width inside the padding, not
                    // itemSize.Width. It is shifted by half the gap, i.e. 4 px right and down with
                    // the default 8x8 offset.
                    Rectangle tileBounds = new Rectangle(
                        x + this.itemOffset.Width / 2,
                        y + this.itemOffset.Height / 2,
                        this.Width - this.Padding.Horizontal,
                        this.itemSize.Height);

                    item.Bounds = tileBounds;
                    // Each stacked row takes 70 + 8 = 78 px with the defaults.
                    y += this.itemSize.Height + this.itemOffset.Height;
                }
            }

            // One entry per row, so Up and Down step a single entry.
            this.itemsPerRow = 1;
        }

        /// <summary>
        /// Calculates the flow layout of the gallery.
        /// </summary>
        private void CalculateFlowLayout()
        {
            int x = this.Padding.Left;
            int y = this.Padding.Top;

            foreach (RibbonGalleryGroup group in this.gallery.Groups)
            {
                // Create the group item.
                if (!string.IsNullOrEmpty(group.Caption))
                {
                    RibbonGalleryGroupInfo galleryGroup = new RibbonGalleryGroupInfo(group);
                    galleryGroup.Bounds = new Rectangle(x, y, this.Width - this.Padding.Horizontal, this.Font.Height + 6);
                    this.items.Add(galleryGroup);
                    y += galleryGroup.Bounds.Height;
                }

                // Create the items.
                foreach (IRibbonGalleryItem galleryItem in group.Items)
                {
                    // Create the gallery item.
                    RibbonGalleryItemInfo item = new RibbonGalleryItemInfo(galleryItem);
                    this.items.Add(item);

                    Rectangle tileBounds = new Rectangle(
                        x + this.itemOffset.Width / 2,
                        y + this.itemOffset.Height / 2,
                        this.itemSize.Width,
                        this.itemSize.Height);

                    item.Bounds = tileBounds;

                    // The cursor advances by a tile plus the gap, 50 + 8 = 58 px with the
                    // defaults.
                    x += this.itemSize.Width + this.itemOffset.Width;

                    // This wraps when the next tile would pass ClientWidth. With a width of 148
                    // and the scroll bar shown, ClientWidth is 131. Tiles start at x 0 and 58, and
                    // the next at 116 would end at 166, so two tiles fit per row. ClientWidth uses
                    // the scroll bar visibility left by the previous pass, because
                    // UpdateScrollBars runs after layout; CalculateLayout lays out again when that
                    // visibility changes.
                    if (x + this.itemSize.Width > this.ClientWidth)
                    {
                        x = this.Padding.Left;
                        y += this.itemSize.Height + this.itemOffset.Height;
                    }
                }

                // Each group starts on a fresh row. The check skips the extra advance when the
                // last tile already wrapped, so no blank row is added.
                if (x != this.Padding.Left)
                {
                    x = this.Padding.Left;
                    y += this.itemSize.Height + this.itemOffset.Height;
                }
            }

            // With the same numbers this gives (131 - 0 + 8) / 58 = 2. It is one value for the
            // whole gallery. MoveBy steps through the flat list, where each group header also
            // counts as one entry.
            this.itemsPerRow = (this.ClientWidth - this.Padding.Left + this.itemOffset.Width) / (this.itemSize.Width + this.itemOffset.Width);
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Paint"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // Items are laid out in content coordinates. The transform shifts them up by the
            // scroll value, so everything below draws in those coordinates.
            g.TranslateTransform(0, -this.verticalScrollBar.Value);
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;

            Rectangle clipRect = e.ClipRectangle;
            // The clip is moved into content coordinates so it can be compared with item Bounds.
            clipRect.Offset(0, this.verticalScrollBar.Value);

            // Where is lazy, so the query runs in the final loop after the stripes are drawn.
            IEnumerable<IRibbonGalleryComponent> visibleItems = this.items.Where(x => x.Bounds.IntersectsWith(clipRect));
            List<int> rowPositions = new List<int>();
            bool startingNewRow = false;
            int currentRowPosition = 0;
            // This collects the top of each shaded band. A header starts a band. The first tile
            // row after a header is not recorded, so the header and that row share one band. Tile
            // tops are taken back by half the gap to undo the shift added in layout.
            foreach (IRibbonGalleryComponent item in this.items)
            {
                if (item is RibbonGalleryGroupInfo)
                {
                    RibbonGalleryGroupInfo group = (RibbonGalleryGroupInfo)item;
                    rowPositions.Add(group.Bounds.Y);
                    startingNewRow = true;
                    currentRowPosition = group.Bounds.Y;

                    continue;
                }

                if (item is RibbonGalleryItemInfo)
                {
                    RibbonGalleryItemInfo galleryItem = (RibbonGalleryItemInfo)item;
                    int topY = galleryItem.Bounds.Y - this.itemOffset.Height / 2;
                    if (currentRowPosition != topY)
                    {
                        if (!startingNewRow)
                        {
                            rowPositions.Add(topY);
                        }

                        currentRowPosition = topY;
                        startingNewRow = false;
                    }
                }
            }

            // Bands lie between consecutive tops, and every second band is filled. The last band
            // ends half a gap below the last entry.
            if (rowPositions.Count > 0)
            {
                rowPositions.Add(this.items.Last().Bounds.Bottom + this.itemOffset.Height / 2);
                currentRowPosition = rowPositions[0];
                int rowIndex = 1;
                foreach (int y in rowPositions.Skip(1))
                {
                    // Only bands that overlap the clip are filled. Each band spans the full
                    // control width.
                    if (y > clipRect.Y && currentRowPosition < clipRect.Bottom && rowIndex % 2 == 1)
                    {
                        using (SolidBrush brush = new SolidBrush(ApplicationRenderer.ListAlternateRowColor))
                        {
                            g.FillRectangle(
                                brush,
                                new RectangleF(0, currentRowPosition, this.Width, y - currentRowPosition));
                        }
                    }

                    currentRowPosition = y;
                    rowIndex++;
                }
            }

            foreach (IRibbonGalleryComponent item in visibleItems)
            {
                // The highlight is only drawn when the hovered entry reports IsSelectable. It is
                // drawn before the item so the item paints over it.
                if (item == this.hoverItem && item.IsSelectable)
                {
                    Rectangle hoverRect = Rectangle.Round(DrawingUtils.InflateRectangle(item.Bounds, this.itemOffset));
                    this.gallery.RibbonBar.Renderer.DrawHoverItem(g, hoverRect);
                }

                item.Draw(e, this.Font, this.gallery.RibbonBar);
            }

            // The scroll transform is removed so later painting on this Graphics is not shifted.
            g.ResetTransform();
        }

        #endregion

        #region Overrides of Control

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseDown" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs" /> that contains the event data.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseMove" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs" /> that contains the event data.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (this.hoverItem != null)
            {
                // The old hover area must be invalidated before hoverItem changes, otherwise its
                // highlight would stay on screen.
                this.InvalidateHover();
            }

            this.hoverItem = this.GetItemAt(e.Location);

            if (this.hoverItem != null)
            {
                this.InvalidateHover();
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseUp" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs" /> that contains the event data.</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Whatever is hovered when any mouse button is released gets selected, even if the
            // press started elsewhere.
            this.ConfirmSelection();
        }

        /// <summary>
        /// Confirms the selection.
        /// </summary>
        private void ConfirmSelection()
        {
            // Only tiles can be picked. A hovered header, or no hover at all, does nothing. Owner
            // must be assigned before a tile can be picked, because it is used here without a
            // check.
            if (this.hoverItem is RibbonGalleryItemInfo)
            {
                this.gallery.Select((RibbonGalleryItemInfo)this.hoverItem);
                this.owner.Close(ToolStripDropDownCloseReason.ItemClicked);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseLeave" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.EventArgs" /> that contains the event data.</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            if (this.hoverItem != null)
            {
                this.InvalidateHover();
            }

            this.hoverItem = null;
            // This pairs with EnterControl in OnMouseEnter.
            ScrollMessageFilter.Instance.LeaveControl(this);
        }

        /// <summary>
        /// Invalidates the hover rectangle.
        /// </summary>
        private void InvalidateHover()
        {
            // Bounds are moved from content to screen coordinates by subtracting the scroll value.
            // The margin of twice itemOffset is wider than the itemOffset inflation used for the
            // highlight in OnPaint.
            Rectangle rect = Rectangle.Round(DrawingUtils.InflateRectangle(DrawingUtils.OffsetRectangle(this.hoverItem.Bounds, 0, -this.verticalScrollBar.Value), new SizeF(this.itemOffset.Width * 2, this.itemOffset.Height * 2)));
            this.Invalidate(rect);
        }

        /// <summary>
        /// Gets the <see cref="IRibbonGalleryComponent" /> at the specified location.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <returns>The <see cref="IRibbonGalleryComponent" /> at the specified location.</returns>
        private IRibbonGalleryComponent GetItemAt(Point location)
        {
            // The mouse point is moved into content coordinates to match Bounds. The first match
            // wins, and headers can match too. The result is null when the point is over no entry.
            location.Offset(0, this.verticalScrollBar.Value);
            return this.items.Where(x => x.Bounds.Contains(location)).FirstOrDefault();
        }

        /// <summary>
        /// Updates the scroll bars.
        /// </summary>
        private void UpdateScrollBars()
        {
            if (this.items == null || this.items.Count == 0)
            {
                this.verticalScrollBar.Value = 0;
                this.verticalScrollBar.Maximum = 0;
                this.verticalScrollBar.Visible = false;

                return;
            }

            IRibbonGalleryComponent firstItem = this.items.First();
            // Content height runs from the first entry's top to the last entry's bottom plus one
            // gap. For a single default stacked tile that is 4 + 70 + 8 = 82 px with zero padding.
            int height = this.items.Last().Bounds.Bottom + this.itemOffset.Height - firstItem.Bounds.Y;

            if (height > this.Height)
            {
                // Value is clamped to the new content before the new Maximum is assigned, so the
                // view never stays scrolled past the last row.
                this.verticalScrollBar.Value = Math.Min(this.verticalScrollBar.Value, height - this.Height);
                this.verticalScrollBar.Maximum = height;
                // With LargeChange equal to the visible height, the scroll bar lets the user reach
                // Maximum - LargeChange + 1, which shows the last content pixel at the bottom.
                this.verticalScrollBar.LargeChange = this.Height;
                this.verticalScrollBar.SmallChange = 20;
                this.verticalScrollBar.Visible = true;
            }
            else
            {
                this.verticalScrollBar.Value = 0;
                this.verticalScrollBar.Maximum = 0;
                this.verticalScrollBar.Visible = false;
            }
        }

        #endregion

        /// <summary>
        /// Counts the gallery rows given available width.
        /// </summary>
        /// <param name="width">The width available to lay the gallery on.</param>
        /// <returns>Returns the number of rows taken by the gallery with the given width.</returns>
        public int CountGalleryRows(int width)
        {
            // This counts tiles only. It ignores the gap, padding and group headers. Width 120
            // with 50 px tiles gives 2 per row, so 5 tiles give 3 rows.
            int itemsPerRow = (int)Math.Floor(width / (float)this.itemSize.Width);
            int itemCount = 0;

            if (this.gallery.Groups != null)
            {
                itemCount = this.gallery.Groups.Sum(x => x.Items.Count);
            }

            return (int)Math.Ceiling(itemCount / (float)itemsPerRow);
        }

        #region Overrides of Control

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Resize" /> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Every size change rebuilds the whole item list.
            this.CalculateLayout();
        }

        #endregion

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.ScrollBar.Scroll" /> event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A <see cref="ScrollEventArgs" /> that contains the event data.</param>
        private void verticalScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            this.Invalidate();
        }

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.ScrollBar.ValueChanged" /> event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
        private void verticalScrollBar_ValueChanged(object sender, EventArgs e)
        {
            // ValueChanged also fires for programmatic changes from MoveBy and wheel scrolling,
            // which only set Value and rely on this repaint.
            this.Invalidate();
        }

        #region IGlobalScrollable Members

        /// <summary>
        /// Gets the client width of the control.  This is the width minus
        /// the width of the vertical scrollbar and the right padding.
        /// </summary>
        /// <value>The client width.</value>
        public int ClientWidth
        {
            get
            {
                // Only the right padding is taken off here. The left padding is applied where
                // layout starts at Padding.Left.
                if (this.verticalScrollBar.Visible)
                {
                    return this.Width - this.Padding.Right - this.verticalScrollBar.Width;
                }

                return this.Width - this.Padding.Right;
            }
        }

        /// <summary>
        /// Processes a command key.
        /// </summary>
        /// <param name="msg">A <see cref="T:System.Windows.Forms.Message" />, passed by reference, that represents the window message to process.</param>
        /// <param name="keyData">One of the <see cref="T:System.Windows.Forms.Keys" /> values that represents the key to process.</param>
        /// <returns>
        /// true if the character was processed by the control; otherwise, false.
        /// </returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Returning true consumes the key, so arrow keys and Enter never reach the base
            // handling while the gallery has focus.
            if (this.items != null)
            {
                if (keyData == Keys.Down)
                {
                    this.MoveBy(this.itemsPerRow);

                    return true;
                }

                if (keyData == Keys.Up)
                {
                    this.MoveBy(-this.itemsPerRow);

                    return true;
                }

                if (keyData == Keys.Left)
                {
                    this.MoveBy(-1);

                    return true;
                }

                if (keyData == Keys.Right)
                {
                    this.MoveBy(1);

                    return true;
                }
            }

            // Enter picks the hovered tile exactly as a mouse release does.
            if (keyData == Keys.Return)
            {
                this.ConfirmSelection();

                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Moves the menu by the specified number of items.
        /// </summary>
        /// <param name="steps">The steps.</param>
        private void MoveBy(int steps)
        {
            if (this.items.Count == 0)
            {
                return;
            }

            // With nothing hovered, IndexOf gives -1. Right then lands on index 0 and Down on
            // index itemsPerRow - 1. The result is clamped to the list, so moves past either end
            // stop at the first or last entry.
            int index = this.items.IndexOf(this.hoverItem);
            index = Math.Max(Math.Min(index + steps, this.items.Count - 1), 0);
            this.hoverItem = this.items[index];

            Rectangle clientRect = this.ClientRectangle;
            clientRect.Offset(0, this.verticalScrollBar.Value);

            // The view scrolls only when the entry is not fully visible. Going up aligns its top
            // with the view. Going down aligns its bottom with the control's bottom edge, never
            // below zero.
            if (!clientRect.Contains(this.hoverItem.Bounds))
            {
                if (this.hoverItem.Bounds.Y < clientRect.Y)
                {
                    this.verticalScrollBar.Value = this.hoverItem.Bounds.Y;
                }
                else
                {
                    this.verticalScrollBar.Value = Math.Max(this.hoverItem.Bounds.Bottom - this.Height, 0);
                }
            }

            // Everything is repainted, because the previous hover area was not invalidated on its
            // own.
            this.Invalidate();
        }

        /// <summary>
        /// Processes a mouse wheel message.
        /// </summary>
        /// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        public void ProcessMouseWheel(MouseEventArgs e)
        {
            // Scrolling goes through the scroll bar's Value, so ValueChanged triggers the repaint.
            ControlUtils.DoSystemMouseWheelScroll(this.verticalScrollBar, e);
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseEnter" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.EventArgs" /> that contains the event data.</param>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            // This registers with the shared ScrollMessageFilter and is undone in OnMouseLeave.
            ScrollMessageFilter.Instance.EnterControl(this);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.verticalScrollBar = new System.Windows.Forms.VScrollBar();
            this.SuspendLayout();
            //// verticalScrollBar
            this.verticalScrollBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.verticalScrollBar.Location = new System.Drawing.Point(131, 0);
            this.verticalScrollBar.Name = "verticalScrollBar";
            this.verticalScrollBar.Size = new System.Drawing.Size(17, 148);
            this.verticalScrollBar.TabIndex = 0;
            this.verticalScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.verticalScrollBar_Scroll);
            this.verticalScrollBar.ValueChanged += new System.EventHandler(this.verticalScrollBar_ValueChanged);
            //// RibbonGalleryControl
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.verticalScrollBar);
            this.DoubleBuffered = true;
            this.Name = "RibbonGalleryControl";
            this.Size = new System.Drawing.Size(148, 148);
            this.ResumeLayout(false);
        }

        #endregion

        #endregion

        /// <summary>
        /// The components.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Gets or sets the vertical scrollbar.
        /// </summary>
        /// <value>The vertical scrollbar.</value>
        private System.Windows.Forms.VScrollBar verticalScrollBar;
    }
}
