using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GarreTix.Common.Drawing;
using GarreTix.Common.Gui.Resizing;
using GarreTix.Common.Gui.Utils;
using GarreTix.Common.Utils;
using GarreTix.Ribbon.RibbonControl;
using GarreTix.Ribbon.RibbonControl.ShortcutKeys;
using GarreTix.Ribbon.Utils;

namespace GarreTix.Ribbon.RibbonForms
{
	/// <summary>
	/// RibbonForm is a Form that supports drawing a RibbonBar and RibbonTitle to allow the user to have a unified Ribbon 
  /// user interface.
	/// </summary>
	[Designer("GarreTix.Ribbon.RibbonForms.RibbonFormDesigner, GarreTix.Ribbon")]
	public class RibbonForm : Form, IZoomable
	{
		#region Constants

		private const long WM_GETMINMAXINFO = 0x0024;
    
		private const int WM_KEYDOWN = 0x0100;
		private const int WM_KEYUP = 0x0101;

		private const int WM_CREATE = 0x0001;
		private const int WM_WINDOWPOSCHANGED = 0x0047;
		private const int WM_DWMCOMPOSITIONCHANGED = 0x031E;

		private const int HTMENU = 5;

		private const int sizingBorderWidth = 1;
		private const int topSizingBorderWidth = 6;

		#endregion Constants

    #region Public Properties

	  public int BorderWidth
	  {
	    get { return borderWidth; }
	  }

    public int CustomTitleBarHeight
    {
      get { return customTitleBarHeight; }
      set { customTitleBarHeight = value; }
    }

    public int CurrentCustomTitleBarHeight
    {
      // A form that is not yet visible reports the full height, so margins and padding computed
      // before showing already reserve the title row.
      get { return TitleBarVisible || !Visible ? customTitleBarHeight : 0; }
    }

    public bool IsActive
    {
      // The form also counts as active while it owns an open drop-down, or while the shortcut-key
      // preview form has focus, so the title does not flash to the inactive colour.
      get { return isActive || EnhancedDropDownControl.ActiveDropDownOwnerForm == this || Form.ActiveForm is ShortcutKeysPreviewForm; }
      set 
      { 
        this.isActive = value;

        if (ribbonTitle != null && ribbonTitle.AssociatedRibbon != null)
        {
          ribbonTitle.AssociatedRibbon.Invalidate(true);
        }
      }
    }

    protected override CreateParams CreateParams
    {
      get
      {
        CreateParams cp = base.CreateParams;

        if (Framework.IsRunningOnMono())
        {
          return cp;
        }

        //Hack it so that we remove the caption and sizebox temporarily,
        //then put them back in afterwards to avoid ugly flashing white lines
        if (createParamsHack)
        {
          // These are the WS_CAPTION and WS_SIZEBOX bits. They are cleared only while
          // createParamsHack is set, that is, during SetClientSizeCore and WM_WINDOWPOSCHANGED.
          cp.Style &= ~(0x00C00000 | 0x00040000); //WS_CAPTION | WS_SIZEBOX
        }

        return cp;
      }
    }

    public new bool IsMdiContainer
    {
      get
      {
        return base.IsMdiContainer;
      }
      set
      {
        base.IsMdiContainer = value;

        // Borders are stripped only at run time; in the designer the MdiClient keeps its normal
        // border.
        if (value && !this.IsDesignMode)
        {
          //Hack it so that we don't get a double border around the MDI form
          //By removing the Borders, the second border will disappear.

          RibbonForm.RemoveMdiBorders(this);
        }
      }
    }

    [DefaultValue(true)]
    public bool TitleBarVisible
    {
      get { return titleBarVisible; }
      set
      {
        if (titleBarVisible != value)
        {
          titleBarVisible = value;
          // ribbonTitle is null under Mono and on designer-hosted forms, which only keep the value.
          if (ribbonTitle != null) ribbonTitle.Visible = value;
        }
      }
    }

    public RibbonTitle RibbonTitle
    {
      get { return ribbonTitle; }
    }

    #endregion Public Properties

		#region Protected Properties

