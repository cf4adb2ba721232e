using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GarreTix.Common.Gui.Utils;
using GarreTix.Common.Utils;
using static GarreTix.Ribbon.API.NativeMethods;

namespace GarreTix.Ribbon.RibbonControl.ShortcutKeys
{
	/// <summary>
	/// A borderless form that shows its BackgroundImage with per-pixel alpha over whatever lies
	/// beneath it. On Windows it is a layered window fed through UpdateLayeredWindow.
	/// </summary>
	public class AlphaBlendForm : Form
	{
		#region Private Fields

		private const int WS_EX_LAYERED = 0x80000;
		private const int ULW_ALPHA = 2;
		private const byte AC_SRC_ALPHA = 1;

		#endregion Private Fields

		#region Public Constructors

		public AlphaBlendForm()
		{
			BackgroundImageLayout = ImageLayout.None;
		}

		#endregion Public Constructors

		#region Protected Properties

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				if (!Framework.IsRunningOnMono())
				{
					cp.ExStyle |= WS_EX_LAYERED;
				}
				return cp;
			}
		}

		#endregion Protected Properties

		#region Protected Methods

		/// <summary>
		/// Mono gives every form it shows the focus, whatever ShowWithoutActivation says, so the
		/// focus is handed back to the control of the owner that had it.
		/// </summary>
		protected override void SetVisibleCore(bool value)
		{
			Control focused = value && ShowWithoutActivation ? ControlUtils.FindFocusedControl(Owner) : null;
			base.SetVisibleCore(value);
			focused?.Focus();
		}

		protected override void OnBackgroundImageChanged(EventArgs e)
		{
			base.OnBackgroundImageChanged(e);
			UpdateImage();
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			UpdateImage();
		}

		#endregion Protected Methods

		#region Private Methods

		/// <summary>
		/// Under Mono the image is painted in OnPaintBackground, which a new image already
		/// invalidates.
		/// </summary>
		private void UpdateImage()
		{
			if (!Framework.IsRunningOnMono() && BackgroundImage != null && IsHandleCreated)
			{
				UpdateLayeredBitmap();
			}
		}

		/// <summary>
		/// Mono has no layered windows, so the owner is drawn beneath the image instead: what lies
		/// under the form shows around the image's visible pixels.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (!Framework.IsRunningOnMono() || Owner == null)
			{
				base.OnPaintBackground(e);
				return;
			}
			using (Bitmap beneath = new Bitmap(Width, Height))
			{
				Point origin = Owner.PointToClient(Location);
				DrawChildren(Owner, beneath, new Point(-origin.X, -origin.Y));
				e.Graphics.Clear(Owner.BackColor);
				e.Graphics.DrawImage(beneath, 0, 0);
			}
			if (BackgroundImage != null)
			{
				e.Graphics.DrawImage(BackgroundImage, 0, 0);
			}
		}

		/// <summary>
		/// Mono's DrawToBitmap paints a control without its children, so the visible children are
		/// drawn one by one over their parent, back to front.
		/// </summary>
		private static void DrawChildren(Control parent, Bitmap bitmap, Point origin)
		{
			for (int i = parent.Controls.Count - 1; i >= 0; i--)
			{
				Control child = parent.Controls[i];
				if (child.Visible)
				{
					Rectangle bounds = new Rectangle(origin.X + child.Left, origin.Y + child.Top, child.Width, child.Height);
					child.DrawToBitmap(bitmap, bounds);
					DrawChildren(child, bitmap, bounds.Location);
				}
			}
		}

		private void UpdateLayeredBitmap()
		{
			using (Bitmap bitmap = new Bitmap(BackgroundImage))
			{
				IntPtr screenDc = GetDC(IntPtr.Zero);
				IntPtr memoryDc = CreateCompatibleDC(screenDc);
				// A transparent background colour keeps the alpha channel in the GDI bitmap.
				IntPtr hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
				IntPtr oldBitmap = SelectObject(memoryDc, hBitmap);
				Point location = Location;
				Point source = Point.Empty;
				Size size = bitmap.Size;
				BLENDFUNCTION blend = new BLENDFUNCTION { SourceConstantAlpha = 255, AlphaFormat = AC_SRC_ALPHA };
				UpdateLayeredWindow(Handle, screenDc, ref location, ref size, memoryDc, ref source, 0, ref blend, ULW_ALPHA);
				SelectObject(memoryDc, oldBitmap);
				DeleteObject(hBitmap);
				DeleteDC(memoryDc);
				ReleaseDC(IntPtr.Zero, screenDc);
			}
		}

		#endregion Private Methods

		#region Native Methods

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		private struct BLENDFUNCTION
		{
			public byte BlendOp;
			public byte BlendFlags;
			public byte SourceConstantAlpha;
			public byte AlphaFormat;
		}

		[DllImport("user32.dll", SetLastError = true)]
		private static extern bool UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, ref Point pptDst, ref Size psize, IntPtr hdcSrc, ref Point pptSrc, int crKey, ref BLENDFUNCTION pblend, int dwFlags);

		#endregion Native Methods
	}
}
