/*
 * Draws a custom title strip for a RibbonForm, holding the form icon, a small ribbon of command
 * buttons, the caption, the context tab group headers of an associated main ribbon, and the
 * minimize, maximize and close buttons. CalculateLayout places these pieces: the buttons sit flush
 * right, the icon sits top-left, and the caption takes the wider free gap beside the context
 * headers. OnPaint reads the rectangles that CalculateLayout stores. Mouse handlers track the
 * hovered and pressed buttons, and WndProc passes hit tests outside the buttons through to the
 * owner form. Clicks on the title's ribbon are forwarded to the associated ribbon.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GarreTix.Common.Drawing;
using GarreTix.Common.Gui.Resizing;
using GarreTix.Common.Gui.Rendering;
using GarreTix.Ribbon.API;
using GarreTix.Ribbon.RibbonControl;
using GarreTix.Ribbon.Utils;

namespace GarreTix.Ribbon.RibbonForms;

public class RibbonTitle : UserControl, IZoomable
{
    /// <summary>
    /// The three caption buttons in the order they are created; GetButtonAt returns the first one
    /// whose bounds hold the point, and OnPaint draws them in this order.
    /// </summary>
    private List<TitleButton> buttons = new List<TitleButton>();
    private TitleButton minimizeButton;
    private TitleButton maximizeButton;
    private TitleButton closeButton;
    /// <summary>
    /// Set on mouse down to the hovered button and cleared on mouse up; while it is set,
    /// hoverButton is kept null unless the pointer is over this same button.
    /// </summary>
    private TitleButton pressedButton;
    private TitleButton hoverButton;
    private int buttonWidth = 40;
    /// <summary>
    /// Both rectangles are written only by CalculateLayout; iconBounds stays empty while no owner
    /// form is known, and captionBounds is where OnPaint draws the form text.
    /// </summary>
    private Rectangle iconBounds;
    private Rectangle captionBounds;
    /// <summary>
    /// Draws the caption centered on one line, trimming overlong text with an ellipsis instead of
    /// wrapping.
    /// </summary>
    private StringFormat sf = new StringFormat
    {
        Alignment = StringAlignment.Center,
        LineAlignment = StringAlignment.Center,
        Trimming = StringTrimming.EllipsisCharacter,
        FormatFlags = StringFormatFlags.NoWrap
    };
    /// <summary>
    /// Hidden ribbon model that supplies the single tab shown by ribbonBarBody; its items are the
    /// title bar command buttons.
    /// </summary>
    private RibbonBar titleRibbon = new RibbonBar();
    private DateTime lastAccentColorUpdate;
    private Bitmap icon;
    private RibbonGroup titleCommandsGroup;
    /// <summary>
    /// Mirrors the items added to titleCommandsGroup through AddCommandButton, RemoveCommandButton
    /// and ClearCommandButtons.
    /// </summary>
    private List<RibbonItem> commandButtons = new List<RibbonItem>();
    private RibbonBar associatedRibbon;
    private bool activated;
    private bool isInDesignMode;
    private IContainer components;
    private RibbonBarBody ribbonBarBody;
    /// <summary>
    /// The form whose Resize event is currently subscribed, kept so the handler can be removed from
    /// that same form later.
    /// </summary>
    private RibbonForm resizeOwner;

    public int ButtonWidth
    {
        get => buttonWidth;
        set => buttonWidth = value;
    }

    public RibbonBar TitleRibbon => titleRibbon;
    public RibbonGroup TitleCommandsGroup => titleCommandsGroup;

    public RibbonBar AssociatedRibbon
    {
        get => associatedRibbon;
        set
        {
            // Handlers are detached from the old ribbon first, so it no longer triggers relayout
            // or context updates on this title.
            if (associatedRibbon != null)
            {
                associatedRibbon.LayoutChanged -= new EventHandler(AssociatedRibbon_LayoutChanged);
                associatedRibbon.DefaultContextChanged -= new EventHandler(AssociatedRibbon_DefaultContextChanged);
            }

            associatedRibbon = value;
            // Relayout runs before the new handlers are attached, because the caption position
            // depends on the new ribbon's visible context tab groups.
            CalculateLayout();
            Invalidate();
            if (associatedRibbon == null)
            {
                return;
            }

            associatedRibbon.LayoutChanged += new EventHandler(AssociatedRibbon_LayoutChanged);
            associatedRibbon.DefaultContextChanged += new EventHandler(AssociatedRibbon_DefaultContextChanged);
        }
    }

    /// <summary>
    /// True if any check holds; &amp;&amp; binds tighter than ||, so the Site test is (Site != null
    /// &amp;&amp; Site.DesignMode) and the executable path and isInDesignMode checks stand on their
    /// own.
    /// </summary>
    protected bool IsDesignMode =>
        DesignMode
        || LicenseManager.UsageMode == LicenseUsageMode.Designtime
        || Assembly.GetEntryAssembly() == null
        || DesignUtils.IsControlDesignerHosted(this)
        || (Site != null
            && Site.DesignMode
            || Application.ExecutablePath.Contains("devenv.exe")
            || isInDesignMode);

    public RibbonForm OwnerForm => ParentForm as RibbonForm;

    /// <summary>
    /// Falls back to fixed colors when the control is not hosted on a RibbonForm.
    /// </summary>
    public Color TitleBarColor => OwnerForm == null ? Color.DodgerBlue : OwnerForm.TitleBarColor;

    public Color TitleBarForeColor => OwnerForm == null ? Color.White : OwnerForm.TitleBarForeColor;

    public RibbonTitle()
    {
        InitializeComponent();
        // Under the designer no caption buttons are created, so closeButton stays null and
        // CalculateLayout returns at once.
        if (DesignMode)
        {
            return;
        }

        minimizeButton = new TitleButton();
        minimizeButton.Click += new EventHandler(minimizeButton_Click);
        minimizeButton.Paint += new PaintEventHandler(minimizeButton_Paint);
        buttons.Add(minimizeButton);
        maximizeButton = new TitleButton();
        maximizeButton.Click += new EventHandler(maximizeButton_Click);
        maximizeButton.Paint += new PaintEventHandler(maximizeButton_Paint);
        buttons.Add(maximizeButton);
        closeButton = new TitleButton();
        closeButton.Click += new EventHandler(closeButton_Click);
        closeButton.Paint += new PaintEventHandler(closeButton_Paint);
        buttons.Add(closeButton);
        // InitializeComponent has already created ribbonBarBody, which both InitializeTitleRibbon
        // and CalculateLayout use.
        InitializeTitleRibbon();
        CalculateLayout();
    }

    public void ActivateLicense()
    {
        // The flags change only when the executing assembly's full name contains the given text;
        // otherwise the call leaves them as they are.
        if (Assembly.GetExecutingAssembly() == null ||
            !Assembly.GetExecutingAssembly().FullName.Contains("GarreTixModeler"))
        {
            return;
        }

        activated = true;
        isInDesignMode = false;
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        if (OwnerForm != null && OwnerForm.Icon != null)
        {
            // The icon is converted to a bitmap once, at load, and OnPaint draws that bitmap.
            icon = OwnerForm.Icon.ToBitmap();
        }

        if (!GarreTix.Common.Gui.Utils.Win32.IsTransparentAeroEnabled)
        {
            return;
        }

        // With transparent Aero the strip and the ribbon body are drawn over glass, so their
        // backgrounds are cleared.
        BackColor = Color.Transparent;
        ribbonBarBody.BackColor = Color.Transparent;
    }

    private void InitializeTitleRibbon()
    {
        // The form's title colors are copied only if the control already has a RibbonForm parent
        // at this point.
        if (OwnerForm != null)
        {
            titleRibbon.Style.BackgroundColor1 = OwnerForm.TitleBarColor;
            titleRibbon.Style.BackgroundColor2 = titleRibbon.Style.BackgroundColor1;
        }

        // Item hover and pressed colors take the header colors, so the command buttons react like
        // ribbon headers.
        titleRibbon.Style.HoverBackgroundColor1 = titleRibbon.Style.HeaderHoverBackgroundColor1;
        titleRibbon.Style.HoverBackgroundColor2 = titleRibbon.Style.HeaderHoverBackgroundColor2;
        titleRibbon.Style.HoverBorderColor = titleRibbon.Style.HeaderHoverBorderColor;
        titleRibbon.Style.PressedBackgroundColor1 = titleRibbon.Style.HeaderPressedBackgroundColor1;
        titleRibbon.Style.PressedBackgroundColor2 = titleRibbon.Style.HeaderPressedBackgroundColor2;
        titleRibbon.Style.PressedBorderColor = titleRibbon.Style.HeaderPressedBorderColor;
        titleRibbon.Style.ItemForeColor = ApplicationRenderer.GetForeColorForCaption();
        titleRibbon.ShowCollapseButton = false;
        titleRibbon.GroupPadding = 0;
        titleRibbon.ShowSimpleIcons = true;
        titleRibbon.IsTitleBarRibbon = true;
        // Both events are relayed to the associated ribbon, so handlers attached to the main
        // ribbon also receive title bar commands.
        titleRibbon.RibbonButtonClicked += new RibbonBar.RibbonButtonClickedEventHandler(TitleRibbon_RibbonButtonClicked);
        titleRibbon.RibbonItemChoiceChanged += new RibbonBar.OnRibbonItemChoiceChangedEventHandler(titleRibbon_RibbonItemChoiceChanged);
        // One tab of type TitleBar with one group; titleCommandsGroup keeps that group for the
        // Add, Remove and Clear command methods.
        var ribbonTab = new RibbonTab("Commands") { Type = RibbonTabType.TitleBar };
        titleRibbon.AddTab(ribbonTab);
        titleRibbon.Body = ribbonBarBody;
        var group = new RibbonGroup("Commands");
        ribbonTab.AddGroup(group);
        titleCommandsGroup = group;
        ribbonBarBody.Tab = ribbonTab;
    }

    private void titleRibbon_RibbonItemChoiceChanged(object sender, RibbonItemChoiceEventArgs e)
    {
        // Without an associated ribbon the choice change is dropped.
        if (associatedRibbon == null)
        {
            return;
        }

        associatedRibbon.OnRibbonItemChoiceChanged(e);
    }

    private void TitleRibbon_RibbonButtonClicked(object sender, RibbonButtonEventArgs e)
    {
        if (associatedRibbon == null)
        {
            return;
        }

        associatedRibbon.OnRibbonButtonClicked(e);
    }

    private void CalculateLayout()
    {
        // Returns early in designer instances, where the constructor did not create the buttons.
        if (closeButton == null)
        {
            return;
        }

        // Buttons are laid out right to left; with Width 444 and buttonWidth 40, close starts at X
        // 404, maximize at 364 and minimize at 324, each spanning the full height.
        closeButton.Bounds = new Rectangle(Width - buttonWidth, 0, buttonWidth, Height);
        maximizeButton.Bounds = new Rectangle(closeButton.Bounds.X - buttonWidth, 0, buttonWidth, Height);
        minimizeButton.Bounds = new Rectangle(maximizeButton.Bounds.X - buttonWidth, 0, buttonWidth, Height);
        if (OwnerForm != null)
        {
            // The icon is a square whose side is the title bar height minus a frame border at top
            // and bottom; when maximized it loses one more border height and moves down by two
            // border heights.
            var iconSize = OwnerForm.CustomTitleBarHeight - SystemInformation.FrameBorderSize.Height * 2;
            if (OwnerForm.WindowState == FormWindowState.Maximized)
            {
                iconSize -= SystemInformation.FrameBorderSize.Height;
                iconBounds = new Rectangle(SystemInformation.FrameBorderSize.Width,
                    SystemInformation.FrameBorderSize.Height + SystemInformation.FrameBorderSize.Height, iconSize, iconSize);
            }
            else
            {
                iconBounds = new Rectangle(SystemInformation.FrameBorderSize.Width, SystemInformation.FrameBorderSize.Height, iconSize,
                    iconSize);
            }
        }

        ribbonBarBody.Top = 0;
        // With no owner form iconBounds is empty, so the ribbon body starts at X 4.
        ribbonBarBody.Left = iconBounds.Right + 4;
        ribbonBarBody.Height = Height;
        ribbonBarBody.UpdateLayout();
        // By default the caption spans from 4 px right of the ribbon body to the left edge of the
        // minimize button.
        var captionLeft = ribbonBarBody.Right + 4;
        var captionRight = minimizeButton.Bounds.X;
        if (associatedRibbon != null)
        {
            var firstGroup = associatedRibbon.Content.TabGroups.Where(x => x.Visible).FirstOrDefault();
            var lastGroup = associatedRibbon.Content.TabGroups.Where(x => x.Visible).LastOrDefault();
            if (firstGroup != null)
            {
                // Group bounds are relative to the ribbon header. headerX moves them to where
                // DrawContextTabGroupHeaders draws the headers.
                var headerX = associatedRibbon.Bounds.X + associatedRibbon.Header.Bounds.X - Bounds.X;
                // The header span is widened by 10 px on each side. Both LINQ queries use the same
                // filter, so lastGroup is non-null whenever firstGroup is.
                var headersLeft = firstGroup.Bounds.Left + headerX - 10;
                var headersRight = lastGroup.Bounds.Right + headerX + 10;
                var leftGap = headersLeft - captionLeft;
                var rightGap = captionRight - headersRight;
                // The caption takes the larger free side. For example, with captionLeft 100,
                // captionRight 324 and headers 150 to 250, leftGap is 50 and rightGap is 74, so
                // the caption becomes 250 to 324.
                if (leftGap > rightGap)
                {
                    captionRight = headersLeft;
                }
                else
                {
                    captionLeft = headersRight;
                }
            }
        }

        captionBounds = new Rectangle(captionLeft, 0, captionRight - captionLeft, Height);
    }

    public void AddCommandButton(RibbonItem item)
    {
        // Each change to the command group is followed by a relayout, because the ribbon body's
        // width and the caption start depend on its items.
        commandButtons.Add(item);
        titleCommandsGroup.AddItem(item, false);
        CalculateLayout();
    }

    public void RemoveCommandButton(RibbonItem item)
    {
        commandButtons.Remove(item);
        titleCommandsGroup.RemoveItem(item);
        CalculateLayout();
    }

    public void UpdateLayout()
    {
        CalculateLayout();
    }

    private void closeButton_Paint(object sender, PaintEventArgs e)
    {
        DrawButton(e.Graphics, closeButton, Brushes.Red, x => GetCloseSymbol(x));
    }

    private void DrawButton(
        Graphics g,
        TitleButton button,
        Brush activeBrush,
        Func<Rectangle, GraphicsPath> symbolFunc)
    {
        // The symbol is a centered square one third of the button height; with a height of 37 it
        // is 12 px.
        var symbolSize = button.Bounds.Height / 3;
        var rectangle = Rectangle.Round(DrawingUtils.GetBoundsWithinBounds(new SizeF(symbolSize, symbolSize), button.Bounds, false,
            ContentAlignment.MiddleCenter));
        using var path = symbolFunc(rectangle);
        // A light overlay is drawn when the button is hovered and nothing is pressed, or when it
        // is pressed and the pointer has moved off it (OnMouseMove then clears hoverButton). A
        // pressed button that still has the pointer over it gets activeBrush instead.
        if (button == hoverButton && pressedButton == null || hoverButton == null && pressedButton == button)
        {
            if (GarreTix.Common.Gui.Utils.Win32.IsTransparentAeroEnabled)
            {
                using var brush = new SolidBrush(Color.FromArgb(2, Color.White));
                g.FillRectangle(brush, button.Bounds);
            }
            else
            {
                using var brush = new SolidBrush(Color.FromArgb(30, Color.White));
                g.FillRectangle(brush, button.Bounds);
            }
        }
        else if (button == pressedButton)
        {
            g.FillRectangle(activeBrush, button.Bounds);
        }
        else if (GarreTix.Common.Gui.Utils.Win32.IsTransparentAeroEnabled && OwnerForm != null && OwnerForm.IsActive)
        {
            using var pen = new Pen(Color.Black, 2f);
            g.DrawPath(pen, path);
        }

        // The symbol is filled black when hovered, or when the owner form is inactive, where
        // OnPaintBackground paints the strip white.
        if (button == hoverButton && pressedButton == null || OwnerForm != null && !OwnerForm.IsActive)
        {
            g.FillPath(Brushes.Black, path);
        }
        else
        {
            using var brush = new SolidBrush(TitleBarForeColor);
            g.FillPath(brush, path);
        }
    }

    private void closeButton_Click(object sender, EventArgs e)
    {
        // OwnerForm is read without a null check in all three click handlers.
        OwnerForm.Close();
    }

    private void maximizeButton_Paint(object sender, PaintEventArgs e)
    {
        var graphics = e.Graphics;
        using var activeBrush = new SolidBrush(Color.FromArgb(128, Color.Black));
        // The same button shows the restore symbol while the form is maximized and the maximize
        // symbol otherwise; maximizeButton_Click toggles between these two states.
        if (OwnerForm != null && OwnerForm.WindowState == FormWindowState.Maximized)
        {
            DrawButton(graphics, maximizeButton, activeBrush,
                x => GetRestoreSymbol(x));
        }
        else
        {
            DrawButton(graphics, maximizeButton, activeBrush,
                x => GetMaximizeSymbol(x));
        }
    }

    private void maximizeButton_Click(object sender, EventArgs e)
    {
        OwnerForm.WindowState = OwnerForm.WindowState == FormWindowState.Maximized
            ? FormWindowState.Normal
            : FormWindowState.Maximized;
    }

    private void minimizeButton_Paint(object sender, PaintEventArgs e)
    {
        using var activeBrush = new SolidBrush(Color.FromArgb(128, Color.Black));
        DrawButton(e.Graphics, minimizeButton, activeBrush, x => GetMinimizeSymbol(x));
    }

    private void minimizeButton_Click(object sender, EventArgs e)
    {
        OwnerForm.WindowState = FormWindowState.Minimized;
    }

    private void UpdateAnchorAndBounds()
    {
        // Does nothing in design mode or without a RibbonForm parent.
        if (IsDesignMode)
        {
            return;
        }

        var ownerForm = OwnerForm;
        if (ownerForm == null)
        {
            return;
        }

        Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        // When not maximized the strip extends 2 px past each side of the client area; when
        // maximized it fits the client width and starts one frame border height down.
        var rectangle = OwnerForm.WindowState != FormWindowState.Maximized
            ? new Rectangle(-2, 0, ownerForm.ClientSize.Width + 4, ownerForm.CurrentCustomTitleBarHeight)
            : new Rectangle(0, SystemInformation.FrameBorderSize.Height, ownerForm.ClientSize.Width,
                ownerForm.CurrentCustomTitleBarHeight);
        // Setting Bounds raises Resize, and OnResize calls this method again; the equality check
        // ends that cycle once the bounds already match.
        if (Bounds.Equals(rectangle))
        {
            return;
        }

        Bounds = rectangle;
    }

    protected override void OnParentChanged(EventArgs e)
    {
        base.OnParentChanged(e);
        UpdateAnchorAndBounds();
        // The Resize handler is removed from the form it was attached to before it is attached to
        // the new owner form, so reparenting or removing the title leaves no subscription behind.
        if (resizeOwner != null)
        {
            resizeOwner.Resize -= OwnerForm_Resize;
        }

        resizeOwner = OwnerForm;
        // resizeOwner is updated before this check, so it is cleared when there is no owner form.
        if (OwnerForm == null || DesignMode)
        {
            return;
        }

        OwnerForm.Resize += OwnerForm_Resize;
    }

    private void OwnerForm_Resize(object sender, EventArgs e)
    {
        UpdateAnchorAndBounds();
    }

    protected override void WndProc(ref Message m)
    {
        if (IsDesignMode)
        {
            base.WndProc(ref m);
        }
        else
        {
            // For WM_NCHITTEST, answering -1 (HTTRANSPARENT) for any point outside the
            // caption buttons passes the hit test on to the window beneath, so the owner form can
            // handle dragging and resizing over this strip.
            if (m.Msg == GarreTix.Common.Gui.Utils.Win32.WM_NCHITTEST)
            {
                // LParam packs the screen x in the low 16 bits and the y in the high 16 bits. The
                // mask turns a negative x into a large positive value, for example -10 becomes
                // 65526.
                var screenPoint = new Point(m.LParam.ToInt32() & ushort.MaxValue, m.LParam.ToInt32() >> 16);
                var clientPoint = PointToClient(screenPoint);
                // Subtracting 65536 brings those wrapped values back. For example, a control at
                // screen X -100 gets 65526 - (-100) = 65626 from PointToClient, and the
                // subtraction yields 90.
                if (clientPoint.X >= 65536)
                {
                    clientPoint.X -= 65536;
                }

                if (clientPoint.Y >= 65536)
                {
                    clientPoint.Y -= 65536;
                }

                // GetButtonAt always returns null under transparent Aero, so there every point is
                // passed through.
                if (GetButtonAt(clientPoint) == null)
                {
                    m.Result = (IntPtr)(-1);
                    return;
                }
            }

            base.WndProc(ref m);
        }
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        if (IsDesignMode)
        {
            return;
        }

        // Layout is recomputed for the new size before the bounds are snapped to the owner form.
        CalculateLayout();
        UpdateAnchorAndBounds();
        Invalidate();
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        // Pressing anywhere outside a button leaves pressedButton null.
        pressedButton = hoverButton;
        Invalidate();
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        var previousHoverButton = this.hoverButton;
        this.hoverButton = GetButtonAt(e.Location);
        // While a button is held, moving onto another button or empty space shows no hover at all.
        if (pressedButton != null && this.hoverButton != pressedButton)
        {
            this.hoverButton = null;
        }

        // Only the regions of the old and new hover buttons are repainted.
        if (previousHoverButton != null)
        {
            Invalidate(previousHoverButton.Bounds);
        }

        if (this.hoverButton == null)
        {
            return;
        }

        Invalidate(this.hoverButton.Bounds);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        var previousHoverButton = this.hoverButton;
        this.hoverButton = null;
        if (previousHoverButton != null)
        {
            Invalidate(previousHoverButton.Bounds);
        }

        if (this.hoverButton == null)
        {
            return;
        }

        Invalidate(this.hoverButton.Bounds);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
        // A click fires only when the pointer is released over the same button on which it was
        // pressed.
        if (pressedButton != null && pressedButton == hoverButton)
        {
            pressedButton.PerformClick();
        }

        pressedButton = null;
        hoverButton = null;
        Invalidate();
    }

    private TitleButton GetButtonAt(Point location)
    {
        // Under transparent Aero no caption button is ever found, so no hover, press or click is
        // tracked.
        return GarreTix.Common.Gui.Utils.Win32.IsTransparentAeroEnabled
            ? null
            : buttons.Where(x => x.Bounds.Contains(location)).FirstOrDefault();
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
        // The background is left unpainted under transparent Aero so the glass shows through.
        if (GarreTix.Common.Gui.Utils.Win32.IsTransparentAeroEnabled)
        {
            return;
        }

        base.OnPaintBackground(e);
        var graphics = e.Graphics;
        if (OwnerForm != null && OwnerForm.IsActive)
        {
            using var brush = new SolidBrush(TitleBarColor);
            graphics.FillRectangle(brush, 0, 0, Width, Height);
        }
        else
        {
            // An inactive owner form, or no owner form at all, gets a white strip.
            graphics.FillRectangle(Brushes.White, 0, 0, Width, Height);
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        var graphics = e.Graphics;
        if (GarreTix.Common.Gui.Utils.Win32.IsTransparentAeroEnabled)
        {
            graphics.Clear(Color.Transparent);
            // Under Aero the accent color timestamp is only copied into lastAccentColorUpdate.
            if (OwnerForm != null && lastAccentColorUpdate != OwnerForm.LastAccentColorUpdate)
            {
                lastAccentColorUpdate = OwnerForm.LastAccentColorUpdate;
            }
        }

        graphics.SmoothingMode = SmoothingMode.AntiAlias;
        graphics.CompositingQuality = CompositingQuality.HighQuality;
        graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
        // After each button is drawn its bounds are excluded from the clip, so the caption,
        // headers and icon cannot draw over the buttons. ResetClip at the end undoes this.
        if (!GarreTix.Common.Gui.Utils.Win32.IsTransparentAeroEnabled && buttons != null)
        {
            foreach (var button in buttons)
            {
                button.Draw(e);
                graphics.ExcludeClip(button.Bounds);
            }
        }

        if (OwnerForm != null)
        {
            if (GarreTix.Common.Gui.Utils.Win32.IsTransparentAeroEnabled)
            {
                // On glass the caption is drawn with the glowing text style, in the title bar fore
                // color where accent colors are supported and in black otherwise.
                new AeroGlassText().DrawTextOnGlass(Handle, OwnerForm.Text, Font,
                    GarreTix.Common.Gui.Utils.Win32.SupportAccentColors
                        ? TitleBarForeColor
                        : Color.Black, captionBounds, 8, AeroGlassText.TextStyle.Glowing);
            }
            else if (OwnerForm.IsActive)
            {
                using var brush = new SolidBrush(TitleBarForeColor);
                graphics.DrawString(OwnerForm.Text, Font, brush,
                    captionBounds, sf);
            }
            else
            {
                graphics.DrawString(OwnerForm.Text, Font, Brushes.Black, captionBounds, sf);
            }
        }

        DrawContextTabGroupHeaders(graphics);

        if (OwnerForm != null && OwnerForm.ShowIcon && icon != null)
        {
            graphics.DrawImage(icon, iconBounds);
        }

        graphics.ResetClip();
    }

    private void DrawContextTabGroupHeaders(Graphics g)
    {
        if (associatedRibbon == null)
        {
            return;
        }

        // Reads OwnerForm.IsActive, so it expects a RibbonForm parent whenever a ribbon is
        // associated.
        using (var textBrush = new SolidBrush(OwnerForm.IsActive
                   ? associatedRibbon.Style.ContextGroupForeColor
                   : associatedRibbon.Style.InactiveFormContextGroupForeColor))
        {
            using (var backBrush = new SolidBrush(associatedRibbon.Style.ContextGroupBackgroundColor))
            {
                // The same offset that CalculateLayout uses, so the headers land where the caption
                // was kept clear of them.
                var headerX = associatedRibbon.Bounds.X + associatedRibbon.Header.Bounds.X - Bounds.X;
                foreach (var ctg in associatedRibbon.Content.TabGroups.Where(x => x.Visible))
                {
                    // Each visible context group gets a full-height background, a 4 px band in its
                    // context color along the top, and its caption centered.
                    var r = new Rectangle(ctg.Bounds.X + headerX, 0, ctg.Bounds.Width, Height);
                    g.FillRectangle(backBrush, r);
                    using var contextBrush = new SolidBrush(ctg.ContextColor);
                    g.FillRectangle(contextBrush,
                        new Rectangle(r.X, r.Y, r.Width, 4));
                    g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                    g.DrawString(ctg.Caption, Font, textBrush, r, RibbonRenderer.CenterSf);
                }
            }
        }
    }

    private GraphicsPath GetCloseSymbol(Rectangle bounds)
    {
        // Builds an X from two diagonal bars 2 px thick at the corners that meet at the center,
        // traced as one 12-point outline.
        var thickness = 2;
        var lineOffset = thickness / 2;
        var xMid = bounds.X + bounds.Width / 2;
        var yMid = bounds.Y + bounds.Height / 2;
        PointF[] array = new PointF[12]
        {
            new PointF(bounds.X, bounds.Y),
            new PointF(bounds.X + thickness, bounds.Y),
            new PointF(xMid, yMid - lineOffset),
            new PointF(bounds.Right - thickness, bounds.Y),
            new PointF(bounds.Right, bounds.Y),
            new PointF(xMid + lineOffset, yMid),
            new PointF(bounds.Right, bounds.Bottom),
            new PointF(bounds.Right - thickness, bounds.Bottom),
            new PointF(xMid, yMid + lineOffset),
            new PointF(bounds.X + thickness, bounds.Bottom),
            new PointF(bounds.X, bounds.Bottom),
            new PointF(xMid - lineOffset, yMid)
        };
        // Every point is shifted by half a pixel, so the edges fall on pixel centers when drawn
        // with anti-aliasing.
        array = array.Select(x => new PointF(x.X + 0.5f, x.Y + 0.5f)).ToArray();
        var graphicsPath = new GraphicsPath();
        graphicsPath.AddPolygon(array);
        return graphicsPath;
    }

    private GraphicsPath GetMinimizeSymbol(Rectangle bounds)
    {
        // A horizontal bar 2 px tall (yMid ± 1) across the full symbol width.
        var lineOffset = 1;
        var yMid = bounds.Y + bounds.Height / 2;
        PointF[] array = new PointF[4]
        {
            new PointF(bounds.X, yMid - lineOffset),
            new PointF(bounds.Right, yMid - lineOffset),
            new PointF(bounds.Right, yMid + lineOffset),
            new PointF(bounds.X, yMid + lineOffset)
        };
        array = array.Select(x => new PointF(x.X + 0.5f, x.Y + 0.5f)).ToArray();
        var graphicsPath = new GraphicsPath();
        graphicsPath.AddPolygon(array);
        return graphicsPath;
    }

    private GraphicsPath GetMaximizeSymbol(Rectangle bounds)
    {
        var thickness = 2;
        var graphicsPath = new GraphicsPath();
        // Two nested rectangles in one path: filling it with the default alternate mode leaves a
        // frame whose top edge is 4 px thick and whose other edges are 2 px thick.
        graphicsPath.AddRectangle(new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height));
        graphicsPath.AddRectangle(new RectangleF(bounds.X + thickness, bounds.Y + thickness * 2, bounds.Width - thickness * 2,
            bounds.Height - thickness * 3));
        return graphicsPath;
    }

    private GraphicsPath GetRestoreSymbol(Rectangle bounds)
    {
        var thickness = 2;
        // For a 12 px symbol, offset is 4: the back window outline is shifted 4 px right and up,
        // and the front window frame is 4 px smaller in width and height.
        var offset = bounds.Height / 3;
        var graphicsPath = new GraphicsPath();
        // The polygon traces only the visible L-shaped part of the back window's frame, from the
        // front window's top edge around to its right side.
        graphicsPath.AddPolygon(new PointF[11]
        {
            new PointF(bounds.X + offset, bounds.Y + offset),
            new PointF(bounds.X + offset, bounds.Y),
            new PointF(bounds.Right, bounds.Y),
            new PointF(bounds.Right, bounds.Bottom - offset),
            new PointF(bounds.Right - offset, bounds.Bottom - offset),
            new PointF(bounds.Right - offset, bounds.Bottom - offset - thickness),
            new PointF(bounds.Right - thickness, bounds.Bottom - offset - thickness),
            new PointF(bounds.Right - thickness, bounds.Y + thickness * 2),
            new PointF(bounds.X + offset + thickness, bounds.Y + thickness * 2),
            new PointF(bounds.X + offset + thickness, bounds.Y + offset),
            new PointF(bounds.X + offset, bounds.Y + offset)
        });
        graphicsPath.CloseFigure();
        // The front window is drawn as a frame in the same way as GetMaximizeSymbol, from a
        // rectangle pair in the lower-left corner.
        graphicsPath.AddRectangle(new RectangleF(bounds.X, bounds.Y + offset, bounds.Width - offset,
            bounds.Height - offset));
        graphicsPath.AddRectangle(new RectangleF(bounds.X + thickness, bounds.Y + thickness * 2 + offset,
            bounds.Width - thickness * 2 - offset, bounds.Height - thickness * 3 - offset));
        return graphicsPath;
    }

    private void AssociatedRibbon_LayoutChanged(object sender, EventArgs e)
    {
        // Context tab groups can move or change visibility, which shifts both the header positions
        // and the caption gap.
        CalculateLayout();
        Invalidate();
    }

    public bool IsOverIcon(Point location)
    {
        // The location is in this control's coordinates; the check is false for every point while
        // iconBounds is empty.
        return iconBounds.Contains(location);
    }

    public void ClearCommandButtons()
    {
        commandButtons.Clear();
        titleCommandsGroup.Clear();
        CalculateLayout();
    }

    public void ZoomControl(float zoom)
    {
        titleRibbon.ZoomControl(zoom);
        // The width is scaled from its current value and truncated, so repeated calls compound: 40
        // at zoom 1.25 becomes 50, and a second call gives 62.
        ButtonWidth = (int)(ButtonWidth * zoom);
    }

    private void AssociatedRibbon_DefaultContextChanged(object sender, EventArgs e)
    {
        if (TitleRibbon == null || AssociatedRibbon == null)
        {
            return;
        }

        // Keeps the title ribbon's default context the same as the main ribbon's.
        TitleRibbon.DefaultContext = AssociatedRibbon.DefaultContext;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        ribbonBarBody = new RibbonBarBody();
        SuspendLayout();
        ribbonBarBody.BackColor = Color.Transparent;
        ribbonBarBody.IsTransparent = true;
        ribbonBarBody.Location = new Point(0, 0);
        ribbonBarBody.Name = "ribbonBarBody";
        ribbonBarBody.Size = new Size(40, 37);
        ribbonBarBody.Tab = null;
        ribbonBarBody.TabIndex = 0;
        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.None;
        BackColor = SystemColors.ActiveCaption;
        Controls.Add(ribbonBarBody);
        DoubleBuffered = true;
        Name = "RibbonTitle";
        Size = new Size(444, 37);
        ResumeLayout(false);
    }
}
