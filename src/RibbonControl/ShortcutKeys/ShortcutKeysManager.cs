/*
 * Assigns short key codes to shortcut targets, shows them as badges over the ribbon, and turns
 * typed characters into target use. Show registers the visible tab headers and creates or
 * refreshes a non-activating overlay form. That form draws a badge for each registered code and
 * closes when it or its owner is deactivated, or when the owner moves. ProcessKey adds typed
 * characters to a pending sequence. A matching code uses its target, then either hides the overlay
 * or swaps in the target's children and redraws. Registering a new set clears the pending
 * sequence.
 */
using GarreTix.Ribbon.RibbonForms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace GarreTix.Ribbon.RibbonControl.ShortcutKeys
{
	public class RegisteredShortcutKeys
	{
		#region Public Constructors

		public RegisteredShortcutKeys(IShortcutKeysTarget target, string keys)
		{
			Target = target;
			Keys = keys;
		}

		#endregion Public Constructors

		#region Public Properties

		public string Keys { get; private set; }
		public IShortcutKeysTarget Target { get; private set; }

		#endregion Public Properties
	}

	public class ShortcutKeysPreviewForm : AlphaBlendForm
	{
		#region Private Fields

		private System.ComponentModel.IContainer components;
		private ShortcutKeysManager manager;

		#endregion Private Fields

		#region Public Constructors

		public ShortcutKeysPreviewForm(ShortcutKeysManager manager)
		{
			InitializeComponent();
			this.manager = manager;
		}

		#endregion Public Constructors

		#region Protected Properties

		/// <summary>
		/// Taking activation from the owner would raise the owner's Deactivate event and close this
		/// form at once.
		/// </summary>
		protected override bool ShowWithoutActivation => true;

		#endregion Protected Properties

		#region Public Methods

		public void UpdateBackground()
		{
			var image = new Bitmap(Width, Height);
			using (var g = Graphics.FromImage(image))
			{
				g.Clear(Color.Transparent);
				g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

				foreach (var key in manager.ActiveShortcutKeys)
				{
					var bounds = key.Target.Bounds;
					SizeF size = g.MeasureString(key.Keys, Font);

					// Each badge is centred on its target and straddles the target's bottom edge;
					// e.g. bounds at x 100 and 60 wide, with text 20 wide, give a badge starting
					// at x 120. The badge is then padded 2 by 1 pixels and ringed by an 8-pixel
					// translucent halo.
					Rectangle r = Rectangle.Round(new RectangleF(bounds.X + (bounds.Width - size.Width) / 2, bounds.Bottom - size.Height / 2, size.Width, size.Height));
					r.Inflate(2, 1);
					using (var halo = new SolidBrush(Color.FromArgb(100, Color.DodgerBlue)))
						g.FillRectangle(halo, Common.Drawing.DrawingUtils.InflateRectangle(r, 8));
					g.FillRectangle(Brushes.White, r);
					g.DrawRectangle(Pens.DodgerBlue, r);
					g.DrawString(key.Keys.ToUpper(), Font, Brushes.Black, r, RibbonRenderer.CenterSf);
				}
			}
			// The previous badges were drawn here too, so their bitmap is disposed once replaced.
			var previousImage = BackgroundImage;
			BackgroundImage = image;
			previousImage?.Dispose();
		}

		#endregion Public Methods

		#region Protected Methods

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			// The owner outlives this form, so the handlers added in OnLoad are removed.
			if (disposing && Owner != null)
			{
				Owner.Move -= new EventHandler(Owner_Move);
				Owner.Deactivate -= new EventHandler(Owner_Deactivate);
			}
			base.Dispose(disposing);
		}

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			Close();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			UpdateBackground();
			Owner.Move += new EventHandler(Owner_Move);
			Owner.Deactivate += new EventHandler(Owner_Deactivate);
		}

		#endregion Protected Methods

		#region Private Methods

		private void InitializeComponent()
		{
			SuspendLayout();
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			ClientSize = new Size(394, 136);
			ControlBox = false;
			FormBorderStyle = FormBorderStyle.None;
			KeyPreview = true;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "ShortcutKeysPreviewForm";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			ResumeLayout(false);
		}

		private void Owner_Deactivate(object sender, EventArgs e)
		{
			Close();
		}

		private void Owner_Move(object sender, EventArgs e)
		{
			Close();
		}

		#endregion Private Methods
	}

	public class ShortcutKeysManager
	{
		#region Private Fields

		// text, key
		private Dictionary<string, RegisteredShortcutKeys> activeShortcutKeys = new Dictionary<string, RegisteredShortcutKeys>();
		private string currentKeys;
		private RibbonBar ribbonBar;
		private ShortcutKeysPreviewForm previewForm;

		/// <summary>
		/// Fallback alphabet of 26 letters and 10 digits, tried after the characters of the
		/// target's own name.
		/// </summary>
		private static readonly char[] allKeys = "abcdefghijklmnopqrstuvwxyz0123456789".ToArray();

		#endregion Private Fields

		#region Public Constructors

		public ShortcutKeysManager(RibbonBar ribbonBar)
		{
			this.ribbonBar = ribbonBar;
		}

		#endregion Public Constructors

		#region Public Properties

		/// <summary>
		/// Returns a snapshot list, so callers iterate a copy even while the dictionary is rebuilt.
		/// </summary>
		public IList<RegisteredShortcutKeys> ActiveShortcutKeys => activeShortcutKeys.Values.ToList();

		public bool ShortcutKeysDisplayed
		{
			get { return previewForm != null && previewForm.Visible; }
		}

		#endregion Public Properties

		#region Public Methods

		public void Clear()
		{
			currentKeys = "";
			activeShortcutKeys.Clear();
		}

		public string Register(IShortcutKeysTarget target)
		{
			// Tries, in order: each character of the name alone, then any letter or digit, then
			// pairs of name characters (a character may pair with itself), then all letter and
			// digit pairs. It returns null only when all of those are taken. E.g. "Home" and then
			// "Help" get H and E.
			if (target.Name != null)
			{
				foreach (char singleKey in target.Name.ToCharArray())
				{
					string key = singleKey.ToString().ToUpper();
					if (!activeShortcutKeys.ContainsKey(key))
					{
						RegisterKey(key, target);
						return key;
					}
				}
			}
			foreach (char singleKey in allKeys)
			{
				string key = singleKey.ToString().ToUpper();
				if (!activeShortcutKeys.ContainsKey(key))
				{
					RegisterKey(key, target);
					return key;
				}
			}
			if (target.Name != null)
			{
				foreach (char firstKey in target.Name.ToCharArray())
				{
					foreach (char secondKey in target.Name.ToCharArray())
					{
						string key = firstKey.ToString().ToUpper() + secondKey.ToString().ToUpper();
						if (!activeShortcutKeys.ContainsKey(key))
						{
							RegisterKey(key, target);
							return key;
						}
					}
				}
			}
			foreach (char firstKey in allKeys)
			{
				foreach (char secondKey in allKeys)
				{
					string key = firstKey.ToString().ToUpper() + secondKey.ToString().ToUpper();
					if (!activeShortcutKeys.ContainsKey(key))
					{
						RegisterKey(key, target);
						return key;
					}
				}
			}
			return null;
		}

		public void Show()
		{
			// Rebuilds the set from the visible tab headers, discarding any nested set and any
			// pending keys.
			RegisterKeys(ribbonBar.Content.TabHeaders.Where(x => x.Visible));
			// A hidden form, such as one closed by Hide, is disposed and replaced; a visible form
			// only redraws its badges.
			if (previewForm != null && previewForm.Visible == false)
			{
				previewForm.Dispose();
				previewForm = null;
			}
			if (previewForm == null)
			{
				previewForm = new ShortcutKeysPreviewForm(this);
				var rect = ribbonBar.RectangleToScreen(ribbonBar.ClientRectangle);
				// The form is one font line taller than the ribbon, so badges that hang half below
				// the lowest targets stay inside it.
				rect.Height += previewForm.Font.Height;
				previewForm.Bounds = rect;
				previewForm.Show(ribbonBar.ParentForm);
			}
			else
			{
				previewForm.UpdateBackground();
			}
		}

		private void RegisterKeys(IEnumerable<IShortcutKeysTarget> targets)
		{
			Clear();
			foreach (IShortcutKeysTarget target in targets)
			{
				Register(target);
			}
		}

		public void Hide()
		{
			if (previewForm != null)
			{
				previewForm.Close();
			}
		}

		public void ProcessKey(char key)
		{
			string oldKeys = currentKeys;
			// currentKeys is null before the first Clear, and concatenation treats null as empty.
			currentKeys += char.ToUpper(key).ToString();
			// A sequence with no matching code is rolled back to what it was before this
			// character.
			if (!ProcessKeys(currentKeys))
				currentKeys = oldKeys;
		}

		#endregion Public Methods

		#region Private Methods

		private bool ProcessKeys(String keys)
		{
			RegisteredShortcutKeys shortcut = null;
			if (activeShortcutKeys.TryGetValue(keys, out shortcut))
			{
				// The target is used before its children are registered. RegisterKeys clears
				// currentKeys, so the next character starts a fresh sequence.
				shortcut.Target.Use();
				var children = shortcut.Target.GetShortcutKeyItems();
				if (children == null || children.Count == 0)
					Hide();
				else
				{
					RegisterKeys(children);
					// Without a preview form the children are still registered, but nothing is
					// drawn.
					if (previewForm != null)
						previewForm.UpdateBackground();
					else
						Hide();
				}
				return true;
			}
			else
				return false;
		}

		private void RegisterKey(string keys, IShortcutKeysTarget target)
		{
			// Targets that cannot be activated are left out, so they get no badge and no entry.
			if (!target.CanBeActivated) return;
			keys = keys.ToUpper();
			// Add throws on a duplicate code; Register checks ContainsKey first, using codes it
			// has already upper-cased.
			activeShortcutKeys.Add(keys, new RegisteredShortcutKeys(target, keys));
		}

		#endregion Private Methods
	}
}