    protected bool IsDesignMode
    {
      get
      {
        if (Framework.IsRunningOnMono())
        {
          return false;
        }
        // isInDesignMode is returned only when every designer check fails; any one designer signal
        // returns true.
        if (!this.DesignMode && LicenseManager.UsageMode != LicenseUsageMode.Designtime && !(Assembly.GetEntryAssembly() == null) && !DesignUtils.IsControlDesignerHosted(this))
        {
          if (this.Site == null || !this.Site.DesignMode)
          {
            if (!Application.ExecutablePath.Contains("devenv.exe"))
            {
              return isInDesignMode;
            }
          }
        }
        return true;
      }
    }

		#endregion Protected Properties

		#region TitleBarColor

    [DefaultValue(typeof(Color), "103, 143, 209")]
    public Color TitleBarColor
    {
      get { return titleBarColor; }
      set
      {
        titleBarColor = value;
        OnTitleBarColorChanged(EventArgs.Empty);
      }
    }

    [DefaultValue(typeof(Color), "White")]
    public Color TitleBarForeColor
    {
      get { return titleBarForeColor; }
      set 
      {
        //Change RibbonBar forecolor if it was using the default forecolor color.
        titleBarForeColor = value;
        // The tab colours follow only while the ribbon header still uses the title bar colour; a
        // header given its own colour keeps its tab colours.
        if (ribbonBar != null && ribbonBar.Style.HeaderBackgroundColor == titleBarColor)
        {
          ribbonBar.Style.TabForeColor = titleBarForeColor;
          ribbonBar.Style.TabPageForeColor = titleBarForeColor;
        }
      }
    }

    [DefaultValue(true)]
    public bool SystemTitleBarColor
    {
      get { return systemTitleBarColor; }
      set { systemTitleBarColor = value; }
    }

    public DateTime LastAccentColorUpdate
    {
      get { return lastAccentColorUpdate; }
    }

    #endregion TitleBarColor

    #region Fields

    private bool lastMaximized;

    private bool? showingMenu;

    private RibbonTitle ribbonTitle;

	  private int titlebarHeight;
	  private int borderWidth;

    private bool isActive;

	  private bool createParamsHack;

	  private bool activated;
	  private bool isInDesignMode;

    private bool clientAreaOverride = true;
    private int customTitleBarHeight = 30;
    private bool titleBarVisible = true;
    private Color titleBarColor = Color.FromArgb(103, 143, 209);
    private Color titleBarForeColor = Color.White;
    private bool systemTitleBarColor = true;

    private DateTime lastAccentColorUpdate;
    private RibbonBar ribbonBar;
    private int titleHeight;

    private IContainer components;

	  #endregion Fields

		#region Constructors

    /// <summary>
    /// Creates a new instance of the RibbonForm class.
    /// </summary>
    public RibbonForm()
    {
      if (Framework.IsRunningOnMono())
      {
        InitializeComponent();
        KeyPreview = true;
        return;
      }
      
      // This measures the system caption height from a throwaway form, as the distance from the
      // window top to the client top on screen. For example, a window top of 100 and a client top
      // of 131 give 31.
      using (Form tempForm = new Form())
      {
        titleHeight = tempForm.RectangleToScreen(tempForm.ClientRectangle).Top - tempForm.Top;
      }

      //Finally call the designer generated InitializeComponent()
      InitializeComponent();

      //Calculate border and title based on the dialog's size vs. the client area's size.
      borderWidth = (Width - this.ClientSize.Width) / 2;
      // For example, a height of 300, a client height of 261 and a border of 8 give 300 - 261 - 16
      // = 23.
      titlebarHeight = Height - this.ClientSize.Height - (2 * borderWidth);

      if (!this.IsDesignMode)
      {
        UpdateClientMargins();
      }

      SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      DoubleBuffered = true;
      KeyPreview = true;

      UpdatePadding();

      MainMenuStrip = new MenuStrip();

			if (!IsDesignMode && !Framework.IsRunningOnMono())
			{
				// The title control is created only at run time and not under Mono, so designer-hosted
				// forms and Mono have no ribbonTitle; the members that use it without a null check run
				// only on Windows at run time.
				ribbonTitle = new RibbonTitle();
				ribbonTitle.BackColor = titleBarColor;
				ribbonTitle.Dock = DockStyle.Top;
				ribbonTitle.Name = "ribbonTitle";
				ribbonTitle.TabIndex = 0;
        ribbonTitle.Height = titleHeight;

				Controls.Add(ribbonTitle);
      }
    }
   
