/*
 * Hosts a ribbon: a header strip docked at the top, a body that fills the rest and shows the
 * active tab, and a hidden text box that receives key presses while shortcut hints are shown.
 * Tabs, header items and context tab groups live in the shared Content lists. Adding a tab
 * registers its items' shortcut keys, and setting ActiveTab rebuilds an index of the state
 * updaters for that tab's items, which NotifyChangeEvent then drives. Dropdowns, group dropdowns
 * and a floating ribbon are shown as popups that nest inside each other, and page tabs are shown
 * as full-size panels laid over the parent form below the header. The size metrics are scaled in
 * place by ZoomControl and read elsewhere when laying out.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using GarreTix.Common.Gui.Resizing;
using GarreTix.Common.Gui.Scrollable;
using GarreTix.Common.Gui.Utils;
using GarreTix.Ribbon.RibbonControl.ShortcutKeys;
using GarreTix.Ribbon.RibbonForms;
using Timer = System.Windows.Forms.Timer;

namespace GarreTix.Ribbon.RibbonControl {
    public partial class RibbonBar : UserControl, IGlobalScrollable, IZoomable {
        /// <summary>
        /// Each On* method below raises its event with this bar as the sender; the null-conditional
        /// invoke makes raising an event that has no subscribers a no-op.
        /// </summary>
        public new event RibbonMenuItemClickEventHandler RibbonMenuItemClick;
        internal virtual void OnRibbonMenuItemClick(RibbonMenuItemEventArgs e) {
            RibbonMenuItemClick?.Invoke(this, e);
        }

        public event RibbonButtonClickedEventHandler RibbonButtonClicked;
        internal void OnRibbonButtonClicked(RibbonButtonEventArgs e) {
            RibbonButtonClicked?.Invoke(this, e);
        }

        public event RibbonCheckBoxCheckedEventHandler RibbonCheckBoxChecked;
        internal void OnRibbonCheckBoxChecked(RibbonCheckBoxEventArgs e) {
            RibbonCheckBoxChecked?.Invoke(this, e);
        }

        public event RibbonGalleryItemSelectedEventHandler RibbonGalleryItemSelected;
        internal void OnRibbonGalleryItemSelected(RibbonGalleryEventArgs e) {
            RibbonGalleryItemSelected?.Invoke(this, e);
        }

        public event OnRibbonItemTextChangedEventHandler RibbonItemTextChanged;
        internal void OnRibbonItemTextChanged(RibbonTextItemEventArgs e) {
            RibbonItemTextChanged?.Invoke(this, e);
        }

        public event OnRibbonItemTextConfirmedEventHandler RibbonItemTextConfirmed;
        internal void OnRibbonItemTextConfirmed(RibbonTextItemEventArgs e) {
            RibbonItemTextConfirmed?.Invoke(this, e);
        }

        public event OnOnRibbonItemValueChangedHander RibbonItemValueChanged;
        internal void OnRibbonItemValueChanged(RibbonNumericItemEventArgs e) {
            RibbonItemValueChanged?.Invoke(this, e);
        }

        public event OnRibbonItemChoiceChangedEventHandler RibbonItemChoiceChanged;
        internal void OnRibbonItemChoiceChanged(RibbonItemChoiceEventArgs e) {
            RibbonItemChoiceChanged?.Invoke(this, e);
        }


        public event DialogOpenEventHandler DialogOpen;
        internal void OnDialogOpen(RibbonGroupEventArgs e) {
            DialogOpen?.Invoke(this, e);
        }

        public event TabSwitchedEventHandler TabSwitched;
        /// <summary>
        /// Raised by the ActiveTab setter on every assignment, including one that keeps the same
        /// tab or sets null.
        /// </summary>
        protected void OnTabSwitched(RibbonTabEventArgs e) {
            TabSwitched?.Invoke(this, e);
        }


        public event TabSwitchedEventHandler UserTabSwitched;
        /// <summary>
        /// Raised only through NotifyUserTabSwitched, which SelectPreviousTab and SelectNextTab
        /// call after they change the tab, so it tells their switches apart from plain ActiveTab
        /// assignments.
        /// </summary>
        protected void OnUserTabSwitched(RibbonTabEventArgs e) {
            UserTabSwitched?.Invoke(this, e);
        }

        public event EventHandler LayoutChanged;
        protected void OnLayoutChanged(EventArgs e) {
            LayoutChanged?.Invoke(this, e);
        }

        public event EventHandler DefaultContextChanged;
        /// <summary>
        /// Raised by the DefaultContext setter only when the new value is a different reference
        /// from the stored one.
        /// </summary>
        protected void OnDefaultContextChanged(EventArgs e) {
            DefaultContextChanged?.Invoke(this, e);
        }

        public delegate void RibbonMenuItemClickEventHandler(object sender, RibbonMenuItemEventArgs e);

        public delegate void RibbonButtonClickedEventHandler(object sender, RibbonButtonEventArgs e);

        public delegate void RibbonCheckBoxCheckedEventHandler(object sender, RibbonCheckBoxEventArgs e);

        public delegate void RibbonGalleryItemSelectedEventHandler(object sender, RibbonGalleryEventArgs e);

        public delegate void OnRibbonItemTextChangedEventHandler(object sender, RibbonTextItemEventArgs e);
        public delegate void OnRibbonItemTextConfirmedEventHandler(object sender, RibbonTextItemEventArgs e);

        public delegate void OnOnRibbonItemValueChangedHander(object sender, RibbonNumericItemEventArgs e);

        public delegate void OnRibbonItemChoiceChangedEventHandler(object sender, RibbonItemChoiceEventArgs e);

        public delegate void DialogOpenEventHandler(object sender, RibbonGroupEventArgs e);

        public delegate void TabSwitchedEventHandler(object sender, RibbonTabEventArgs e);


        #region Ribbon properties

        /// <summary>
        /// Holds the Tabs, TabHeaders and TabGroups lists that every building, search and
        /// tab-switching method in this class walks.
        /// </summary>
        private RibbonContent content = new RibbonContent();

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RibbonContent Content {
            get => content;
            // Only swaps the reference; shortcut keys, state updaters and layout are not rebuilt
            // by this setter.
            set => content = value;
        }

        /// <summary>
        /// Style is read through this renderer, so assigning a different Renderer also changes
        /// Style.
        /// </summary>
        private RibbonRenderer renderer = new FlatRibbonRenderer();

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RibbonRenderer Renderer {
            get => renderer;
            set => renderer = value;
        }

        public RibbonStyle Style {
            get => renderer.Style;
        }

        #region Size properties

        /// <summary>
        /// The factor last passed to ZoomControl; the RibbonType setter multiplies its base height
        /// by it. Setting Zoom directly stores the number without rescaling any size.
        /// </summary>
        private float zoom = 1.0f;

        public float Zoom {
            get => zoom;
            set => zoom = value;
        }

        /// <summary>
        /// These sizes hold already-scaled values: ZoomControl multiplies them in place, so zooms
        /// compound. Applying 1.5 twice turns 23 into 34 (34.5 truncated) and then into 51.
        /// </summary>
        private int tabHeaderSize = 23;

        public int TabHeaderSize {
            get => tabHeaderSize;
            set => tabHeaderSize = value;
        }

        private int menuItemHeight = 20;

        public int MenuItemHeight {
            get => menuItemHeight;
            set => menuItemHeight = value;
        }

        private Padding tabPadding = new Padding(4);

        public Padding TabPadding {
            get => tabPadding;
            set => tabPadding = value;
        }

        /// <summary>
        /// Also overwritten with an unscaled preset by the RibbonType setter.
        /// </summary>
        private Size smallIconSize = new Size(16, 16);

        public Size SmallIconSize {
            get => smallIconSize;
            set => smallIconSize = value;
        }

        private Size largeIconSize = new Size(32, 32);

        public Size LargeIconSize {
            get => largeIconSize;
            set => largeIconSize = value;
        }

        private Size thumbnailIconSize = new Size(80, 80);

        public Size ThumbnailIconSize {
            get => thumbnailIconSize;
            set => thumbnailIconSize = value;
        }

        private Size tabIconSize = new Size(16, 16);

        public Size TabIconSize {
            get => tabIconSize;
            set => tabIconSize = value;
        }

        private int textBoxHeight = 20;

        public int TextBoxHeight {
            get => textBoxHeight;
            set => textBoxHeight = value;
        }

        private int dropDownButtonSize = 10;


        public int DropDownButtonSize {
            get => dropDownButtonSize;
            set => dropDownButtonSize = value;
        }

        private int groupPadding = 2;

        public int GroupPadding {
            get => groupPadding;
            set => groupPadding = value;
        }

        private int groupHeaderHeight = 18;

        public int GroupHeaderHeight {
            get => groupHeaderHeight;
            set => groupHeaderHeight = value;
        }

        private int horizontalItemOffset = 4;

        public int HorizontalItemOffset {
            get => horizontalItemOffset;
            set => horizontalItemOffset = value;
        }

        private int verticalItemOffset = 1;

        public int VerticalItemOffset {
            get => verticalItemOffset;
            set => verticalItemOffset = value;
        }
        #endregion
        #region Floating ribbon

        /// <summary>
        /// Set when the floating ribbon popup closes; it stays at DateTime.MinValue until the first
        /// close.
        /// </summary>
        public DateTime OwnedFloatingRibbonClosedTime { get; private set; }

        /// <summary>
        /// True only while a floating ribbon exists and is showing; its Closed handler drops the
        /// reference, so this turns false once it has closed.
        /// </summary>
        public bool IsDisplayedFloatingRibbon => ownedFloatingRibbon != null && ownedFloatingRibbon.Visible;

        #endregion


        /// <summary>
        /// The popup made by ShowFloatingRibbonTab. While it exists it becomes the parent for group
        /// dropdowns and, when no group dropdown is open, for ordinary dropdowns.
        /// </summary>
        private EnhancedDropDownControl ownedFloatingRibbon;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RibbonHeaderItem HoverTab => header.HoverTab;

        /// <summary>
        /// Updated whenever ActiveTab settles on a tab that is not a page tab, null included, so
        /// ClosePage() has a tab to go back to.
        /// </summary>
        private RibbonTab lastNonPageTab;
        private RibbonTab activeTab;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RibbonTab ActiveTab {
            get => activeTab;
            // Order matters: an open page is closed first, the state-updater index is rebuilt only
            // on a real change, a hidden tab is swapped for a visible one, and then the page is
            // shown or the tab remembered. Assigning the page tab that is already active closes
            // its page and shows it again in the later step.
            set {
                if (activeTab != null && activeTab.IsPageTab) {
                    ClosePage(activeTab);
                }

                if (ActiveTab != value) {
                    activeTab = value;
                    UpdateActiveStateUpdaters();
                    // A null change event makes NotifyChangeEvent run every updater in the fresh
                    // index with the default context, so the new tab's items take their state at
                    // once.
                    NotifyChangeEvent(null, DefaultContext);
                }

                // A hidden tab is never left active; the first visible tab, or none, takes its
                // place, and the state updaters are rebuilt for it.
                if (activeTab != null && !activeTab.Visible) {
                    // The replacement may be any visible tab, including a page tab, whose page is
                    // then shown below; with no visible tab the bar ends with none active.
                    activeTab = Content.Tabs.FirstOrDefault(x => x != null && x.Visible);
                    UpdateActiveStateUpdaters();
                    NotifyChangeEvent(null, DefaultContext);
                }

                if (activeTab != null && activeTab.IsPageTab) {
                    ShowPage(activeTab);
                } else {
                    lastNonPageTab = activeTab;
                }

                // TabSwitched is raised before the body gets the tab, so handlers see the final
                // activeTab while the body still shows the old one.
                OnTabSwitched(new RibbonTabEventArgs(activeTab));

                header.Invalidate();
                // Setting this last makes the body show the tab chosen after the hidden-tab
                // fallback, not the value that was assigned.
                body.Tab = activeTab;
            }
        }

        public bool ShowPermanentlyNotAvailableFeatures { get; set; }

        public RibbonItem ContextItem { get; set; }

        private bool isCollapsed;

        public bool IsCollapsed {
            get => isCollapsed;
            // Collapsing shrinks the bar to the header strip through UpdateSize. Expanding also
            // closes any floating ribbon and sets the active tab's Owner back to the body.
            set {
                isCollapsed = value;
                UpdateSize();
                Invalidate();
                if (!isCollapsed && ownedFloatingRibbon != null) {
                    ownedFloatingRibbon.Close();
                    ActiveTab.Owner = body;
                }
            }
        }

        public RibbonBarHeader Header => header;

        public RibbonBarBody Body {
            get => body;
            set => body = value;
        }

        /// <summary>
        /// Passed as the context to NotifyChangeEvent whenever the active tab changes or a floating
        /// ribbon is shown.
        /// </summary>
        private object defaultContext;

        public object DefaultContext {
            get => defaultContext;
            set {
                if (defaultContext != value) {
                    defaultContext = value;
                    OnDefaultContextChanged(EventArgs.Empty);
                }
            }
        }

        private bool allowTabMenus = true;

        public bool AllowTabMenus {
            get => allowTabMenus;
            set => allowTabMenus = value;
        }

        private bool showCollapseButton = true;

        public bool ShowCollapseButton {
            get => showCollapseButton;
            set => showCollapseButton = value;
        }

        private bool showSimpleIcons;

        public bool ShowSimpleIcons {
            get => showSimpleIcons;
            set => showSimpleIcons = value;
        }

        private bool isTitleBarRibbon;
        public bool IsTitleBarRibbon { get => isTitleBarRibbon;
            set => isTitleBarRibbon = value;
        }

        public bool IsFloating { get; set; }

        #region Size of ribbon

        private RibbonType ribbonType;

        public RibbonType RibbonType {
            get => ribbonType;
            // Overwrites base height, group padding, small icon size and tab padding with unscaled
            // presets, then scales only the height by zoom. Compacted at zoom 1.5 gives fullHeight
            // 82 (55 × 1.5 = 82.5 truncated), while smallIconSize stays 20×20. Other RibbonType
            // values only recompute fullHeight. The bar's own Height changes on the next
            // UpdateLayout.
            set {
                ribbonType = value;
                switch (ribbonType) {
                    case RibbonType.Large:
                        basicFullHeight = 115;
                        groupPadding = 2;
                        smallIconSize = new Size(16, 16);
                        tabPadding = new Padding(4);
                        break;
                    case RibbonType.Compacted:
                        basicFullHeight = 55;
                        groupPadding = 2;
                        smallIconSize = new Size(20, 20);
                        tabPadding = new Padding(0);
                        break;
                }

                fullHeight = (int)(basicFullHeight * zoom);
            }
        }

        /// <summary>
        /// The unscaled height; ZoomControl and the RibbonType setter derive fullHeight from it, so
        /// a value written to FullHeight is replaced on the next zoom or type change.
        /// </summary>
        private int basicFullHeight = 115;

        public int BasicFullHeight {
            get => basicFullHeight;
            set => basicFullHeight = value;
        }

        private int fullHeight = 115;

        public int FullHeight {
            get => fullHeight;
            set => fullHeight = value;
        }

        /// <summary>
        /// The unscaled height that ZoomControl scales into floatingGroupHeight.
        /// </summary>
        private int basicFloatingGroupHeight = 85;

        public int BasicFloatingGroupHeight {
            get => basicFloatingGroupHeight;
            set => basicFloatingGroupHeight = value;
        }

        private int floatingGroupHeight = 85;

        public int FloatingGroupHeight {
            get => floatingGroupHeight;
            set => floatingGroupHeight = value;
        }


        #endregion

        #endregion

        #region Shortcuts

        /// <summary>
        /// Maps a key combination to the first item registered with it; later items carrying the
        /// same keys are skipped, so each combination triggers one item.
        /// </summary>
        private Dictionary<Keys, RibbonItem> registeredShortcutKeys = new Dictionary<Keys, RibbonItem>();

        #endregion

        #region Stateupdate

        /// <summary>
        /// activeStateUpdatables maps each change event to the items of the active tab that listen
        /// to it. It is rebuilt from scratch by UpdateActiveStateUpdaters, and an item appears once
        /// per updater listening to an event.
        /// </summary>
        private HashSet<RibbonItem> registeredStateUpdatables = new HashSet<RibbonItem>();
        private Dictionary<IStateChangingEvent, List<RibbonItem>> activeStateUpdatables = new Dictionary<IStateChangingEvent, List<RibbonItem>>();
        #endregion
        
        public RibbonBar() {
            // Dock is set before InitializeComponent, and the shortcut manager is built after it
            // so the child controls exist when it receives this bar.
            Dock = DockStyle.Top;
            InitializeComponent();
            shortcutKeysManager = new ShortcutKeysManager(this);
            // Not being selectable keeps the bar itself from taking focus, so the key listener
            // text box stays the place where hint keys arrive.
            SetStyle(ControlStyles.Selectable, false);
        }

        #region Overriden methods

        /// <summary>
        /// Adds one extended window style bit by OR, so every style the base class sets is kept.
        /// </summary>
        protected override CreateParams CreateParams {
            get {
                var result = base.CreateParams;
                result.ExStyle |= 0x08000000;
                return result;
            }
        }

        /// <summary>
        /// One window message number is answered with a fixed result and not passed to the base
        /// class; every other message takes the normal path.
        /// </summary>
        protected override void WndProc(ref Message m) {
            if (m.Msg == 0x0021) {
                m.Result = new IntPtr(3);
                return;
            }

            base.WndProc(ref m);
        }

        #endregion

        #region Building methods

        /// <summary>
        /// The header item is owned by the header control and appended to TabHeaders; no layout
        /// update or repaint is made here.
        /// </summary>
        public RibbonHeaderItem AddHeaderItem(RibbonHeaderItem item) {
            item.Owner = header;
            Content.TabHeaders.Add(item);
            return item;
        }

        /// <summary>
        /// activeTab is cleared only when no tabs remain, and the field is written directly, so no
        /// event fires, no page closes and the body keeps its tab.
        /// </summary>
        public RibbonHeaderItem RemoveHeaderItem(RibbonHeaderItem item) {
            item.Owner = null;
            Content.TabHeaders.Remove(item);
            if (Content.Tabs.Count == 0)
                activeTab = null;
            return item;
        }

        /// <summary>
        /// The subscription makes every later visibility change of the group relayout the bar and
        /// check the active tab.
        /// </summary>
        public void AddContextGroup(RibbonContextTabGroup group) {
            group.Owner = this;
            Content.TabGroups.Add(group);
            group.VisibilityChanged += ContextTabGroup_VisibilityChanged;
        }

        /// <summary>
        /// Relays out and repaints because a shown or hidden group changes the header. If the
        /// active tab is now hidden, the first non-page tab is chosen without a visibility filter;
        /// the ActiveTab setter then swaps a hidden choice for the first visible tab.
        /// </summary>
        private void ContextTabGroup_VisibilityChanged(object sender, EventArgs e) {
            OnLayoutChanged(EventArgs.Empty);
            UpdateLayout();
            header.Invalidate();
            if (ActiveTab != null && !ActiveTab.Visible) {
                ActiveTab = Content.Tabs.Where(x => !x.IsPageTab).FirstOrDefault();
            }
        }

        public void RegisterShortcutKeys(RibbonItem item) {
            // Keys.None is ignored and an already taken combination is left with its first item,
            // so registering never throws on a duplicate.
            if (item.ShortcutKeys != Keys.None && !registeredShortcutKeys.ContainsKey(item.ShortcutKeys))
                registeredShortcutKeys.Add(item.ShortcutKeys, item);
        }

        /// <summary>
        /// The key is removed only when this item owns it, so unregistering a duplicate item keeps
        /// the first item's binding.
        /// </summary>
        public void UnregisterShortcutKeys(RibbonItem item) {
            // Compares by reference to the stored item before removing.
            if (item.ShortcutKeys != Keys.None && registeredShortcutKeys.ContainsKey(item.ShortcutKeys) && registeredShortcutKeys[item.ShortcutKeys] == item)
                registeredShortcutKeys.Remove(item.ShortcutKeys);
        }

        public RibbonTab AddTab(RibbonTab tab) {
            // The first non-page tab added becomes active before it joins Content.Tabs; because
            // the setter's hidden-tab fallback searches Content.Tabs, a hidden first tab is
            // replaced only by a tab already added, or by none.
            if (activeTab == null && !tab.IsPageTab) {
                ActiveTab = tab;
            }

            // The tab is given the body as Owner only after it has been made active.
            tab.Owner = body;
            Content.Tabs.Add(tab);
            Content.TabHeaders.Add(tab.Header);

            header.UpdateLayout();

            // Only items placed directly in groups are registered; subitems of dropdown buttons
            // are not.
            foreach (RibbonGroup group in tab.Groups) {
                foreach (RibbonItem item in group.Items) {
                    RegisterShortcutKeys(item);
                }
            }

            return tab;
        }

        /// <summary>
        /// Mirrors AddTab: the tab leaves both lists, the header relays out and its items' keys are
        /// released. activeTab is cleared only when the list becomes empty; removing the active tab
        /// while others remain leaves the field as it is.
        /// </summary>
        public RibbonTab RemoveTab(RibbonTab tab) {
            tab.Owner = null;
            Content.Tabs.Remove(tab);
            Content.TabHeaders.Remove(tab.Header);
            if (Content.Tabs.Count == 0)
                activeTab = null;

            header.UpdateLayout();

            foreach (RibbonGroup group in tab.Groups) {
                foreach (RibbonItem item in group.Items) {
                    UnregisterShortcutKeys(item);
                }
            }

            return tab;
        }


        #endregion

        #region Painting

        /// <summary>
        /// Traces the ribbon outline: down the right edge, along the bottom, up the left edge to
        /// the header's bottom, then around the active tab with rounded corners and back along the
        /// header's bottom to its right end. roundWidth is clamped to the tab's shorter side: a
        /// 60×20 tab with roundWidth 30 takes the height branch and uses 20. The caller owns the
        /// returned path.
        /// </summary>
        public GraphicsPath GetRibbonPath(RectangleF ribbonBounds, RectangleF headerBounds, RectangleF activeTabBounds, int roundWidth) {
            if (activeTabBounds.Width < activeTabBounds.Height) {
                if (activeTabBounds.Width < roundWidth)
                    roundWidth = (int)activeTabBounds.Width;
            } else if (activeTabBounds.Height < roundWidth)
                roundWidth = (int)activeTabBounds.Height;

            GraphicsPath result = new GraphicsPath();

            result.AddLine(ribbonBounds.Right, headerBounds.Bottom, ribbonBounds.Right, ribbonBounds.Bottom);
            result.AddLine(ribbonBounds.Right, ribbonBounds.Bottom, ribbonBounds.X, ribbonBounds.Bottom);
            result.AddLine(ribbonBounds.X, ribbonBounds.Bottom, ribbonBounds.X, headerBounds.Bottom);
            // The stretch of header bottom left of the tab is added only when the tab's flared
            // corner begins right of x = 0.
            if (activeTabBounds.X - roundWidth / 2 > 0)
                result.AddLine(headerBounds.X, headerBounds.Bottom, activeTabBounds.X - roundWidth / 2, headerBounds.Bottom);
            // The two bottom arcs sit outside the tab and flare it into the header line; the two
            // top arcs sit inside its top corners. roundWidth / 2 is integer division, so an odd
            // width drops half a pixel.
            result.AddArc(new RectangleF(activeTabBounds.Left - roundWidth, activeTabBounds.Bottom - roundWidth, roundWidth, roundWidth), 0, 90);
            result.AddLine(new PointF(activeTabBounds.Left, activeTabBounds.Bottom - roundWidth / 2), new PointF(activeTabBounds.Left, activeTabBounds.Top + roundWidth / 2));
            result.AddArc(new RectangleF(activeTabBounds.Left, activeTabBounds.Top, roundWidth, roundWidth), 180, 90);
            result.AddLine(new PointF(activeTabBounds.Left + roundWidth / 2, activeTabBounds.Top), new PointF(activeTabBounds.Right - roundWidth / 2, activeTabBounds.Top));
            result.AddArc(new RectangleF(activeTabBounds.Right - roundWidth, activeTabBounds.Top, roundWidth, roundWidth), 270, 90);
            result.AddLine(new PointF(activeTabBounds.Right, activeTabBounds.Top + roundWidth / 2), new PointF(activeTabBounds.Right, activeTabBounds.Bottom - roundWidth / 2));
            result.AddArc(new RectangleF(activeTabBounds.Right, activeTabBounds.Bottom - roundWidth, roundWidth, roundWidth), 90, 90);
            // The stretch right of the tab is added only when the flared corner ends before the
            // header's right edge.
            if (activeTabBounds.Right + roundWidth / 2 < headerBounds.Right)
                result.AddLine(activeTabBounds.Right + roundWidth / 2, activeTabBounds.Bottom, headerBounds.Right, headerBounds.Bottom);

            return result;
        }

        #endregion

        #region Event Handlers

        private void RibbonBar_Resize(object sender, EventArgs e) {
            UpdateLayout();
        }

        /// <summary>
        /// Size is updated first so the header and body lay out against the new height, and all
        /// three controls are repainted afterwards.
        /// </summary>
        public void UpdateLayout() {
            UpdateSize();
            Header.UpdateLayout();
            Body.UpdateLayout();
            Invalidate();
            header.Invalidate();
            body.Invalidate();
        }

        /// <summary>
        /// A collapsed bar is exactly one tab header tall, leaving only the header visible;
        /// otherwise it takes the zoomed full height.
        /// </summary>
        private void UpdateSize() {

            if (isCollapsed) {
                Height = tabHeaderSize;
                return;
            }

            Height = FullHeight;

        }

        private void RibbonBar_DoubleClick(object sender, EventArgs e) {
            
        }

        #endregion

        /// <summary>
        /// base.OnResize raises Resize, so RibbonBar_Resize has run UpdateLayout before this extra
        /// repaint is queued.
        /// </summary>
        protected override void OnResize(EventArgs e) {
            base.OnResize(e);
            Invalidate();
        }

        #region Dropdown functionality

        public ToolStripControlHost DropDownHost { get; private set; }

        public EnhancedDropDownControl DropDown { get; private set; }

        /// <summary>
        /// Only panels that are controls are shown. A request for the same button that comes less
        /// than 50 ms after that button's dropdown closed is dropped, so a click that closes the
        /// dropdown on its own button does not reopen it at once. The guard then forgets the old
        /// dropdown so the next request opens normally.
        /// </summary>
        public void ShowDropDown(IDropDownPanel panel, Point location, ToolStripDropDownDirection direction = ToolStripDropDownDirection.BelowLeft, bool screenLocation = false) {

            if (!(panel is Control control)) {
                return;
            }

            // Only one dropdown is open at a time; the old one is closed before the guard and the
            // new popup.
            if (DropDown != null) {
                DropDown.Close(ToolStripDropDownCloseReason.AppFocusChange);
            }

            if (lastDropDownControl is EnhancedDropDownControl lastDropDown
                && lastDropDown.Content is IDropDownPanel lastPanel
                && lastPanel.Button == panel.Button
                && ownedDropDownClosedTime != DateTime.MinValue
                && DateTime.Now.Subtract(ownedDropDownClosedTime).TotalMilliseconds < 50) {
                lastDropDownControl = null;
                ownedDropDownClosedTime = DateTime.Now;
                return;
            }

            // The panel is laid out and given the popup as its Owner before being shown.
            panel.DoLayout();
            DropDown = new EnhancedDropDownControl(control);
            panel.Owner = DropDown;

            DropDown.Closed += DropDown_Closed;
            // The parent comes from GetDropDownParent, so a dropdown opened inside a group
            // dropdown or the floating ribbon nests in it; the zero-size rectangle only fixes the
            // anchor point.
            DropDown.Show(GetDropDownParent(), new Rectangle(location.X, location.Y, 0, 0), screenLocation);
        }

        /// <summary>
        /// DateTime.MinValue means no dropdown has closed yet, which the reopen guard in
        /// ShowDropDown checks.
        /// </summary>
        private DateTime ownedDropDownClosedTime;
        private object lastDropDownControl;

        /// <summary>
        /// The close time and the closed popup are stored before the references are dropped,
        /// because ShowDropDown's guard reads them.
        /// </summary>
        private void DropDown_Closed(object sender, ToolStripDropDownClosedEventArgs e) {
            ownedDropDownClosedTime = DateTime.Now;
            lastDropDownControl = sender;
            DisposeDropDown();
        }
        /// <summary>
        /// Unsubscribes and forgets the popup; no Dispose call is made on it here.
        /// </summary>
        private void DisposeDropDown() {
            if (DropDown != null) {
                DropDown.Closed -= DropDown_Closed;
            }

            DropDownHost = null;
            DropDown = null;
        }

        #endregion

        #region Group Dropdown functionality

        public EnhancedDropDownControl GroupDropDown { get; private set; }

        /// <summary>
        /// Uses the same 50 ms same-group guard as ShowDropDown, matching by the original ribbon
        /// group; here the guard does not refresh the close time. The popup takes the floating
        /// group's size.
        /// </summary>
        public void ShowGroupDropDown(FloatingRibbonGroup floatingGroup, Point location) {

            if (GroupDropDown != null) {
                GroupDropDown.Close();
                GroupDropDown = null;
            }

            if (lastGroupDropDownControl is EnhancedDropDownControl lastGroupDropDown
                && lastGroupDropDown.Content is FloatingRibbonGroup lastFloatingGroup
                && lastFloatingGroup.OriginalRibbonGroup == floatingGroup.OriginalRibbonGroup
                && ownedGroupDropDownClosedTime != DateTime.MinValue
                && DateTime.Now.Subtract(ownedGroupDropDownClosedTime).TotalMilliseconds < 50) {
                lastGroupDropDownControl = null;
                return;
            }
            GroupDropDown = new EnhancedDropDownControl(floatingGroup);
            GroupDropDown.Size = floatingGroup.Size;
            
            GroupDropDown.Closed += GroupDropDown_Closed;
            // Parented to the floating ribbon when one is open, otherwise to the body.
            GroupDropDown.Show(GetGroupDropDownParent(), new Rectangle(location.X, location.Y, 0, 0), false);
        }




        
        #endregion

        #region Other methods

        /// <summary>
        /// Needs an exact match of the key combination. The stored item is cast to
        /// IShortcutKeysTarget, so an item registered with keys must implement it or the cast
        /// throws.
        /// </summary>
        public bool ProcessShortcutKeys(Keys keys) {
            if (registeredShortcutKeys.ContainsKey(keys)) {
                ((IShortcutKeysTarget)registeredShortcutKeys[keys]).Use();
                return true;
            }

            return false;
        }

        private DateTime ownedGroupDropDownClosedTime;
        private object lastGroupDropDownControl;

        /// <summary>
        /// Stores the sender and time that ShowGroupDropDown's reopen guard compares against.
        /// </summary>
        private void GroupDropDown_Closed(object sender, ToolStripDropDownClosedEventArgs e) {
            lastGroupDropDownControl = sender;
            ownedGroupDropDownClosedTime = DateTime.Now;
            GroupDropDown = null;
        }

        /// <summary>
        /// Select the previous visible tab
        /// </summary>
        public void SelectPreviousTab() {
            // Walks visible non-page tabs in order, remembering the last one before the active
            // tab. Nothing changes when the active tab is first, or when it is not in that
            // sequence, such as a page tab.
            RibbonTab lastVisibleTab = null;
            foreach (RibbonTab tab in Content.Tabs.Where(x => x.Visible && !x.IsPageTab)) {
                if (tab == activeTab) {
                    if (lastVisibleTab != null) {
                        ActiveTab = lastVisibleTab;
                        NotifyUserTabSwitched();
                        return;
                    } else {
                        break;
                    }
                }

                if (tab != null) {
                    lastVisibleTab = tab;
                }
            }
        }

        /// <summary>
        /// Select the next visible tab
        /// </summary>
        public void SelectNextTab() {
            // Picks the first visible non-page tab after the active one: with A active, B hidden
            // and C visible, C is chosen. Nothing changes when the active tab is last or not in
            // the sequence.
            bool hasSelected = false;
            foreach (RibbonTab tab in Content.Tabs.Where(x => x.Visible && !x.IsPageTab)) {
                if (tab == activeTab) {
                    hasSelected = true;
                } else if (tab != null && hasSelected) {
                    ActiveTab = tab;
                    NotifyUserTabSwitched();
                    return;
                }
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e) {
            base.OnMouseWheel(e);
        }

        internal void UpdateTextBox() {
            body.UpdateTextBox();
        }

        /// <summary>
        /// Any earlier floating ribbon is disposed first, and the state updaters are refreshed
        /// before the popup is built. It is shown in the parent form at x = 0, just under the
        /// header (the bar's Top plus the header's Bottom).
        /// </summary>
        internal void ShowFloatingRibbonTab(RibbonTab tab) {
            if (ownedFloatingRibbon != null) {
                ownedFloatingRibbon.Dispose();
                ownedFloatingRibbon = null;
            }

            
            UpdateActiveStateUpdaters();
            NotifyChangeEvent(null, DefaultContext);

            FloatingRibbonContainer ribbonContainer = new FloatingRibbonContainer(this);

            ownedFloatingRibbon = new EnhancedDropDownControl(ribbonContainer );

            ownedFloatingRibbon.Closed += OwnedFloatingRibbon_Closed;
            ownedFloatingRibbon.Show(ParentForm, new Rectangle(new Point(0, Top + header.Bottom),Size.Empty),false);
        }

        /// <summary>
        /// Dropping the reference makes IsDisplayedFloatingRibbon false and returns dropdown
        /// parenting to the body.
        /// </summary>
        private void OwnedFloatingRibbon_Closed(object sender, ToolStripDropDownClosedEventArgs e) {
            ownedFloatingRibbon = null;
            OwnedFloatingRibbonClosedTime = DateTime.Now;
        }

        /// <summary>
        /// Group dropdowns open inside the floating ribbon when it exists; ordinary dropdowns
        /// prefer an open group dropdown, then the floating ribbon, then the body, so each popup
        /// nests in the one it was opened from.
        /// </summary>
        internal Control GetGroupDropDownParent() {
            return ownedFloatingRibbon ?? (Control)body;
        }
        internal Control GetDropDownParent() {
            return GroupDropDown ?? ownedFloatingRibbon ?? (Control)body;
        }

        /// <summary>
        /// Every context group is hidden before the given one is shown, so at most that one stays
        /// visible among those in Content.TabGroups. Each visibility change may run
        /// ContextTabGroup_VisibilityChanged, which relays out and reselects a tab.
        /// </summary>
        public void ToggleTabGroup(RibbonContextTabGroup group) {
            foreach (RibbonContextTabGroup g in Content.TabGroups) {
                g.Visible = false;
            }

            group.Visible = true;
            header.UpdateLayout();
        }

        public void NotifyLayoutChange() {
            OnLayoutChanged(EventArgs.Empty);
        }

        /// <summary>
        /// The lists and key bindings are emptied first, and ActiveTab is set to null through the
        /// setter last, so an open page closes, TabSwitched fires and the body drops its tab.
        /// State-updatable registrations are kept.
        /// </summary>
        public void Clear() {
            Content.Tabs.Clear();
            Content.TabHeaders.Clear();
            Content.TabGroups.Clear();
            registeredShortcutKeys.Clear();
            ActiveTab = null;
        }

        #endregion

        #region Shortcuts

        /// <summary>
        /// True for any parent that is not a RibbonForm, including no parent at all; only a
        /// RibbonForm is asked whether it is active.
        /// </summary>
        public bool IsParentFormActive => !(ParentForm is RibbonForm) || ((RibbonForm)ParentForm).IsActive;

        private readonly ShortcutKeysManager shortcutKeysManager;

        public ShortcutKeysManager ShortcutKeysManager => shortcutKeysManager;

        /// <summary>
        /// The control that had focus before the hints appeared; HideShortcutKeys gives focus back
        /// to it and does not clear it.
        /// </summary>
        private Control savedActiveControl;

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {


            return base.ProcessCmdKey(ref msg, keyData);
        }


        /// <summary>
        /// The listener text box sits off-screen, so showing and focusing it routes key presses to
        /// its handlers without anything visible. The focused control is saved only when it is not
        /// the listener, so a repeated call keeps the first one. Any exception, such as a missing
        /// parent form, is caught, so this never throws.
        /// </summary>
        public void ShowShortcutKeys() {
            try {
                Control focusedControl = ControlUtils.FindFocusedControl(ParentForm.ActiveControl);
                if (focusedControl != keyListenerTextBox) {
                    savedActiveControl = focusedControl;
                }

                keyListenerTextBox.Show();
                keyListenerTextBox.Focus();
                shortcutKeysManager.Show();
            }
            catch {

            }
        }

        /// <summary>
        /// Hides the listener and the hints, then returns focus to the saved control when there is
        /// one.
        /// </summary>
        private void HideShortcutKeys() {
            keyListenerTextBox.Hide();
            shortcutKeysManager.Hide();
            if (savedActiveControl != null) {
                savedActiveControl.Focus();
            }
        }

        #endregion


        #region Events keyListenerTextBox
        /// <summary>
        /// Focus moving elsewhere ends the hint mode.
        /// </summary>
        private void keyListenerTextBox_Leave(object sender, EventArgs e) {
            HideShortcutKeys();
        }

        /// <summary>
        /// Escape is handled on both KeyDown and KeyUp; the key-up side also ends hint mode on the
        /// Menu key.
        /// </summary>
        private void keyListenerTextBox_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Escape) {
                HideShortcutKeys();
            }
        }

        private void keyListenerTextBox_KeyUp(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Escape || e.KeyCode == Keys.Menu) {
                
                // Marking the key handled and suppressed keeps it from reaching the form after the
                // hints close.
                e.Handled = true;
                e.SuppressKeyPress = true;
                HideShortcutKeys();
            }
        }

        /// <summary>
        /// Every typed character goes to the manager and is marked handled, so the listener never
        /// gathers text.
        /// </summary>
        private void keyListenerTextBox_KeyPress(object sender, KeyPressEventArgs e) {
            shortcutKeysManager.ProcessKey(e.KeyChar);
            e.Handled = true;
        }

        #endregion

        public IColorDropDownPanel ColorDropDown { get; set; } = null;

        #region Galleries

        /// <summary>
        /// An out-of-range page index is reset to 0. A value equal to TotalPages is kept, and only
        /// galleries placed directly in groups are checked.
        /// </summary>
        public void UpdateGalleries() {
            foreach (RibbonTab tab in Content.Tabs) {
                foreach (RibbonGroup group in tab.Groups) {
                    foreach (RibbonItem item in group.Items) {
                        if (item is RibbonGallery) {
                            RibbonGallery gallery = (RibbonGallery)item;
                            if (gallery.CurrentPage < 0 || gallery.CurrentPage > gallery.TotalPages) {
                                gallery.CurrentPage = 0;
                            }
                        }

                    }
                }
            }
        }

        #endregion

        #region Pages

        /// <summary>
        /// Gives the area from the header's bottom to the bottom of the form's client area, in
        /// client coordinates. With a client area of 800×600 whose top is at screen y 50 and a
        /// header ending at screen y 180, Y is 130 and Height is 470.
        /// </summary>
        private Rectangle GetPageBounds() {
            var clientArea = this.ParentForm.ClientRectangle;
            var screenClientArea = this.ParentForm.RectangleToScreen(this.ParentForm.ClientRectangle);
            var ret = clientArea;
            ret.Y = header.Parent.RectangleToScreen(header.Bounds).Bottom - screenClientArea.Y;
            ret.Height -= ret.Y;
            return ret;
        }

        /// <summary>
        /// The page is added to the parent form, stretched over the area under the header, anchored
        /// on all sides so it follows form resizes, brought to front and focused.
        /// </summary>
        private void ShowPage(RibbonTab tab) {
            if (tab != null && tab.Page != null) {
                ParentForm.Controls.Add(tab.Page);
                tab.Page.Bounds = GetPageBounds();
                tab.Page.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                tab.Page.BringToFront();
                tab.Page.Visible = true;
                tab.Page.Focus();
            }
        }

        /// <summary>
        /// Focus moves to the form's first control before the page is hidden and taken out of the
        /// form's controls. This leaves ActiveTab as it is; ClosePage() switches the tab.
        /// </summary>
        public void ClosePage(RibbonTab tab) {
            Form form = ParentForm;
            if (tab != null && tab.Page != null && form != null) {
                if (form.Controls.Count > 0) {
                    form.Controls[0].Focus();
                }
                RibbonPage page = tab.Page;
                if (page != null) {
                    page.Visible = false;
                    form.Controls.Remove(page);
                }
            }

        }

        /// <summary>
        /// Switching through the setter closes the page and returns to the last non-page tab, or to
        /// the first non-page tab when none was remembered.
        /// </summary>
        public void ClosePage() {
            if (activeTab != null && activeTab.IsPageTab) {
                ActiveTab = lastNonPageTab ?? Content.Tabs.FirstOrDefault(x => !x.IsPageTab);
            }
        }

        #endregion

        internal void OnRibbonMenuItem(RibbonMenuItemEventArgs e) {
        }



        #region Stateupdatables





        /// <summary>
        /// Items without a StateUpdater are neither added nor removed, and duplicates are ignored
        /// through the set check.
        /// </summary>
        internal void UnregisterStateUpdatable(RibbonItem updatable) {
            if (updatable != null && updatable.StateUpdater != null && registeredStateUpdatables.Contains(updatable))
                registeredStateUpdatables.Remove(updatable);
        }

        internal void RegisterStateUpdatable(RibbonItem updatable) {
            if (updatable != null && updatable.StateUpdater != null && !registeredStateUpdatables.Contains(updatable))
                registeredStateUpdatables.Add(updatable);
        }

        /// <summary>
        /// Only the active tab's items are indexed, so items on other tabs get no updates until
        /// their tab becomes active. If an item's StateUpdater and VisibilityStateUpdater both
        /// listen to E1, it is listed twice under E1 and both updaters run twice per notification.
        /// </summary>
        public void UpdateActiveStateUpdaters() {
            activeStateUpdatables.Clear();
            if (ActiveTab != null) {
                foreach (RibbonGroup group in ActiveTab.Groups) {
                    foreach (RibbonItem item in group.Items) {
                        RibbonItemStateUpdater stateUpdater = item.StateUpdater;
                        if (stateUpdater != null) {
                            foreach (IStateChangingEvent changeEvent in stateUpdater.ListeningEvents) {
                                if (!activeStateUpdatables.ContainsKey(changeEvent))
                                    activeStateUpdatables.Add(changeEvent, new List<RibbonItem>());
                                activeStateUpdatables[changeEvent].Add(item);
                            }
                        }

                        RibbonItemStateUpdater visibilityStateUpdater = item.VisibilityStateUpdater;
                        if (visibilityStateUpdater != null) {
                            foreach (IStateChangingEvent changeEvent in visibilityStateUpdater.ListeningEvents) {
                                if (!activeStateUpdatables.ContainsKey(changeEvent))
                                    activeStateUpdatables.Add(changeEvent, new List<RibbonItem>());
                                activeStateUpdatables[changeEvent].Add(item);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A null event runs every indexed item's updaters with a null event; an item listed under
        /// E1 and E2 is updated twice. A specific event runs only its list, found through the
        /// dictionary's key equality, and an event with no listeners does nothing.
        /// </summary>
        public void NotifyChangeEvent(IStateChangingEvent changeEvent, object context) {


            if (changeEvent == null) {
                foreach (IStateChangingEvent ev in activeStateUpdatables.Keys) {
                    foreach (RibbonItem item in activeStateUpdatables[ev]) {
                        if (item.StateUpdater != null)
                            item.StateUpdater.UpdateState(item, changeEvent, context);
                        if (item.VisibilityStateUpdater != null)
                            item.VisibilityStateUpdater.UpdateState(item, changeEvent, context);
                    }
                }

                return;
            }
            if (activeStateUpdatables.ContainsKey(changeEvent)) {
                foreach (RibbonItem item in activeStateUpdatables[changeEvent]) {
                    if (item.StateUpdater != null)
                        item.StateUpdater.UpdateState(item, changeEvent, context);
                    if (item.VisibilityStateUpdater != null)
                        item.VisibilityStateUpdater.UpdateState(item, changeEvent, context);
                }
            }


        }

        #endregion


        #region Mousewheel

        /// <summary>
        /// Acts only while the cursor is over the bar on screen and no dropdown or group dropdown
        /// is open. A negative delta moves to the next tab; zero or positive moves to the previous
        /// one.
        /// </summary>
        public void ProcessMouseWheel(MouseEventArgs e) {
            if (this.RectangleToScreen(this.ClientRectangle).Contains(Cursor.Position)) {
                if (GroupDropDown != null || DropDown != null)
                    return;
                if (e.Delta < 0) {
                    SelectNextTab();

                } else {
                    SelectPreviousTab();

                }
            }
        }

        #endregion

        #region RibbonItem Search

        /// <summary>
        /// Searches tabs, groups and their items in order, plus one level of dropdown button
        /// subitems, returning the first item whose Name matches exactly, or null when none does.
        /// </summary>
        public RibbonItem FindItem(string uiActionName) {
            foreach (RibbonTab tab in Content.Tabs) {
                foreach (RibbonGroup group in tab.Groups) {
                    foreach (RibbonItem item in group.Items) {
                        if (item.Name == uiActionName)
                            return item;
                        if (item is RibbonDropDownButton) {
                            foreach (RibbonItem subitem in ((RibbonDropDownButton)item).Items) {
                                if (subitem.Name == uiActionName)
                                    return subitem;
                            }
                        }
                    }
                }
            }

            return null;
        }
        #endregion

        #region Zooming

        /// <summary>
        /// Most sizes are multiplied in place and truncated, so zooms compound: 1.5 twice turns the
        /// 16×16 small icon into 24×24 and then 36×36. fullHeight and floatingGroupHeight come from
        /// their base values, so they do not compound. The header's height is set here; the bar's
        /// own height changes on the next UpdateLayout.
        /// </summary>
        public void ZoomControl(float zoom) {
            largeIconSize = new Size((int)(largeIconSize.Width * zoom), (int)(largeIconSize.Height * zoom));
            smallIconSize = new Size((int)(smallIconSize.Width * zoom), (int)(smallIconSize.Height * zoom));
            thumbnailIconSize = new Size((int)(thumbnailIconSize.Width * zoom), (int)(thumbnailIconSize.Height * zoom));
            tabIconSize = new Size((int)(tabIconSize.Width * zoom), (int)(tabIconSize.Height * zoom));
            dropDownButtonSize = (int)(dropDownButtonSize * zoom);
            tabHeaderSize = (int)(tabHeaderSize * zoom);
            menuItemHeight = (int)(menuItemHeight * zoom);
            fullHeight = (int)(basicFullHeight * zoom);
            floatingGroupHeight = (int)(basicFloatingGroupHeight * zoom);
            groupPadding = (int)(groupPadding * zoom);
            horizontalItemOffset = (int)(horizontalItemOffset * zoom);
            verticalItemOffset = (int)(verticalItemOffset * zoom);
            groupHeaderHeight = (int)(groupHeaderHeight * zoom);
            textBoxHeight = (int)(textBoxHeight * zoom);
            this.zoom = zoom;
            header.Height = tabHeaderSize;
        }
        #endregion

        /// <summary>
        /// Focus follows every time the listener is shown.
        /// </summary>
        private void keyListenerTextBox_VisibleChanged(object sender, EventArgs e) {
            if (keyListenerTextBox.Visible) {

                keyListenerTextBox.Focus();
            }
        }

        /// <summary>
        /// Reports the tab that is active after the switch.
        /// </summary>
        internal void NotifyUserTabSwitched() {
            OnUserTabSwitched(new RibbonTabEventArgs(activeTab));
        }

    }
}
