/*
 * Draws the strip of tab headers and header buttons along the top of a ribbon bar and turns mouse
 * input on it into tab switches, button presses and menu switching, reading its items from the
 * owning RibbonBar's Content. Layout places left-aligned items from x = 0 and right-aligned items
 * against the right edge. It shrinks items when they overflow the width, then unions tab bounds
 * into context-group rectangles, which painting fills before drawing the headers. A tab header is
 * activated on mouse down and a header button is used on mouse up. While a drop-down menu is open,
 * a 100 ms timer replays the cursor position so hovering another tab header opens that tab's menu.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using GarreTix.Common.Drawing;
using GarreTix.Common.Gui.Scrollable;

namespace GarreTix.Ribbon.RibbonControl
{
  public class RibbonBarHeader : UserControl
  {
    /// <summary>
    /// Menu registered by OpenMenu; the timer clears it once it is null, disposed or hidden.
    /// </summary>
    private ToolStripDropDownMenu openMenu;
    /// <summary>
    /// Visible item under the pointer or null, kept by UpdateHoverInfo and cleared in OnMouseLeave.
    /// </summary>
    private RibbonHeaderItem hoverTab;
    /// <summary>
    /// Set only when hovering switches to another tab's menu, not by OpenMenu; cleared when the
    /// timer finds the menu gone.
    /// </summary>
    private RibbonTab tabWithOpenMenu;
    /// <summary>
    /// Written by every CalculateLayout(g, items, x) pass, so when right-aligned items exist their
    /// final pass decides it; when true, OnPaint draws separator lines between headers.
    /// </summary>
    private bool isSmallHeader;
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Started by OpenMenu and stopped by its own tick once the menu is gone.
    /// </summary>
    private Timer openMenuTimer = new Timer() { Interval = 100 };

    /// <summary>
    /// Gap in pixels added after each visible item during layout.
    /// </summary>
    private int tabOffsetX = 5;

    /// <summary>
    /// Items wider than this count as big, and only big items are shrunk when the header overflows.
    /// </summary>
    private int minimumTabWidth = 25;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public RibbonBar Owner
    {
      // Null until the control is hosted in a RibbonBar; OnPaint, UpdateLayout and CalculateLayout
      // return early then, but most other members dereference it directly.
      get { return Parent as RibbonBar; }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsMouseDown { get; private set; }


    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public RibbonHeaderButton PressedHeaderButton { get; private set; }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public RibbonHeaderItem HoverTab
    {
      get { return hoverTab; }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public RibbonTab TabWithOpenMenu
    {
      get { return tabWithOpenMenu; }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public RibbonTab ActiveTab
    {
      get { return Owner.ActiveTab; }
      set { Owner.ActiveTab = value; }
    }

    public RibbonBarHeader()
    {
      this.InitializeComponent();
      openMenuTimer.Tick += OpenMenuTimer_Tick;
      // Together with WS_EX_NOACTIVATE and the WM_MOUSEACTIVATE handling below, this keeps clicks
      // on the header from taking focus or activating the window.
      SetStyle(ControlStyles.Selectable, false);
    }

    protected override CreateParams CreateParams
    {
      get
      {
        CreateParams cp = base.CreateParams;
        cp.ExStyle |= 0x08000000; // Turn on WS_EX_NOACTIVATE
        return cp;
      }
    }

    protected override void WndProc(ref Message m)
    {
      if (m.Msg == 0x21)
      { // Suppress WM_MOUSEACTIVATE
        m.Result = (IntPtr)3; // MA_NOACTIVATE
        return;
      }
      base.WndProc(ref m);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      if (Owner == null)
      {
        return;
      }
      Graphics g = e.Graphics;

      g.SmoothingMode = SmoothingMode.AntiAlias;
      g.CompositingQuality = CompositingQuality.HighSpeed;
      g.PixelOffsetMode = PixelOffsetMode.HighSpeed;
      g.InterpolationMode = InterpolationMode.HighQualityBicubic;

      // Background colour follows whether the parent form is active.
      if (Owner.IsParentFormActive)
      {
        g.Clear(Owner.Style.HeaderBackgroundColor);
      }
      else
      {
        g.Clear(Owner.Style.InactiveHeaderBackgroundColor);
      }
      // Context-group fills go first so the renderer and the tab headers paint over them.
      this.DrawContextGroups(g);
      if (Owner.ActiveTab != null)
      {

        // The renderer gets the active tab header's bounds, or Rectangle.Empty when no tab is
        // active.
        Owner.Renderer.DrawRibbonHeader(g, Bounds, Owner.ActiveTab.Header.HeaderBounds);

      }
      else
      {
        Owner.Renderer.DrawRibbonHeader(g, Bounds, Rectangle.Empty);
      }
      // The separator is a semi-transparent white line at the right edge of each visible header,
      // drawn only while items are squeezed.
      using (Pen marker = new Pen(Color.FromArgb(100, Color.White), 1F))
      {

        foreach (RibbonHeaderItem item in Owner.Content.TabHeaders)
        {
          if (item.Visible)
          {
            item.DrawHeader(e);
            if (isSmallHeader)
            {
              g.DrawLine(marker, item.HeaderBounds.Right, item.HeaderBounds.Y + 2, item.HeaderBounds.Right, item.HeaderBounds.Bottom - 4);
            }
          }
        }
      }

    }

    private void DrawContextGroups(Graphics g)
    {
      using (SolidBrush gBrush = new SolidBrush(Owner.Style.ContextGroupBackgroundColor))
      {
        foreach (RibbonContextTabGroup group in Owner.Content.TabGroups.Where(x => x.Visible))
        {
          RectangleF bounds = group.Bounds;
          // Shifts the fill half a pixel up and left relative to the integer group bounds.
          bounds.Offset(-0.5f, -0.5f);
          g.FillRectangle(gBrush, bounds);
        }
      }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      IsMouseDown = true;
      // Hover is refreshed here because a press can arrive without a preceding move over the same
      // item.
      UpdateHoverInfo(e);
      if (hoverTab != null)
      {
        hoverTab.MouseMove(e);

        // Tab headers act at once on press, while a header button is only remembered and used in
        // OnMouseUp.
        if (hoverTab is RibbonTabHeader)
        {
          hoverTab.Use();
          Owner.NotifyUserTabSwitched();
        }
        else if (hoverTab is RibbonHeaderButton)
        {
          PressedHeaderButton = (RibbonHeaderButton)hoverTab;
        }
        Invalidate(hoverTab.HeaderBounds.InflateRectangle(2));
        // Update forces the invalidated area to repaint right away instead of waiting for the
        // message queue.
        Update();
      }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      // Hover tracking runs only with no button held, so during a drag hoverTab stays on the item
      // that was pressed.
      if (e.Button == MouseButtons.None)
      {
        RibbonHeaderItem lastTab = hoverTab;
        UpdateHoverInfo(e);
        if (lastTab != hoverTab)
        {
          if (lastTab != null)
          {
            lastTab.MouseLeave();
          }
          if (hoverTab != null)
          {
            hoverTab.MouseEnter();
          }
          if (lastTab != null) Invalidate(lastTab.HeaderBounds.InflateRectangle(2));
        }
        if (hoverTab != null)
        {
          hoverTab.MouseMove(e);
          this.Invalidate(hoverTab.HeaderBounds.InflateRectangle(2));
        }
      }

      // Runs for real moves and for the synthetic ones from the timer: while a menu is shown,
      // resting over a tab header opens that tab's menu.
      if (openMenu != null && openMenu.Visible && hoverTab is RibbonTabHeader)
      {
        tabWithOpenMenu = ((RibbonTabHeader)hoverTab).Tab;
        ((RibbonTabHeader)hoverTab).OpenMenu();
      }

    }

    public void OpenMenu(ToolStripDropDownMenu menu)
    {
      openMenu = menu;
      openMenuTimer.Start();
      this.Invalidate();
    }

    public void CloseMenu(ToolStripDropDownMenu menu)
    {
    }

    /// <summary>
    /// Once the menu is closed or disposed, the state is reset and the timer stops. Otherwise a
    /// button-less move at the cursor is replayed so OnMouseMove can switch menus.
    /// </summary>
    private void OpenMenuTimer_Tick(object sender, EventArgs e)
    {
      if (openMenu == null || openMenu.IsDisposed || openMenu.Visible == false)
      {
        tabWithOpenMenu = null;
        openMenu = null;
        openMenuTimer.Stop();
        this.Invalidate();
        return;
      }

      // Cursor.Position is in screen coordinates, so it is mapped to client coordinates before the
      // hit test.
      Point mouseLocation = this.PointToClient(Cursor.Position);
      if(this.ClientRectangle.Contains(mouseLocation))
      {
        this.OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, mouseLocation.X, mouseLocation.Y, 0));
      }
    }

    /// <summary>
    /// Repaints both the old and the new hover item, inflated by 4 pixels, only when the item under
    /// the point changes.
    /// </summary>
    private void UpdateHoverInfo(MouseEventArgs e)
    {
      RibbonHeaderItem item = hoverTab;
      hoverTab = GetHeaderItemAt(e.Location);
      if (item != hoverTab)
      {
        if (item != null)
        {
          this.Invalidate(Rectangle.Round(item.HeaderBounds).InflateRectangle(4));
        }
        if (hoverTab != null)
        {
          this.Invalidate(Rectangle.Round(hoverTab.HeaderBounds).InflateRectangle(4));
        }
      }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);

      IsMouseDown = false;
      // The pressed button is used on release even if the pointer has moved off it meanwhile.
      if (PressedHeaderButton != null)
      {
        PressedHeaderButton.Use();
        this.Invalidate(PressedHeaderButton.HeaderBounds);
        this.Update();
      }
      PressedHeaderButton = null;
    }

    protected override void OnMouseLeave(EventArgs e)
    {
      base.OnMouseLeave(e);
      if (hoverTab != null)
      {
        hoverTab.MouseLeave();
      }

      hoverTab = null;
      this.Invalidate();
      // Pairs with EnterControl in OnMouseEnter.
      ScrollMessageFilter.Instance.LeaveControl(Owner);
    }
    protected override void OnDoubleClick(EventArgs e)
    {
      base.OnDoubleClick(e);
      // Double-clicking a tab header that is not a page tab, away from its menu button, toggles
      // the bar's collapsed state.
      if (hoverTab is RibbonTabHeader && !((RibbonTabHeader)hoverTab).Tab.IsPageTab && !((RibbonTabHeader)hoverTab).MenuButtonHover)
      {
        Owner.IsCollapsed = !Owner.IsCollapsed;
      }
    }

    /// <summary>
    /// Returns the first visible item in TabHeaders order whose bounds contain the point, so with
    /// overlapping bounds the earlier item wins; returns null over empty space.
    /// </summary>
    private RibbonHeaderItem GetHeaderItemAt(Point point)
    {
      foreach (RibbonHeaderItem item in Owner.Content.TabHeaders)
      {
        if (item.Visible)
        {
          if (item.HeaderBounds.Contains(point))
          {
            return item;
          }
        }
      }
      return null;
    }

    protected override void OnResize(EventArgs e)
    {
      // Layout runs before base.OnResize, so Resize handlers already see the new header bounds.
      UpdateLayout();
      base.OnResize(e);
      this.Invalidate();
    }

    public void UpdateLayout()
    {
      if (Owner == null)
      {
        return;
      }
      // All groups are cleared, including those with no visible tabs, so a hidden group does not
      // keep a stale rectangle that DrawContextGroups would still fill.
      foreach (RibbonContextTabGroup group in Owner.Content.TabGroups)
      {
        group.Bounds = Rectangle.Empty;
      }
      // Measures with a screen Graphics (window handle zero), so layout does not depend on this
      // control's handle.
      using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
      {
        CalculateLayout(g);
      }
      Owner.NotifyLayoutChange();
    }

    private void CalculateLayout(Graphics g)
    {
      if (Owner == null)
      {
        return;
      }
      IEnumerable<RibbonHeaderItem> leftItems = Owner.Content.TabHeaders.Where(i => i.Alignment == RibbonHeaderItemAlignment.Left);
      CalculateLayout(g, leftItems, 0);

      List<RibbonHeaderItem> rightItems = Owner.Content.TabHeaders.Where(i => i.Alignment == RibbonHeaderItemAlignment.Right).ToList();
      if (rightItems.Count > 0)
      {
        // Right-aligned items are laid out twice. The first pass from 0 measures their total
        // width, including the trailing gap, and the second starts at Right minus that width.
        // Example: a right edge of 600 and a width of 120 gives a start of 480.
        int width = CalculateLayout(g, rightItems, 0);
        CalculateLayout(g, rightItems, this.ClientRectangle.Right - width);
      }

    }

    /// <summary>
    /// Lays out the visible items left to right from x and returns the x after the last item plus
    /// its gap. When that end exceeds the control width, it squeezes the items and sets
    /// isSmallHeader.
    /// </summary>
    private int CalculateLayout(Graphics g, IEnumerable<RibbonHeaderItem> items, int x)
    {
      int bigItemCount = 0;
      foreach (RibbonHeaderItem item in items)
      {
        if (item.Visible)
        {
          item.CalculateLayout(g, x);
          x += item.HeaderBounds.Width + tabOffsetX;
          if (item.HeaderBounds.Width > minimumTabWidth)
          {
            bigItemCount++;
          }
        }
      }

      // The comparison includes the starting x, so a right-aligned pass that starts far right can
      // overflow even if its items alone would fit.
      if (x > Width)
      {
        isSmallHeader = true;
        FitHeaderItemsToWidth(items, x, bigItemCount);
      }
      else
      {
        isSmallHeader = false;
      }
      CalculateContextGroupLayout(g, items);
      return x;
    }

    private void CalculateContextGroupLayout(Graphics g, IEnumerable<RibbonHeaderItem> items)
    {
      // Only groups of visible tabs in this item set are reset, so the union below starts fresh
      // for each pass.
      items.Where(x => x is RibbonTabHeader && ((RibbonTabHeader)x).Tab.ContextGroup != null && x.Visible).
        Select(x => ((RibbonTabHeader)x).Tab.ContextGroup).ToList().
        ForEach(x => x.Bounds = Rectangle.Empty);
      foreach (RibbonTabHeader item in items.Where(x => x.Visible).OfType<RibbonTabHeader>())
      {
        RibbonContextTabGroup group = item.Tab.ContextGroup;
        if (group != null)
        {
          // The first tab sets the group's bounds and later ones are unioned in, so a group spans
          // from its first to its last visible tab, including any tabs between them.
          if (group.Bounds.IsEmpty)
          {
            group.Bounds = item.HeaderBounds;
          }
          else
          {
            group.Bounds = Rectangle.Union(group.Bounds, item.HeaderBounds);
          }
        }
      }
    }

    /// <summary>
    /// Restarts from x = 0 and places items edge to edge. Example: Width 300 and four 90-wide big
    /// items give totalWidth 380 and minimumTotalWidth 300, so eachWidth is 20. Each item becomes
    /// 90 + 5 - 20 = 75 wide, at 0, 75, 150 and 225, ending at 300.
    /// </summary>
    private void FitHeaderItemsToWidth(IEnumerable<RibbonHeaderItem> items, int totalWidth, int visibleBigItemCount)
    {
      // The target never drops below minimumTabWidth per visible item, even when that exceeds the
      // control width.
      int minimumTotalWidth = Math.Max(this.Width, items.Count(i => i.Visible) * this.minimumTabWidth);

      int eachWidth = visibleBigItemCount > 0 ? (totalWidth - minimumTotalWidth) / visibleBigItemCount : 0;
      int x = 0;
      foreach (RibbonHeaderItem item in items)
      {
        if (item.Visible)
        {
          Rectangle bounds = item.HeaderBounds;
          bounds.X = x;
          if (item.HeaderBounds.Width > this.minimumTabWidth)
          {
            // Items are packed without the gap here, so the gap is folded back into the width
            // before the shrink is taken off.
            bounds.Width += this.tabOffsetX - eachWidth;
          }
          item.HeaderBounds = bounds;
          x += bounds.Width;
        }
      }
    }
    protected override void OnMouseEnter(EventArgs e)
    {
      base.OnMouseEnter(e);
      // Registers the owner with the scroll message filter; OnMouseLeave undoes it.
      ScrollMessageFilter.Instance.EnterControl(this.Owner);
    }



    #region Component Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      if (disposing)
      {
        // The timer is created in the field initializer rather than through components, so it is
        // disposed separately.
        openMenuTimer.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
            this.SuspendLayout();
            // 
            // RibbonBarHeader
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "RibbonBarHeader";
            this.Size = new System.Drawing.Size(225, 231);
            this.ResumeLayout(false);

    }
    #endregion

  }
}