		#endregion Constructors

		#region Public Methods

    /// <summary>
    /// Activates the license if needed.
    /// </summary>
    public void ActivateLicense()
    {
      //Only activate for GarreTixModeler
      Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
      // Only an executing assembly whose full name contains GarreTixModeler clears the design-mode
      // flag.
      if (executingAssembly != null && executingAssembly.FullName.Contains("GarreTixModeler"))
      {
        activated = true;
        isInDesignMode = false;
      }
    }

		#endregion Public Methods

		#region Protected Methods

		/// <summary>
		/// Overriden to force window resizing.
		/// </summary>
		/// <param name="e">An EventArgs object that contains the event data.</param>
		protected override void OnLoad(EventArgs e)
		{
			//Everything has to be completely loaded before we can retrieve the accent color.
			base.OnLoad(e);
      UpdateAccentColor();

			if (ribbonBar != null)
			{
				ribbonBar.UpdateLayout();
			}

			// The width is nudged up and back so the size-change handling runs once after load; a
			// maximized window is left alone.
			if (this.WindowState == FormWindowState.Normal)
			{
				this.Width = this.Width + 1;
				this.Width = this.Width - 1; //Causes the size change handling to be triggered, fixes a refresh bug.
			}
		}

    private void UpdateAccentColor()
    {
      // Fallback order: white with black tabs when accent colours are unsupported; otherwise the
      // immersive colour, then a fixed blue when that is transparent, then ActiveCaption when the
      // call throws.
      if (!Framework.IsRunningOnMono() && SystemTitleBarColor)
      {
        if (!Win32.SupportAccentColors)
        {
          this.TitleBarColor = Color.White;

          if (ribbonBar != null)
          {
            ribbonBar.Style.HeaderBackgroundColor = Color.White;
            ribbonBar.Style.TabForeColor = Color.Black;
          }
        }
        else
        {
          try
          {
            this.TitleBarColor = Win32.GetWindowImmersiveColor();

            if (this.TitleBarColor == Color.Transparent)
            {
              this.TitleBarColor = Color.FromArgb(44, 80, 140);
            }
          }
          catch
          {
            this.TitleBarColor = SystemColors.ActiveCaption;
          }

          if (ribbonBar != null)
          {
            ribbonBar.Style.HeaderBackgroundColor = TitleBarColor;
          }
        }

        // The foreground colour is always derived from the final background colour, so the text
        // contrasts with whichever fallback was picked.
        this.TitleBarForeColor = DrawingUtils.GetContrastTextColor(this.titleBarColor);
        this.lastAccentColorUpdate = System.DateTime.Now;
      }
    }

    /// <summary>
    /// Overriden to force window resizing.
    /// </summary>
    /// <param name="e">An EventArgs object that contains the event data.</param>
    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      //The stuff below is drawn manually. This forces resize updates.
      if (!Framework.IsRunningOnMono())
      {
        UpdateClientMargins();
      }
    }

