/*
 * Represents a ribbon tab in the header strip, taking its caption, visibility, menu and shortcut
 * targets from the wrapped RibbonTab. CalculateLayout sets the header, text, menu-button and arrow
 * rectangles that DrawHeader, MouseMove and OpenMenu read, and DrawHeader does nothing while
 * HeaderBounds is empty. MouseMove records whether the pointer is over the menu button. Use then
 * toggles the tab's menu, closes an active page, or activates the tab and, on a collapsed ribbon,
 * shows it as a floating ribbon. Two time stamps keep the click that just closed a menu or
 * floating ribbon from reopening it.
 */
using GarreTix.Ribbon.RibbonControl.ShortcutKeys;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace GarreTix.Ribbon.RibbonControl
{
    public class RibbonTabHeader : RibbonHeaderItem
    {
        public RibbonTab Tab { get; set; }

        public override bool Visible
        {
            // Hidden when the tab belongs to a context group that is hidden, whatever the base
            // value says; Tab must be set.
            get { return base.Visible && (Tab.ContextGroup == null || Tab.ContextGroup.Visible); }
            set { base.Visible = value; }
        }

        public override RibbonBarHeader Owner
        {
            get
            {
                // Returns null rather than throwing for a tab not attached to a ribbon bar;
                // DrawHeader and MouseMove return early in that case.
                if (Tab == null || Tab.RibbonBar == null)
                {
                    return null;
                }
                return Tab.RibbonBar.Header;
            }
        }

        public override string Caption
        {
            get
            {
                // No separate caption storage: reads and writes go straight to the tab, so the
                // header always shows the tab's current caption.
                return Tab.Caption;
            }

            set
            {
                Tab.Caption = value;
            }
        }

        private bool showDropDownMenuButton;
        public bool ShowDropDownMenuButton
        {
            get { return showDropDownMenuButton; }
            set { showDropDownMenuButton = value; }
        }

        private Rectangle headerTextBounds;
        public Rectangle HeaderTextBounds
        {
            get { return headerTextBounds; }
            set { headerTextBounds = value; }
        }

        private Rectangle menuButtonBounds;
        public Rectangle MenuButtonBounds
        {
            get { return menuButtonBounds; }
            set { menuButtonBounds = value; }
        }

        private Rectangle dropDownArrowBounds;
        public Rectangle DropDownArrowBounds
        {
            get { return dropDownArrowBounds; }
            set { dropDownArrowBounds = value; }
        }

        private bool menuButtonHover;
        public bool MenuButtonHover { get { return menuButtonHover; } }

        public RibbonTabHeader(RibbonTab tab)
            : base(tab.Caption)
        {
            Tab = tab;
        }

        public override void DrawHeader(PaintEventArgs e)
        {
            if (Owner == null || RibbonBar == null || HeaderBounds.IsEmpty)
            {
                return;
            }

            Graphics g = e.Graphics;

            // Background priority: an open menu outranks hover, hover is drawn only on a
            // non-active tab, and a page tab otherwise gets its standard background; an ordinary
            // tab that is neither gets no background here.
            if (Owner.TabWithOpenMenu == Tab)
            {
                RibbonBar.Renderer.DrawTabHeaderWithOpenMenu(g, HeaderBounds);
            }
            else if (Owner.HoverTab == this && Owner.ActiveTab != Tab)
            {
                if (Tab.IsPageTab)
                {
                    RibbonBar.Renderer.DrawHoverTabPageHeader(g, HeaderBounds);
                }
                else
                {
                    RibbonBar.Renderer.DrawHoverTabHeader(g, HeaderBounds);
                }
            }
            else if (Tab.IsPageTab)
            {
                RibbonBar.Renderer.DrawTabPageHeader(g, HeaderBounds);
            }

            Brush b;

            // A new brush is created on each paint and disposed at the end of this method,
            // together with the StringFormat.
            if (Tab.IsPageTab)
            {
                if (RibbonBar.ActiveTab == Tab)
                {
                    b = new SolidBrush(RibbonBar.Style.ActiveTabPageForeColor);
                }
                else if (RibbonBar.IsParentFormActive)
                {
                    b = new SolidBrush(RibbonBar.Style.TabPageForeColor);
                }
                else
                {
                    b = new SolidBrush(RibbonBar.Style.InactiveFormTabForeColor);
                }
            }
            else
            {
                if (RibbonBar.ActiveTab == Tab)
                {
                    b = new SolidBrush(RibbonBar.Style.ActiveTabForeColor);
                }
                else if (RibbonBar.IsParentFormActive)
                {
                    b = new SolidBrush(RibbonBar.Style.TabForeColor);
                }
                else
                {
                    b = new SolidBrush(RibbonBar.Style.InactiveFormTabForeColor);
                }
            }

            StringFormat sf = new StringFormat
            {
                LineAlignment = StringAlignment.Center,
                Alignment = StringAlignment.Center,
                Trimming = StringTrimming.EllipsisCharacter,
                FormatFlags = StringFormatFlags.NoWrap
            };

            Rectangle textBounds = HeaderTextBounds;
            // With tab menus on, text is centred across the full header while the arrow is hidden;
            // only while this tab is hovered is the arrow drawn and the text narrowed to
            // HeaderTextBounds. The button highlight needs the pointer on the button itself.
            if (Owner.Owner.AllowTabMenus && ShowDropDownMenuButton)
            {
                textBounds = HeaderBounds;
                if (Owner.HoverTab == this)
                {
                    if (menuButtonHover)
                    {
                        RibbonBar.Renderer.DrawHoverRightButton(g, menuButtonBounds);
                    }
                    CommonShapes.DrawDownArrow(g, b, dropDownArrowBounds);
                    textBounds = HeaderTextBounds;
                }
            }

            if (Tab.IsPageTab)
            {
                g.DrawString(Caption, RibbonBar.Style.TabPageFont, b, textBounds, sf);
            }
            else
            {
                g.DrawString(Caption, RibbonBar.Style.TabFont, b, textBounds, sf);
            }
            b.Dispose();
            sf.Dispose();
        }

        public override void Use()
        {
            base.Use();

            // Clicking the page tab that is already active closes the page instead of reactivating
            // it.
            if (Tab.IsPageTab && RibbonBar.ActiveTab == Tab)
            {
                RibbonBar.ClosePage();
            }
            else if (menuButtonHover)
            {
                // Menu_Closed stamps menuCloseDateTime unless the menu closed through an item
                // click or the keyboard. A click within 500 ms of that stamp, such as the same
                // click on the button that dismissed the menu, is swallowed, so the button does
                // not close and immediately reopen the menu. Otherwise the click toggles the menu.
                if (Tab.Menu != null && DateTime.Now.Subtract(menuCloseDateTime).TotalMilliseconds > 500)
                {
                    if (Tab.Menu.Visible)
                    {
                        Tab.Menu.Close();
                    }
                    else
                    {
                        OpenMenu();
                    }
                }
                else
                {
                    // Clearing the stamp means only one click is swallowed, and the next opens the
                    // menu. This branch also runs when the tab has no menu, doing nothing but the
                    // reset.
                    menuCloseDateTime = DateTime.MinValue;
                }
            }
            else
            {
                RibbonTab oldActiveTab = RibbonBar.ActiveTab;
                RibbonBar.ActiveTab = Tab;

                // The same guard for the floating ribbon: if it closed less than 50 ms ago and the
                // active tab did not change, the floating tab is not reopened.
                if (DateTime.Now.Subtract(RibbonBar.OwnedFloatingRibbonClosedTime).TotalMilliseconds >= 50 ||
                    RibbonBar.ActiveTab != oldActiveTab)
                {
                    if (RibbonBar.IsCollapsed && !Tab.IsPageTab)
                    {
                        // The key-tip display state is read before the floating tab is shown and
                        // restored afterward if it was on.
                        bool shortcutsDisplayed = RibbonBar.ShortcutKeysManager.ShortcutKeysDisplayed;
                        RibbonBar.ShowFloatingRibbonTab(RibbonBar.ActiveTab);
                        if (shortcutsDisplayed)
                        {
                            RibbonBar.ShortcutKeysManager.Show();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// DateTime.MinValue means no recent close, so the 500 ms check in Use passes.
        /// </summary>
        DateTime menuCloseDateTime = DateTime.MinValue;
        public void OpenMenu()
        {
            if (!Owner.Owner.AllowTabMenus)
            {
                return;
            }

            if (Tab?.Menu == null)
            {
                return;
            }

            // Removing before adding keeps a single subscription however often the menu is opened.
            Tab.Menu.Closed -= Menu_Closed;
            Tab.Menu.Closed += Menu_Closed;
            // Opens at the header's left edge, just below the text bounds. This method does not
            // check the 500 ms stamp, so only Use applies that guard.
            Tab.Menu.Show(RibbonBar, new Point(HeaderBounds.X, headerTextBounds.Bottom), ToolStripDropDownDirection.BelowRight);
            Owner.OpenMenu(Tab.Menu);
        }

        void Menu_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            if (e.CloseReason != ToolStripDropDownCloseReason.ItemClicked &&
                e.CloseReason != ToolStripDropDownCloseReason.Keyboard)
            {
                menuCloseDateTime = DateTime.Now;
            }
            // The header owner is told of every close, whatever the reason, matching the
            // Owner.OpenMenu call made on open.
            Owner.CloseMenu(Tab.Menu);
        }

        public override IList<IShortcutKeysTarget> GetShortcutKeyItems()
        {
            // Returns only the tab's groups that implement IShortcutKeysTarget, in group order.
            return Tab.Groups.OfType<IShortcutKeysTarget>().ToList();
        }

        public override void CalculateLayout(Graphics g, int x)
        {
            // HeaderBounds is read here before it is replaced below, so arrowWidth uses the height
            // from the previous layout.
            int arrowWidth;
            if (showDropDownMenuButton && Owner.Owner.AllowTabMenus)
            {
                arrowWidth = HeaderBounds.Height;
            }
            else
            {
                arrowWidth = 0;
            }

            // Example: a 40 px caption with a previous height of 24 and menus allowed gives
            // arrowWidth 24 and width 40 + 20 + 12 = 72. Text bounds become 72 − 24 = 48 wide, the
            // menu button starts at x + 72 − 12 − 10 = x + 50 and is 22 wide and 24 high, and the
            // arrow inside it sits at x + 55, 12 wide.
            int width = (int)g.MeasureString(Caption, Owner.Owner.Style.TabFont).Width + 20 + arrowWidth / 2;
            HeaderBounds = new Rectangle(x, 0, width, Owner.Owner.TabHeaderSize);
            headerTextBounds = HeaderBounds;
            headerTextBounds.Width -= arrowWidth;
            if (showDropDownMenuButton && Owner.Owner.AllowTabMenus)
            {
                menuButtonBounds = new Rectangle(HeaderBounds.Right - arrowWidth / 2 - 10, 0, arrowWidth / 2 + 10, arrowWidth);
                dropDownArrowBounds = menuButtonBounds;
                dropDownArrowBounds.Width -= 10;
                dropDownArrowBounds.X += 5;
            }
        }

        public override void MouseMove(MouseEventArgs e)
        {
            base.MouseMove(e);
            if (Owner == null)
            {
                return;
            }

            // True only when tab menus are allowed and the pointer is inside the menu button; Use
            // reads this to choose between the menu and activating the tab.
            menuButtonHover = Owner.Owner.AllowTabMenus && menuButtonBounds.Contains(e.Location);
        }

        public override void MouseLeave()
        {
            base.MouseLeave();
            // Cleared on leave so a later Use without a fresh move does not act on the menu
            // button.
            menuButtonHover = false;
        }
    }
}
