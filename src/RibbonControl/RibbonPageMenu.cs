/*
 * A custom-painted vertical menu for a RibbonPage. Entries are stacked top to bottom, and hover
 * and selection changes repaint only the affected entry areas. Add and AddSeparator mark the
 * layout stale, and it is recomputed at the next paint; a resize recomputes it at once. Pressing
 * an enabled entry either shows its content page in the owning RibbonPage, or closes the page and
 * reports the click to the page and then the bar.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using GarreTix.Common.Drawing;
using GarreTix.Common.Gui.Rendering;
using ElleRen.Svg;

namespace GarreTix.Ribbon.RibbonControl
{
    public class RibbonPageMenu : UserControl
    {
        #region Events

        public delegate void ClickEventHandler(object sender, RibbonMenuItemEventArgs e);

        public event ClickEventHandler RibbonMenuItemClick;

        /// <summary>
        /// The click goes to the owning page, which forwards it to the bar, before this menu's own
        /// subscribers run.
        /// </summary>
        protected virtual void OnRibbonMenuItemClick(RibbonMenuItemEventArgs e)
        {
            if (owner != null)
                owner.OnRibbonMenuItemClick(e);
            if (RibbonMenuItemClick != null)
                RibbonMenuItemClick(this, e);
        }

        #endregion

        #region Properties

        public RibbonPage Owner
        {
            get => owner;
            set => owner = value;
        }

        public List<RibbonPageMenuItem> MenuItems
        {
            get => menuItems;
            private set => menuItems = value;
        }

        /// <summary>
        /// Invalidates the old and new entry areas, each enlarged by 2, so both repaint with the
        /// right hover state.
        /// </summary>
        public RibbonPageMenuItem HoverItem
        {
            get => hoverItem;
            set
            {
                if (hoverItem != null) Invalidate(DrawingUtils.InflateRectangle(hoverItem.Bounds, 2));

                hoverItem = value;
                if (hoverItem != null) Invalidate(DrawingUtils.InflateRectangle(hoverItem.Bounds, 2));
            }
        }

        /// <summary>
        /// Unlike hover, only the exact entry rectangles are repainted.
        /// </summary>
        public RibbonPageMenuItem SelectedItem
        {
            get => selectedItem;
            set
            {
                if (selectedItem != null) Invalidate(selectedItem.Bounds);

                selectedItem = value;
                if (selectedItem != null) Invalidate(selectedItem.Bounds);
            }
        }

        /// <summary>
        /// Level 0 uses the side-menu colours and any other level uses the sub-menu colours. It is
        /// read only in ApplyTheme, so a change shows only after ApplyTheme runs again.
        /// </summary>
        public int MenuLevel
        {
            get => menuLevel;
            set => menuLevel = value;
        }

        public int ItemPadding
        {
            get => itemPadding;
            set => itemPadding = value;
        }

        public int ItemOffset
        {
            get => itemOffset;
            set => itemOffset = value;
        }

        #endregion

        #region Fields

        private RibbonPage owner;
        private List<RibbonPageMenuItem> menuItems = new List<RibbonPageMenuItem>();

        private RibbonPageMenuItem hoverItem;

        private RibbonPageMenuItem selectedItem;
        private int itemPadding = 10;
        private int itemOffset = 5;

        private int menuLevel;
        /// <summary>
        /// Cleared when an entry is added and set again by CalculateLayout, so OnPaint lays out
        /// only when needed.
        /// </summary>
        private bool layoutCalculated;
        private IContainer components;

        #endregion

        #region Constructors

        public RibbonPageMenu()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            ApplyTheme();
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
        }

        public void ApplyTheme()
        {
            if (menuLevel == 0)
            {
                BackColor = ApplicationRenderer.SideMenuBackgroundColor;
                ForeColor = ApplicationRenderer.SideMenuForeColor;
            }
            else
            {
                BackColor = ApplicationRenderer.SideSubMenuBackgroundColor;
                ForeColor = ApplicationRenderer.SideSubMenuForeColor;
            }
        }

        void CalculateLayout(Graphics g)
        {
            // If any entry has an image, every entry reserves image space so the captions line up.
            bool reserveImageSpace = menuItems.Any(x => x.Image != null);

            int y = 0;
            // Each entry places itself at y and returns the vertical space it used, gap included.
            foreach (RibbonPageMenuItem item in menuItems)
                y += item.CalculateLayout(g, y, reserveImageSpace);

            layoutCalculated = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics g = e.Graphics;

            if (!layoutCalculated)
                CalculateLayout(g);

            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;

            foreach (RibbonPageMenuItem item in menuItems)
                item.Draw(g, hoverItem == item, selectedItem == item);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // An entry with content opens its sub-page unless it is already selected. Any other
            // entry closes the page through the owning bar before the click is raised, so the
            // page's owner and that bar must be set.
            if (hoverItem != null && hoverItem.Enabled)
            {
                if (hoverItem.Content != null)
                {
                    if (selectedItem != hoverItem) OpenSubPage(hoverItem);
                }
                else
                {
                    owner.Owner.ClosePage();
                    OnRibbonMenuItemClick(new RibbonMenuItemEventArgs(hoverItem));
                }
            }
        }

        /// <summary>
        /// Public so callers can preselect a sub-page without a click.
        /// </summary>
        public void OpenSubPage(RibbonPageMenuItem item)
        {
            SelectedItem = item;
            owner.ShowContent(item.Content);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            HoverItem = GetMenuItemAt(e.Location);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            HoverItem = null;
        }

        RibbonPageMenuItem GetMenuItemAt(Point location)
        {
            // Disabled entries never become the hover item, and a press acts only on the hover
            // item, so they cannot be clicked; overlapping bounds resolve to the first entry in
            // list order.
            return menuItems.Where(x => x.Enabled && x.Bounds.Contains(location)).FirstOrDefault();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
        }

        /// <summary>
        /// The background colour defaults to transparent when none is given.
        /// </summary>
        public RibbonPageMenuItem Add(string name, string caption, AnyImage image = null,
            BaseMenuPageContent content = null, object tag = null, Color? backgroundColor = null)
        {
            var newItem = new RibbonPageMenuItem(this, name, caption)
            {
                Image = image, Content = content, Tag = tag, BackgroundColor = backgroundColor ?? Color.Transparent
            };

            menuItems.Add(newItem);
            layoutCalculated = false;

            return newItem;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Lays out at once with a Graphics for this control's window, so the new width applies
            // before the next paint.
            using (Graphics g = Graphics.FromHwnd(Handle))
                CalculateLayout(g);
        }

        public RibbonPageMenuItem AddSeparator()
        {
            var newItem = new RibbonPageMenuSeparator(this);

            menuItems.Add(newItem);
            layoutCalculated = false;

            return newItem;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Double buffering is turned on because the whole menu is painted by hand in OnPaint.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // RibbonPageMenu
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.None;
            DoubleBuffered = true;
            Name = "RibbonPageMenu";
            Size = new Size(150, 422);
            ResumeLayout(false);
        }

        #endregion
    }
}