    /// <summary>
    /// The DWM frame is extended down by the title height so the accent-coloured frame shows behind
    /// the custom title. This must stay in step with UpdatePadding, which reserves the same top
    /// space for child controls.
    /// </summary>
    private void UpdateClientMargins()
    {
      if (this.IsDisposed)
      {
        return;
      }

      if (!this.IsDesignMode)
      {
				if (this.FormBorderStyle == System.Windows.Forms.FormBorderStyle.None)
				{
          Win32.MARGINS m = new Win32.MARGINS
          {
            Left = 0,
            Right = 0,
            Top = 0,
            Bottom = 0
          };

					Win32.DwmExtendFrameIntoClientArea(this.Handle, ref m);
				}
        else if (this.WindowState == FormWindowState.Maximized)
        {
          // When maximized, the sizing frame sits off-screen, so its height is added instead of
          // the single pixel used in the normal state.
          Win32.MARGINS m = new Win32.MARGINS
          {
            Left = 0,
            Right = 0,
            Top = CurrentCustomTitleBarHeight + SystemInformation.FrameBorderSize.Height,
            Bottom = 0
          };

					Win32.DwmExtendFrameIntoClientArea(this.Handle, ref m);
				}
        else
        {
          Win32.MARGINS m = new Win32.MARGINS
          {
            Left = 0,
            Right = 0,
            Top = CurrentCustomTitleBarHeight + 1,
            Bottom = 0
          };

					Win32.DwmExtendFrameIntoClientArea(this.Handle, ref m);
				}
      } //if !IsDesignMode
    }

    /// <summary>
    /// Moving Top upward grows the client area over the system caption. With transparent Aero the
    /// measured system caption height is used; otherwise the custom title height plus one pixel of
    /// border.
    /// </summary>
    private void AdjustClientRect(ref Win32.RECT rcClient)
    {
			if (this.FormBorderStyle != System.Windows.Forms.FormBorderStyle.None)
      {
				if (Win32.IsTransparentAeroEnabled)
        {
          rcClient.Top -= titleHeight;
        }
        else
        {
          rcClient.Top -= this.CustomTitleBarHeight + 1;
        }
      }
    }

    /// <summary>
    /// Overriden to disable size change flicker due to CreateParams hacks
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    protected override void SetClientSizeCore(int x, int y)
    {
      // The flag must be cleared right after the base call; if it stayed set, every later
      // CreateParams read would lose the caption and sizebox.
      createParamsHack = true;
      base.SetClientSizeCore(x, y);
      createParamsHack = false;
    }

    protected override bool ProcessKeyPreview(ref Message m)
    {
      return base.ProcessKeyPreview(ref m);
    }

		/// <summary>
		/// Overridden to process some window messages in order to give this a native behavior.
		/// </summary>
		/// <param name="m">The Windows Message to process.</param>
		protected override void WndProc(ref Message m)
    {
			if (Framework.IsRunningOnMono())
			{
				base.WndProc(ref m);
				return;
			}

			#region WM_WINDOWPOSCHANGED

			// The base call runs with createParamsHack set, so any CreateParams read during it
			// drops caption and sizebox, which avoids resize flicker.
			if (m.Msg == WM_WINDOWPOSCHANGED)
			{
				//Disable resize flicker
				createParamsHack = true;
				base.WndProc(ref m);
				createParamsHack = false;
				return;
			}

			#endregion WM_WINDOWPOSCHANGED

      #region DWM

			IntPtr pv;
			// DWM gets the first chance at every message so the native caption buttons drawn into
			// the extended frame keep working; when it handles one, nothing else runs.
			if (Win32.DwmDefWindowProc(m.HWnd, m.Msg, m.WParam, m.LParam, out pv) == 1)
			{
				m.Result = pv;
				return;
			}
      #endregion DWM

      // The handlers below run after base processing and change or replace the result it produced.
      base.WndProc(ref m);

      if (this.IsDesignMode)
      {
				return;
      }

      #region WM_NCCALCSIZE

      // Rewriting the client rectangle here is what lets the form paint over the area Windows
      // would use as its caption.
      if (m.Msg == Win32.WM_NCCALCSIZE)
      {
        OverrideClientArea(ref m);

        return;
      }

      #endregion WM_NCCALCSIZE

      #region WM_ACTIVATE

      else if (m.Msg == Win32.WM_ACTIVATE)
      {
        //Important to get client area size right, or else we'll get a bigger menu bar
        //than we want, creating UI flicker
				UpdateClientMargins();

        return;
      }

      #endregion WM_ACTIVATE

			#region WM_CREATE

			else if (m.Msg == WM_CREATE)
			{
				// Re-applying the current window rectangle with SWP_FRAMECHANGED makes Windows
				// send WM_NCCALCSIZE again, so the custom client area takes effect at creation.
				Win32.RECT rcClient = new Win32.RECT();
				Win32.GetWindowRect(Handle, ref rcClient);

				// Inform the application of the frame change
				Win32.SetWindowPos(Handle,
				  0, 
					rcClient.Left, rcClient.Top, rcClient.Right - rcClient.Left, rcClient.Bottom - rcClient.Top,
				  Win32.SWP_FRAMECHANGED);
				return;
			}

			#endregion WM_CREATE

			#region WM_NCHITTEST

			else if (m.Msg == Win32.WM_NCHITTEST)
      {
				this.ProcessHitTest(ref m);
				return;
			}

			#endregion WM_NCHITTEST

			#region WM_ACTIVATEAPP

			else if (m.Msg == Win32.WM_ACTIVATEAPP)
			{
				//Application is either active or inactive, need to update ribbon.
				//WParam is 0 for lost focus, 1 for focus.
				if (m.WParam == IntPtr.Zero)
				{
					IsActive = false;

					//Update label forecolor
            if (ribbonTitle != null)
            {
              ribbonTitle.Invalidate();
            }

					this.Invalidate();
					return;
				}
			}

			#endregion WM_ACTIVATEAPP

			#region WM_THEMECHANGED, WM_DWMCOMPOSITIONCHANGED, WM_DWMCOLORIZATIONCOLORCHANGED, WM_SETTINGCHANGE

			else if ((m.Msg == Win32.WM_THEMECHANGED || m.Msg == WM_DWMCOMPOSITIONCHANGED || m.Msg == Win32.WM_DWMCOLORIZATIONCOLORCHANGED || m.Msg == Win32.WM_SETTINGCHANGE))
			{
				// Theme, composition, colorization and setting changes can all change the accent
				// colour, so each one re-reads it.
				UpdateAccentColor();
			}

			#endregion WM_THEMECHANGED, WM_DWMCOMPOSITIONCHANGED, WM_DWMCOLORIZATIONCOLORCHANGED, WM_SETTINGCHANGE
    }

