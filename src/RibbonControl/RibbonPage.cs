/*
 * A user control with a 200-pixel side menu docked left and a container filling the rest, which
 * shows the content page for the chosen menu entry. Menu clicks pass from the menu to this page
 * and on to the owning RibbonBar before the page's own subscribers run. ShowContent swaps the
 * container's content and gives it the bar. Theme colours are applied on load.
 * RibbonPageMenuSeparator provides the divider entries for the menu.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GarreTix.Common.Gui.Rendering;

namespace GarreTix.Ribbon.RibbonControl
{
    public class RibbonPage : UserControl
    {
        #region Events

        public delegate void ClickEventHandler(object sender, RibbonMenuItemEventArgs e);

        public event ClickEventHandler RibbonMenuItemClick;

        /// <summary>
        /// The owning bar is notified before this page's own subscribers.
        /// </summary>
        internal virtual void OnRibbonMenuItemClick(RibbonMenuItemEventArgs e)
        {
            if (Owner != null)
                Owner.OnRibbonMenuItemClick(e);
            if (RibbonMenuItemClick != null)
                RibbonMenuItemClick(this, e);
        }

        #endregion

        #region Properties

        public RibbonBar Owner
        {
            get => owner;
            set => owner = value;
        }

        public RibbonPageMenu Menu => ribbonPageMenu;

        #endregion

        #region Fields

        private RibbonBar owner;
        private IContainer components;
        private RibbonPageMenu ribbonPageMenu;
        private Panel container;

        #endregion

        #region Constructors

        public RibbonPage()
        {
            InitializeComponent();

            // Runs after InitializeComponent, which sets the menu's Owner to null, so the menu can
            // pass clicks and content requests back to this page.
            ribbonPageMenu.Owner = this;
        }

        #endregion

        #region Methods

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            ApplyTheme();
        }

        private void ApplyTheme()
        {
            container.BackColor = ApplicationRenderer.PanelBackgroundColor;
            container.ForeColor = ApplicationRenderer.PanelForeColor;
        }

        /// <summary>
        /// The previous content is removed from the container; this call does not dispose it. Owner
        /// is set before UpdateContent runs.
        /// </summary>
        public void ShowContent(BaseMenuPageContent control)
        {
            container.Controls.Clear();
            container.Controls.Add(control);
            control.Dock = DockStyle.Fill;
            control.Owner = owner;
            control.UpdateContent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The menu is added after the container, so WinForms docks it first along the left and the
        /// container fills the space that remains.
        /// </summary>
        private void InitializeComponent()
        {
            ribbonPageMenu = new RibbonPageMenu();
            container = new Panel();
            SuspendLayout();
            // 
            // ribbonPageMenu
            // 
            ribbonPageMenu.Dock = DockStyle.Left;
            ribbonPageMenu.HoverItem = null;
            ribbonPageMenu.ItemOffset = 5;
            ribbonPageMenu.ItemPadding = 10;
            ribbonPageMenu.Location = new Point(0, 0);
            ribbonPageMenu.Name = "ribbonPageMenu";
            ribbonPageMenu.Owner = null;
            ribbonPageMenu.SelectedItem = null;
            ribbonPageMenu.Size = new Size(200, 452);
            ribbonPageMenu.TabIndex = 0;
            // 
            // container
            // 
            container.Dock = DockStyle.Fill;
            container.Location = new Point(200, 0);
            container.Name = "container";
            container.Size = new Size(382, 452);
            container.TabIndex = 1;
            // 
            // RibbonPage
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(container);
            Controls.Add(ribbonPageMenu);
            Name = "RibbonPage";
            Size = new Size(582, 452);
            ResumeLayout(false);
        }

        #endregion
    }

    /// <summary>
    /// A menu entry drawn as a faint horizontal line that divides groups of entries.
    /// </summary>
    public class RibbonPageMenuSeparator : RibbonPageMenuItem
    {
        #region Constructors

        public RibbonPageMenuSeparator(RibbonPageMenu owner) : base(owner)
        {
        }

        #endregion

        #region Methods

        public override void Draw(Graphics g, bool isHover, bool isSelected)
        {
            int lineY = Bounds.Y + Bounds.Height / 2;

            // The line uses the menu's fore colour at alpha 50 and is inset 5 pixels from each
            // side.
            using (Pen linePen = new Pen(Color.FromArgb(50, Owner.ForeColor)))
                g.DrawLine(linePen, Bounds.X + 5, lineY, Bounds.Right - 5, lineY);
        }

        /// <summary>
        /// Height is 1 plus padding above and below: padding 10 gives 21. The return value adds the
        /// item offset, so with offset 5 the next entry starts 26 pixels lower.
        /// </summary>
        internal override int CalculateLayout(Graphics g, int y, bool reserveImageSpace)
        {
            Bounds = new Rectangle(0, y, Owner.Width, 1 + Owner.ItemPadding * 2);
            TextBounds = Bounds;
            return Bounds.Height + Owner.ItemOffset;
        }

        #endregion
    }
}
