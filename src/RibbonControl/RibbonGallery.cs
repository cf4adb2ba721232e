/*
 * A ribbon item that shows a paged strip of gallery items with up, down and drop-down buttons
 * beside it. Items come from Groups, which a data provider can refill each time it is read, and
 * UpdateLayout flattens the groups into one list and lays out only the current page as
 * RibbonGalleryItemInfo entries. Mouse handlers find the hovered entry or button from those
 * bounds; choosing an item raises the ribbon bar notification, the default action and ItemSelected
 * in that order. The drop-down button opens a sized RibbonGalleryControl pop-up, and a short
 * timestamp check keeps a click that closes that pop-up from reopening it.
 */
using GarreTix.Common;
using GarreTix.Common.Drawing;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace GarreTix.Ribbon.RibbonControl
{
  /// <summary>RibbonGallery is a RibbonItem that presents a gallery of items in the Ribbon.</summary>
  public class RibbonGallery : RibbonItem
  {
    public delegate void ItemSelectedEventHandler(object sender, ItemEventArgs e);

    /// <summary>What is the size of the items in the gallery.</summary>
    private int itemWidth = 80;
    private RibbonSpecialButton upButton = new RibbonSpecialButton();
    private RibbonSpecialButton downButton = new RibbonSpecialButton();
    private RibbonSpecialButton dropDownButton = new RibbonSpecialButton();
    private List<IRibbonHitControl> controls = new List<IRibbonHitControl>();
    private int dropDownItemWidth = 80;
    private int dropDownItemHeight = 60;
    private Size itemOffset = new Size(8, 8);
    private int padding = 2;
    private int galleryItemsCount = 4;
    private List<RibbonGalleryItemInfo> itemInfos = new List<RibbonGalleryItemInfo>();
    private List<RibbonGalleryGroup> groups = new List<RibbonGalleryGroup>();
    private Rectangle layoutCalculatedForBounds;
    private int layoutCalculayedForItems;
    private Point layoutCalculateForLocation;
    private float layoutCalculatedForDpi;
    private DateTime ownedDropDownClosedTime = DateTime.MinValue;
    private EnhancedDropDownControl dropDownControl;
    private IRibbonHitControl hoverItem;
    private int currentPage;
    private int loadedVersion;
    private IDynamicGalleryItemsProvider dataProvider;

    public event RibbonGallery.ItemSelectedEventHandler ItemSelected;

    /// <summary>
    /// Notifies the ribbon bar first, then runs DefaultAction if one is set, then raises
    /// ItemSelected. RibbonBar must therefore be set before any item is selected.
    /// </summary>
    protected void OnItemSelected(ItemEventArgs e)
    {
      this.RibbonBar.OnRibbonGalleryItemSelected(new RibbonGalleryEventArgs(this, e.Item));
      if (this.DefaultAction != null)
        this.DefaultAction(new ActionInput(this, e.Item));
      if (this.ItemSelected == null)
        return;
      this.ItemSelected(this, e);
    }

    protected RibbonGallery() => this.Initialize();

    /// <summary>
    /// Width is itemsPerPage slots of itemWidth+4 plus padding on both sides and 10 pixels; for
    /// example, 3 per page gives 3*84+4+10=266 wide, 40 high.
    /// </summary>
    public RibbonGallery(int itemsPerPage)
      : this()
    {
      this.Size = new Size(itemsPerPage * (this.itemWidth + 4) + this.padding * 2 + 10, 40);
    }

    /// <summary>
    /// Initialize wires this copy's own buttons to itself, while the handlers, groups list contents
    /// and provider come from the source gallery.
    /// </summary>
    public RibbonGallery(RibbonGallery ribbonGallery)
      : base(ribbonGallery)
    {
      this.Initialize();
      this.ItemSelected = ribbonGallery.ItemSelected;
      this.currentPage = ribbonGallery.currentPage;
      this.itemWidth = ribbonGallery.itemWidth;
      this.itemOffset = ribbonGallery.itemOffset;
      this.padding = ribbonGallery.padding;
      this.galleryItemsCount = ribbonGallery.galleryItemsCount;
      this.itemInfos = new List<RibbonGalleryItemInfo>(this.itemInfos);
      this.groups = new List<RibbonGalleryGroup>(ribbonGallery.groups);
      this.dataProvider = ribbonGallery.dataProvider;
      this.loadedVersion = ribbonGallery.loadedVersion;
      this.dropDownItemWidth = ribbonGallery.dropDownItemWidth;
      this.dropDownItemHeight = ribbonGallery.dropDownItemHeight;
    }

    /// <summary>
    /// Each button draws itself through a delegate back into this gallery and clicks into the
    /// paging or pop-up handlers. The list order matters to UpdateHoverInfo, which checks the
    /// buttons after the items.
    /// </summary>
    private void Initialize()
    {
      this.StretchVertically = true;
      this.downButton.Paint = (button, g) => this.DrawDownButton(button, g);
      this.upButton.Paint = (button, g) => this.DrawUpButton(button, g);
      this.dropDownButton.Paint = (button, g) => this.DrawDropDownButton(button, g);
      this.downButton.Click += this.DownButton_Click;
      this.upButton.Click += this.UpButton_Click;
      this.dropDownButton.Click += this.DropDownButton_Click;
      this.controls.Add(this.downButton);
      this.controls.Add(this.upButton);
      this.controls.Add(this.dropDownButton);
      this.UpdateButtons();
    }

    private void DropDownButton_Click(object sender, EventArgs e) => this.ClickDropDownButton();

    /// <summary>
    /// A click that arrives within 50 ms of the owned pop-up closing only refreshes the timestamp,
    /// so the click that dismissed the pop-up does not open it again at once.
    /// </summary>
    private void ClickDropDownButton()
    {
      if (this.ownedDropDownClosedTime != DateTime.MinValue && DateTime.Now.Subtract(this.ownedDropDownClosedTime).TotalMilliseconds < 50.0)
      {
        this.ownedDropDownClosedTime = DateTime.Now;
      }
      else
      {
        // Only one pop-up is kept; any previous one is disposed before a new one is built.
        if (this.dropDownControl != null)
        {
          this.dropDownControl.Dispose();
          this.dropDownControl = null;
        }
        Rectangle bounds = this.Bounds;
        Point screenLocation = this.PointToScreen(new Point(bounds.X, bounds.Bottom));
        // The pop-up is at least 300 pixels wide, or the gallery width plus 2 if that is larger.
        int dropDownWidth = Math.Max(bounds.Width + 2, 300);
        int availableWidth = dropDownWidth - 20;
        RibbonGalleryControl ribbonGalleryControl = new RibbonGalleryControl(this);
        // The pop-up column count is how many DropDownItemWidth+8 slots fit into the width left
        // after 20 pixels are taken off. That width is shared out evenly, less the 8-pixel gap.
        // Example: a 200-wide gallery gives a 300-wide pop-up and 280 usable pixels. With width
        // 80, floor(280/88)=3 columns, so each item is 280/3-8=85 wide. A wider item still gets
        // one column, the usable width less the gap.
        ribbonGalleryControl.ItemSize = new Size(availableWidth / Math.Max((int) Math.Floor(availableWidth / (float) (this.DropDownItemWidth + 8)), 1) - 8, this.DropDownItemHeight);
        this.dropDownControl = new EnhancedDropDownControl(ribbonGalleryControl);
        this.dropDownControl.Closed += this.DropDownControl_Closed;
        ribbonGalleryControl.Owner = this.dropDownControl;
        this.dropDownControl.Width = dropDownWidth;
        // The height is the row count times item height plus an 8-pixel gap, capped at two thirds
        // of the primary screen height; for example, 5 rows of 60-high items give 340 unless the
        // screen is shorter than 510.
        this.dropDownControl.Height = Math.Min(Screen.PrimaryScreen.Bounds.Height / 3 * 2, ribbonGalleryControl.CountGalleryRows(dropDownWidth) * (ribbonGalleryControl.ItemSize.Height + 8));
        Control dropDownParent = this.RibbonBar.GetDropDownParent();
        this.dropDownControl.Show(dropDownParent, new Rectangle(screenLocation.X, screenLocation.Y, 1, 1), true);
      }
    }

    /// <summary>
    /// Records when the pop-up closed so ClickDropDownButton can tell a dismissing click from a
    /// fresh one.
    /// </summary>
    private void DropDownControl_Closed(object sender, ToolStripDropDownClosedEventArgs e) => this.ownedDropDownClosedTime = DateTime.Now;

    /// <summary>
    /// Steps back one page but never below page 0, then refreshes button state and repaints.
    /// </summary>
    private void UpButton_Click(object sender, EventArgs e)
    {
      this.currentPage = Math.Max(this.currentPage - 1, 0);
      this.UpdateButtons();
      this.RibbonBar.Invalidate();
    }

    /// <summary>
    /// TotalPages is the index of the last page, so Down stays enabled only while a later page
    /// exists.
    /// </summary>
    private void UpdateButtons()
    {
      this.upButton.Enabled = this.currentPage > 0;
      this.downButton.Enabled = this.currentPage < this.TotalPages;
    }

    private void DownButton_Click(object sender, EventArgs e)
    {
      // Steps forward but never past the last page index.
      this.currentPage = Math.Min(this.currentPage + 1, this.TotalPages);
      this.UpdateButtons();
      this.RibbonBar.Invalidate();
    }

    /// <summary>
    /// The three button painters share one pattern: a 10x10 arrow centred in the button, greyed
    /// when the button is disabled.
    /// </summary>
    private void DrawDropDownButton(RibbonSpecialButton button, Graphics g)
    {
      Color color = this.dropDownButton.Enabled ? this.RibbonBar.Style.ItemForeColor : this.RibbonBar.Style.DisabledItemForeColor;
      Size size = new Size(10, 10);
      Rectangle bounds = this.dropDownButton.Bounds;
      Rectangle arrowBounds = DrawingUtils.GetBoundsWithinBounds(size, bounds, false, ContentAlignment.MiddleCenter);
      CommonShapes.DrawDropDownArrow(g, color, arrowBounds);
    }

    private void DrawDownButton(RibbonSpecialButton button, Graphics g)
    {
      Color color = this.downButton.Enabled ? this.RibbonBar.Style.ItemForeColor : this.RibbonBar.Style.DisabledItemForeColor;
      Size size = new Size(10, 10);
      Rectangle bounds = this.downButton.Bounds;
      Rectangle arrowBounds = DrawingUtils.GetBoundsWithinBounds(size, bounds, false, ContentAlignment.MiddleCenter);
      CommonShapes.DrawDownArrow(g, color, arrowBounds);
    }

    private void DrawUpButton(RibbonSpecialButton button, Graphics g)
    {
      Color color = this.upButton.Enabled ? this.RibbonBar.Style.ItemForeColor : this.RibbonBar.Style.DisabledItemForeColor;
      Size size = new Size(10, 10);
      Rectangle bounds = this.upButton.Bounds;
      Rectangle arrowBounds = DrawingUtils.GetBoundsWithinBounds(size, bounds, false, ContentAlignment.MiddleCenter);
      CommonShapes.DrawUpArrow(g, color, arrowBounds);
    }

    /// <summary>How many items in the gallery to render at a time.</summary>
    public int GalleryItemsCount
    {
      get => this.galleryItemsCount;
      // Resizes the gallery to fit the new count, keeping the height at 40 in both branches; only
      // the extra width differs, 35 when the current height is 40 or less and 25 otherwise.
      // Example: 4 items of width 80 with an 8-pixel offset and padding 2 give 4*88+4+35=391.
      set
      {
        this.galleryItemsCount = value;
        if (this.bounds.Height <= 40)
          this.Size = new Size(this.galleryItemsCount * (this.itemWidth + this.itemOffset.Width) + this.padding * 2 + 35, 40);
        else
          this.Size = new Size(this.galleryItemsCount * (this.itemWidth + this.itemOffset.Width) + this.padding * 2 + 25, 40);
        this.UpdateLayout();
      }
    }

    /// <summary>The groups of items contained within the gallery.</summary>
    public List<RibbonGalleryGroup> Groups
    {
      // With a provider set, every read replaces the groups with fresh data and passes
      // loadedVersion by reference, letting the provider record which version was loaded. Draw
      // compares that value with CurrentDataVersion.
      get
      {
        if (this.dataProvider != null)
          this.groups = this.dataProvider.GetData(ref this.loadedVersion);
        return this.groups;
      }
      set
      {
        this.groups = value;
        this.UpdateLayout();
      }
    }

    /// <summary>The data provider for this gallery.</summary>
    public IDynamicGalleryItemsProvider DataProvider
    {
      get => this.dataProvider;
      set => this.dataProvider = value;
    }

    /// <summary>The bounds of the gallery.</summary>
    /// <remarks>
    /// When the bounds are changed, the layout is recalculated to determine what items are now on the gallery.
    /// </remarks>
    public override Rectangle Bounds
    {
      get => base.Bounds;
      set
      {
        base.Bounds = value;
        this.UpdateLayout();
      }
    }

    /// <summary>
    /// Returns the zero-based index of the last page, not a count. Ten items at 4 per page give
    /// ceil(2.5)-1=2; null or empty Groups give 0, but groups that hold no items give -1.
    /// </summary>
    public int TotalPages
    {
      get
      {
        return this.Groups == null || this.Groups.Count == 0 ? 0 : (int) Math.Ceiling(this.Groups.Sum(x =>
        {
          List<IRibbonGalleryItem> items = x?.Items;
          return items == null ? 0 : items.Count;
        }) / (float) this.GalleryItemsCount) - 1;
      }
    }

    public int CurrentPage
    {
      get => this.currentPage;
      // Only the upper bound is clamped here; a negative value is kept and later moved to the last
      // page by UpdateLayout.
      set => this.currentPage = Math.Min(value, this.TotalPages);
    }

    /// <summary>Gets and sets the item width.</summary>
    public int ItemWidth
    {
      get => this.itemWidth;
      set
      {
        this.itemWidth = value;
        this.UpdateLayout();
      }
    }

    /// <summary>Gets the height of the items in the gallery.</summary>
    public int ItemHeight => this.Bounds.Height - this.padding * 2 - this.itemOffset.Height;

    /// <summary>Gets and sets the drop down item width.</summary>
    public int DropDownItemWidth
    {
      get => this.dropDownItemWidth;
      set => this.dropDownItemWidth = value;
    }

    /// <summary>Gets and sets the drop down item height.</summary>
    public int DropDownItemHeight
    {
      get => this.dropDownItemHeight;
      set => this.dropDownItemHeight = value;
    }

    public Size ItemOffset
    {
      get => this.itemOffset;
      set => this.itemOffset = value;
    }

    public int Padding
    {
      get => this.padding;
      set => this.padding = value;
    }

    /// <summary>
    /// The base layout runs first so that bounds is current before the buttons are placed.
    /// </summary>
    public override void CalculateLayout(Graphics g, PaintContext context)
    {
      base.CalculateLayout(g, context);
      // In a low gallery of 40 pixels or less, the drop-down button is a full-height 15-pixel
      // strip on the right, with up and down stacked in halves to its left.
      if (this.bounds.Height <= 40)
      {
        int y = this.bounds.Y;
        this.dropDownButton.Bounds = new Rectangle(this.bounds.Right - 15, y, 15, this.bounds.Bottom - y);
        int left = this.dropDownButton.Bounds.Left;
        int height = this.bounds.Height / 2;
        this.upButton.Bounds = new Rectangle(left - 15, y, 15, height);
        this.downButton.Bounds = new Rectangle(left - 15, this.upButton.Bounds.Bottom + 1, 15, height);
      }
      else
      {
        // In a taller gallery, the three buttons share one 15-pixel column in thirds; the
        // drop-down button takes whatever height is left, so a 61-high gallery gives 20, 20 and
        // 21.
        int y = this.bounds.Y;
        int x = this.bounds.Right - 15;
        int height = this.bounds.Height / 3;
        this.upButton.Bounds = new Rectangle(x, y, 15, height);
        this.downButton.Bounds = new Rectangle(x, y + this.bounds.Height / 3, 15, height);
        this.dropDownButton.Bounds = new Rectangle(x, y + this.bounds.Height / 3 * 2, 15, this.bounds.Bottom - this.downButton.Bounds.Bottom);
      }
      this.UpdateLayout();
    }

    /// <summary>
    /// A negative current page is moved to the last page, and layout stops if there are no pages.
    /// </summary>
    private void UpdateLayout()
    {
      if (this.currentPage < 0)
      {
        if (this.TotalPages < 0)
          return;
        this.currentPage = this.TotalPages;
      }
      List<RibbonGalleryGroup> groups = this.Groups;
      if (groups == null)
        return;
      Dictionary<IRibbonGalleryItem, RibbonGalleryItemInfo> previousInfos = new Dictionary<IRibbonGalleryItem, RibbonGalleryItemInfo>();
      // Info objects are reused by item, so an entry such as the hovered one keeps its identity
      // across layouts; only the first info found for an item is kept.
      lock (((ICollection) this.itemInfos).SyncRoot)
      {
        foreach (RibbonGalleryItemInfo itemInfo in this.itemInfos)
        {
          if (!previousInfos.ContainsKey(itemInfo.Item))
            previousInfos.Add(itemInfo.Item, itemInfo);
        }
        this.itemInfos.Clear();
        this.itemInfos.Capacity = groups.Count;
        int itemHeight = this.ItemHeight;
        int offsetX = 0;
        List<IRibbonGalleryItem> allItems = groups.Where(i => i != null).SelectMany(i => i.Items).ToList();
        // The page selects a window of the flattened item list; page 2 at 4 per page covers
        // indices 8 to 11, cut short at the end of the list.
        int firstIndex = Math.Max(this.currentPage * this.GalleryItemsCount, 0);
        for (int index = firstIndex; index < Math.Min(allItems.Count, firstIndex + this.GalleryItemsCount); ++index)
        {
          IRibbonGalleryItem item = allItems[index];
          RibbonGalleryItemInfo info = !previousInfos.ContainsKey(item) ? new RibbonGalleryItemInfo(item) : previousInfos[item];
          this.itemInfos.Add(info);
          // Items run left to right, starting half an offset inside the padding and stepping by
          // itemWidth plus the offset. With X=100, padding 2 and offset 8, the first starts at 106
          // and the second at 194.
          Rectangle itemBounds = new Rectangle(offsetX + this.Bounds.X + this.padding + this.itemOffset.Width / 2, this.Bounds.Y + this.padding + this.itemOffset.Height / 2, this.itemWidth, itemHeight);
          info.Bounds = itemBounds;
          offsetX += itemBounds.Width + this.itemOffset.Width;
        }
      }
      // This clamps the page again because the item count may have shrunk since the page was
      // chosen.
      this.currentPage = Math.Min(this.currentPage, this.TotalPages);
      this.UpdateButtons();
    }

    /// <summary>
    /// Rows needed when items of itemWidth are packed into width; 10 items at 80 wide in 300 pixels
    /// fit 3 per row, giving 4 rows.
    /// </summary>
    private int CountGalleryRows(int width)
    {
      int itemsPerRow = (int) Math.Floor(width / (float) this.itemWidth);
      int itemCount = 0;
      if (this.Groups != null)
        itemCount = this.Groups.Sum(x => x.Items.Count);
      return (int) Math.Ceiling(itemCount / (float) itemsPerRow);
    }

    public override void Draw(PaintEventArgs e, PaintContext context)
    {
      // When the provider reports a version other than the one last loaded, the layout is rebuilt
      // before painting.
      if (this.dataProvider != null && this.dataProvider.CurrentDataVersion != this.loadedVersion)
        this.UpdateLayout();
      Graphics graphics = e.Graphics;
      this.RibbonBar.Renderer.DrawGalleryBody(graphics, this.Bounds);
      _ = this.Groups;
      for (int index = 0; index < this.itemInfos.Count; ++index)
      {
        RibbonGalleryItemInfo itemInfo = this.itemInfos[index];
        // Reference comparison with hoverItem works because UpdateLayout reuses info objects, and
        // the highlight is grown by the item offset.
        if (itemInfo == this.hoverItem)
        {
          Rectangle bounds = Rectangle.Round(DrawingUtils.InflateRectangle(itemInfo.Bounds, this.itemOffset));
          this.RibbonBar.Renderer.DrawHoverItem(graphics, bounds);
        }
        itemInfo.Draw(e, this.RibbonBar.Style.ItemFont, this.RibbonBar);
      }
      this.downButton.Draw(e.Graphics, this.hoverItem == this.downButton);
      this.upButton.Draw(e.Graphics, this.hoverItem == this.upButton);
      this.dropDownButton.Draw(e.Graphics, this.hoverItem == this.dropDownButton);
      // The not-available overlay is painted last, on top of the items and buttons.
      if (!this.PermanentlyNotAvailable)
        return;
      this.RibbonBar.Renderer.DrawPermanentlyNotAvialable(graphics, this.Bounds);
    }

    /// <summary>
    /// When an item is hit, it is reported as selected and a floating group drop-down is closed.
    /// PerformClick is then called on whatever was hit, item or button.
    /// </summary>
    public override void MouseDown(MouseEventArgs e)
    {
      base.MouseDown(e);
      this.UpdateHoverInfo(e);
      IRibbonHitControl hoverItem = this.hoverItem;
      if (hoverItem != null)
      {
        if (hoverItem is RibbonGalleryItemInfo)
        {
          this.OnItemSelected(new ItemEventArgs(((RibbonGalleryItemInfo) hoverItem).Item));
          if (this.RibbonBarBody.IsFloating)
            this.RibbonBar.GroupDropDown.Close();
        }
        hoverItem.PerformClick();
      }
    }

    public override void MouseMove(MouseEventArgs e)
    {
      base.MouseMove(e);
      this.UpdateHoverInfo(e);
      this.Invalidate(false);
    }

    public override void MouseLeave()
    {
      base.MouseLeave();
      this.hoverItem = null;
    }

    /// <summary>
    /// Later matches replace earlier ones, so a button overlapping an item wins, and among items
    /// the last one containing the point wins.
    /// </summary>
    private void UpdateHoverInfo(MouseEventArgs e)
    {
      this.hoverItem = null;
      foreach (RibbonGalleryItemInfo itemInfo in this.itemInfos)
      {
        if (itemInfo.Contains(e.Location))
          this.hoverItem = itemInfo;
      }
      foreach (IRibbonHitControl control in this.controls)
      {
        if (control.Contains(e.Location))
          this.hoverItem = control;
      }
    }

    /// <summary>
    /// Gives outside callers the same selection path as clicking an item in the strip.
    /// </summary>
    internal void Select(RibbonGalleryItemInfo item) => this.OnItemSelected(new ItemEventArgs(item.Item));

    /// <summary>
    /// The default action of the gallery opens the drop-down pop-up.
    /// </summary>
    protected override void DoDefaultAction() => this.ClickDropDownButton();

    public override RibbonItem Clone() => new RibbonGallery(this);
  }
}