    /// <summary>
    /// Determines if the mouse is over our custom client area-ish titlebar.
    /// </summary>
    /// <param name="m"></param>
    private void ProcessHitTest(ref Message m)
    {
			// Any exception leaves m.Result as the base window procedure set it.
			try
			{
				// since we specify the custom titlebar, Windows only
				// knows about part of it, we need to determine for ourselves
				// if the mouse is over a non-client area (e.g.: when it's over
				// the text area of our fake titlebar

				Point screenPoint = new Point((short)(m.LParam.ToInt32() & 0x0000FFFF), m.LParam.ToInt32() >> 16);
				Point clientPoint = this.PointToClient(screenPoint);

				// Client coordinates at or above 65529 are brought back down by that amount before
				// the edge tests run.
				if (clientPoint.X >= 65529)
				{
					clientPoint.X = clientPoint.X - 65529;
				}

				if (clientPoint.Y >= 65529)
				{
					clientPoint.Y = clientPoint.Y - 65529;
				}

				// The bottom-right corner gets a 20-pixel grip area, tested before the 1-pixel
				// edges so that the grip wins where they overlap.
				if (clientPoint.X >= this.ClientSize.Width - sizingBorderWidth - 20)
				{
					if (clientPoint.Y >= this.ClientSize.Height - sizingBorderWidth - 20)
					{
						m.Result = (IntPtr)Win32.HTBOTTOMRIGHT;
						return;
					}
				}

				if (clientPoint.X < sizingBorderWidth)
				{
					if (clientPoint.Y >= this.ClientSize.Height - sizingBorderWidth)
					{
						m.Result = (IntPtr)Win32.HTBOTTOMLEFT;
						return;
					}
				}

				// Corners are tested before the plain edges; if these tests came after the edge
				// tests, a corner would only resize one way.
				if (clientPoint.X < sizingBorderWidth && clientPoint.Y < sizingBorderWidth)
				{
					m.Result = (IntPtr)Win32.HTTOPLEFT;
					return;
				}

				if (clientPoint.X >= this.ClientSize.Width - sizingBorderWidth && clientPoint.Y < sizingBorderWidth)
				{
					m.Result = (IntPtr)Win32.HTTOPRIGHT;
					return;
				}

				if (clientPoint.X < sizingBorderWidth)
				{
					if (clientPoint.Y >= this.ClientSize.Height - sizingBorderWidth)
					{
						m.Result = (IntPtr)Win32.HTTOPLEFT;
						return;
					}
				}

				if (clientPoint.X < sizingBorderWidth)
				{
					m.Result = (IntPtr)Win32.HTLEFT;
					return;
				}

				if (clientPoint.X >= this.ClientSize.Width - sizingBorderWidth)
				{
					m.Result = (IntPtr)Win32.HTRIGHT;
					return;
				}

				if (clientPoint.Y >= this.ClientSize.Height - sizingBorderWidth)
				{
					m.Result = (IntPtr)Win32.HTBOTTOM;
					return;
				}

				// The top sizing band is 6 pixels tall and applies only when not maximized, so a
				// maximized window can still be dragged by its top row.
				if (clientPoint.Y < topSizingBorderWidth && WindowState != FormWindowState.Maximized)
				{
					m.Result = (IntPtr)Win32.HTTOP;
					return;
				}

        // Points below the title row keep whatever result the base window procedure already set in
        // m.Result.
        if (clientPoint.Y < customTitleBarHeight)
        {
          // The title icon reports HTMENU so the system menu opens there; the rest of the title
          // row acts as caption for dragging and double-click maximize.
          if (ribbonTitle.IsOverIcon(clientPoint))
          {
            m.Result = (IntPtr)HTMENU;
          }
          else
          {
            //If we're within WHERE our titlebar would be, we're over our caption
            //even though we're in the client area.
            m.Result = (IntPtr)Win32.HTCAPTION;
          }
        }
      }
      catch
      {
        // nothing we can do here
      }
    }

    /// <summary>
    /// Overridden override client area.
    /// </summary>
    /// <param name="m"></param>
    private void OverrideClientArea(ref Message m)
    {
			// When WParam is nonzero, LParam points to an NCCALCSIZE_PARAMS; otherwise it points
			// to a single RECT. Either way the structure is read, adjusted and written back in
			// place.
			if (clientAreaOverride)
			{
				//We're now overriding the client area allowing us to draw inside the form

				if (m.WParam != IntPtr.Zero)
				{
					Win32.NCCALCSIZE_PARAMS rectangles = (Win32.NCCALCSIZE_PARAMS)Marshal.PtrToStructure(m.LParam, typeof(Win32.NCCALCSIZE_PARAMS));
					AdjustClientRect(ref rectangles.rcNewWindow);
					Marshal.StructureToPtr(rectangles, m.LParam, false);
				}
				else
				{
					Win32.RECT rectangle = (Win32.RECT)Marshal.PtrToStructure(m.LParam, typeof(Win32.RECT));
					AdjustClientRect(ref rectangle);
					Marshal.StructureToPtr(rectangle, m.LParam, false);
        }
      }
    }

    /// <summary>
    /// Removes all buttons from the RibbonTitle.
    /// </summary>
    public void ClearTitleButtons()
    {
      if (ribbonTitle != null) ribbonTitle.ClearCommandButtons();
    }

    /// <summary>
    /// Adds the specified item to the RibbonTitle.
    /// </summary>
    /// <param name="item"></param>
    public void AddTitleButton(RibbonItem item)
    {
      if (ribbonTitle != null) ribbonTitle.AddCommandButton(item);
    }

    /// <summary>
    /// Removes the specified item to the RibbonTitle.
    /// </summary>
    /// <param name="item"></param>
    public void RemoveTitleButton(RibbonItem item)
    {
      if (ribbonTitle != null) ribbonTitle.RemoveCommandButton(item);
    }

    /// <summary>
    /// Overriden.  
    /// </summary>
    /// <param name="e"></param>
    protected override void OnSizeChanged(EventArgs e)
    {
      base.OnSizeChanged(e);
      this.UpdatePadding();
    }

    /// <summary>
    /// The padding mirrors UpdateClientMargins: it uses the same top height for each state, and in
    /// the normal state it also keeps a 1-pixel border on the sides and bottom, where the painted
    /// border shows.
    /// </summary>
    private void UpdatePadding()
    {
      if (this.IsDesignMode || Framework.IsRunningOnMono())
      {
        return;
      }

      if (this.FormBorderStyle == System.Windows.Forms.FormBorderStyle.None)
      {
        this.Padding = new Padding(0);
      }
      else
      {
        if (this.WindowState == FormWindowState.Maximized)
        {
					this.Padding = new Padding(0, CurrentCustomTitleBarHeight + SystemInformation.FrameBorderSize.Height, 0, 0);
				}
        else
        {
					this.Padding = new Padding(1, CurrentCustomTitleBarHeight + 1, 1, 1);
				}
      }
    }

    protected override void OnActivated(EventArgs e)
    {
			base.OnActivated(e);

			IsActive = true;

      if (this.ribbonTitle != null)
      {
				ribbonTitle.Invalidate();
      }

      this.Invalidate();

      if (ribbonTitle != null && ribbonTitle.AssociatedRibbon != null)
      {
        ribbonTitle.AssociatedRibbon.Refresh();
      }

			//Ensure it redraws the titlebarcolor correctly.
			if (!Framework.IsRunningOnMono() && !IsDesignMode)
			{
				UpdateClientMargins();
			}
		}

    protected override void OnDeactivate(EventArgs e)
    {
      base.OnDeactivate(e);

			IsActive = false;

      if (this.ribbonTitle != null)
      {
        ribbonTitle.Invalidate();
      }

      this.Invalidate();
      
      if (ribbonTitle != null && ribbonTitle.AssociatedRibbon != null)
      {
        ribbonTitle.AssociatedRibbon.Refresh();
      }
    }

    /// <summary>
    /// Overriden background painting.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
			base.OnPaintBackground(e);
		}

    /// <summary>
    /// Paints the form border in the title bar color when active, white otherwise.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnPaint(PaintEventArgs e)
    {
			base.OnPaint(e);

			Graphics g = e.Graphics;

      // The fill reaches one border width past each client edge. It uses the title colour when
      // active and white otherwise.
      if (IsActive)
      {
        using (SolidBrush brush = new SolidBrush(this.TitleBarColor))
        {
          g.FillRectangle(brush, -borderWidth, -borderWidth, ClientSize.Width + (borderWidth * 2), ClientSize.Height + (borderWidth * 2));
        }
      }
      else
      {
        using (SolidBrush brush = new SolidBrush(Color.White))
        {
          g.FillRectangle(brush, -borderWidth, -borderWidth, ClientSize.Width + (borderWidth * 2), ClientSize.Height + (borderWidth * 2));
        }
      }
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);

      // showingMenu is three-state: null means idle, true means Alt is down alone, false means
      // another key was pressed while Alt was down.
      if (e.KeyCode == Keys.Menu && showingMenu == null)
      {
        showingMenu = true;
      }
      else
      {
        if (showingMenu == true)
        {
          showingMenu = false;
        }
      }
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
      base.OnKeyUp(e);

      // Shortcut hints appear only when Alt is released alone, without Shift or Control; any
      // release resets the state to idle.
      if (e.KeyCode == Keys.Menu && e.Shift == false && e.Control == false &&
        showingMenu == true)
      {
        e.Handled = true;
        e.SuppressKeyPress = true;

        this.ShowRibbonShortcuts();
      }

      showingMenu = null;
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      // That one key combination skips the ribbon shortcut handling and goes straight to the base
      // class.
      if (ribbonBar != null && ribbonBar.Visible && keyData != (Keys.Menu | Keys.Alt))
      {
        //First check ribbon bar
        if (ribbonBar.ProcessShortcutKeys(keyData))
        { 
          //Stop processing
          return true;
        }
        else
        {
          //Now check titlebar
          if (this.RibbonTitle != null && this.RibbonTitle.TitleRibbon != null)
          {
            if (this.RibbonTitle.TitleRibbon.ProcessShortcutKeys(keyData))
            {
              return true;
            }
          }
        }
      }

      return base.ProcessCmdKey(ref msg, keyData);
    }

    private void ShowRibbonShortcuts()
    {
      if (ribbonBar != null && ribbonBar.Visible)
      {
        ribbonBar.ShowShortcutKeys();
      }
    }

    protected override void OnControlAdded(ControlEventArgs e)
    {
      base.OnControlAdded(e);

      //Needed to do processing for ribbon shortcut keys
      if (e.Control is RibbonBar)
      {
        ribbonBar = (RibbonBar)e.Control;
        if (ribbonTitle != null) ribbonTitle.AssociatedRibbon = ribbonBar;
      }
    }

    /// <summary>
    /// Removes all MDI borders, leaving the form looking more normal instead of having an awkward border.
    /// The MDI borders look cool when used with plain WinForms without User Interface controls, but when
    /// using a RibbonForm, they end up looking odd.
    /// </summary>
    /// <param name="form"></param>
    public static void RemoveMdiBorders(Form form)
    {
      if (Framework.IsRunningOnMono())
      {
        return;
      }
      try
      {
        MdiClient mdiClient = null;

        //Find MDI client.  
        for (int i = 0; i < form.Controls.Count; i++)
        {
          mdiClient = form.Controls[i] as MdiClient;

          if (mdiClient != null)
          {
            // Get the current style.
            int windowStyle = Win32.GetWindowLong(mdiClient.Handle, Win32.GWL_STYLE);
            int exWindowStyle = Win32.GetWindowLong(mdiClient.Handle, Win32.GWL_EXSTYLE);

            //Modify the styles, effectively removing client edge and borders.
            windowStyle &= ~Win32.WS_BORDER;
            exWindowStyle &= ~Win32.WS_EX_CLIENTEDGE;

            //Set the new style then increase the width by +1 to force form resize.
            Win32.SetWindowLong(mdiClient.Handle, Win32.GWL_STYLE, windowStyle);
            Win32.SetWindowLong(mdiClient.Handle, Win32.GWL_EXSTYLE, exWindowStyle);
            // The width change forces a relayout so the new styles show; on their own they do not
            // repaint the frame.
            mdiClient.Width += 1;

            break;
          }
        }
      }
      catch
      {
        //Nothing we can do here
      }
    }

		/// <summary>
		/// The working area depends on the screen the form is on, so the bounds are recomputed on
		/// every move.
		/// </summary>
		protected override void OnMove(EventArgs e)
		{
			base.OnMove(e);
      UpdateMaximizedBounds();
		}

    protected void UpdateMaximizedBounds()
    {
      if (Framework.IsRunningOnMono())
      {
        return;
      }
      // The maximized bounds are pushed out by the border on every side so the border falls
      // off-screen. Their position is relative to the screen, so a taskbar at the top or left
      // keeps its space. For example, a 1920x1040 working area at the screen's corner with a
      // border of 8 becomes -8,-8 at 1936x1056.
      Rectangle screen = Screen.GetWorkingArea(this);
      screen.X -= Screen.GetBounds(this).X + borderWidth;
      screen.Y -= Screen.GetBounds(this).Y + borderWidth;
      screen.Width += borderWidth * 2;
      screen.Height += borderWidth * 2;
      this.MaximizedBounds = screen;
    }

    /// <summary>
    /// Called when the title bar color changes.
    /// </summary>
    /// <param name="empty"></param>
    protected virtual void OnTitleBarColorChanged(EventArgs empty)
    {
    }
    #endregion Protected Methods

    public void ZoomControl(float zoom)
    {
      // Each call scales the current value and truncates it, so repeated calls compound. For
      // example, 30 * 1.25 gives 37, and a second call gives 46.
      this.customTitleBarHeight = (int)(this.customTitleBarHeight * zoom);
    }

    #region IDisposable Members

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion

    #region Designer

    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // RibbonForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.ClientSize = new System.Drawing.Size(284, 261);
      this.Controls.Add(this.ribbonTitle);
      this.Name = "RibbonForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.ResumeLayout(false);
    }

    #endregion
  }
}
