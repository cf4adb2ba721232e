/*
 * Base for a clickable item inside a ribbon group or drop-down button; it holds the item's bounds,
 * label, shortcut keys and state updaters, and turns mouse input into clicks. A mouse press
 * activates the item through its ribbon body and repaints it at once. A release clicks only when
 * the press began on this item, and a click runs DefaultAction before the Click subscribers. The
 * item reaches its ribbon bar through its drop-down owner or else its parent group, and the
 * shortcut and updater setters re-register with that bar.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GarreTix.Common.Drawing;
using GarreTix.Ribbon.RibbonControl.ShortcutKeys;
using GarreTix.Ribbon.RibbonForms;

namespace GarreTix.Ribbon.RibbonControl
{
	public abstract class RibbonItem : IShortcutKeysTarget
	{
		#region Public Delegates

		public delegate void ClickEventHandler(object sender, EventArgs e);

		#endregion Public Delegates

		#region Internal Constructors

		internal RibbonItem()
		{
		}

		#endregion Internal Constructors

		#region Public Constructors

		public RibbonItem(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// Label is written to the field directly, so OnLabelChanged does not run during
		/// construction.
		/// </summary>
		public RibbonItem(string name, string localizationName) : this(name)
		{
			this.localizationName = localizationName;
			this.label = localizationName;
		}

		/// <summary>
		/// Parent group and owner are not copied, so RibbonBar is null here and the ShortcutKeys
		/// setter registers nothing until the copy is placed. Label goes through its setter, so
		/// OnLabelChanged runs whenever the source label is non-null.
		/// </summary>
		public RibbonItem(RibbonItem item)
		{
			Click = item.Click;
			DefaultAction = item.DefaultAction;
			bounds = item.bounds;
			Label = item.Label;
			Name = item.Name;
			ShortcutKeys = item.ShortcutKeys;
			StretchVertically = item.StretchVertically;
			Tag = item.Tag;
			WrapAfter = item.WrapAfter;
		}

		#endregion Public Constructors

		#region Public Events

		public event ClickEventHandler Click;

		#endregion Public Events

		#region Public Properties

		public virtual Rectangle Bounds
		{
			get => bounds;
			set => bounds = value;
		}

		public virtual bool CanBeActivated => true;

		public virtual Cursor Cursor => Cursors.Default;

		public Action<ActionInput> DefaultAction { get; set; }

		public bool Enabled
		{
			get => enabled;
			set => enabled = value;
		}

		public bool IsDataItem { get; set; }

		protected bool IsMouseDown
		{
			get => isMouseDown;
			set => isMouseDown = value;
		}

		public bool IsTemporarilyHidden { get; internal set; }
		public string Label
		{
			get => label;
			set
			{
				if (label != value)
				{
					label = value;
					OnLabelChanged();
				}
			}
		}
		public string LocalizationName
		{
			get => localizationName;
			set => localizationName = value;
		}
		public Point Location
		{
			get => bounds.Location;
			set => bounds.Location = value;
		}

		public string Name
		{
			get => name;
			set => name = value;
		}
		public RibbonDropDownButton Owner
		{
			get => owner;
			set => owner = value;
		}

		public bool PermanentlyNotAvailable
		{
			get => permanentlyNotAvailable;
			set => permanentlyNotAvailable = value;
		}

		/// <summary>
		/// A drop-down button owner takes precedence over the parent group; an item with neither
		/// has no bar.
		/// </summary>
		public RibbonBar RibbonBar
		{
			get
			{
				if (owner != null)
					return owner.RibbonBar;
				if (parentGroup != null)
					return parentGroup.RibbonBar;
				return null;
			}
		}

		/// <summary>
		/// Assumes a group that has been placed on a tab, as it does not guard ParentGroup.Owner
		/// against null. Items of a floating copy belong to the copy's own body.
		/// </summary>
		public RibbonBarBody RibbonBarBody
		{
			get
			{
				if (ParentGroup == null)
					return null;
				return ParentGroup.FloatingOwner ?? ParentGroup.Owner.Owner;
			}
		}

		public virtual RibbonGroup ParentGroup
		{
			get => parentGroup;
			set => parentGroup = value;
		}

		public Keys ShortcutKeys
		{
			get => shortcutKeys;
			set
			{
				// Keys are unregistered under their old value before the change and registered
				// again afterwards, so the bar's registry does not keep the old combination.
				if(RibbonBar != null)
					RibbonBar.UnregisterShortcutKeys(this);
				shortcutKeys = value;
				if (RibbonBar != null)
					RibbonBar.RegisterShortcutKeys(this);
			}
		}

		public object Argument
		{
			get => argument;
			set => argument = value;
		}

		public object[] Arguments
		{
			get => arguments;
			set => arguments = value;
		}

		public Size Size
		{
			get => bounds.Size;
			set => bounds.Size = value;
		}
		public string TooltipDescription
		{
			get => tooltipDescription;
			set => tooltipDescription = value;
		} 

		public Image TooltipImage
		{
			get => tooltipImage;
			set => tooltipImage = value;
		}

		public RibbonItemStateUpdater StateUpdater
		{
			get => stateUpdater;
			set
			{
				// Same pattern as ShortcutKeys: the item itself is re-registered so the bar sees
				// the new updater.
				if (RibbonBar != null)
					RibbonBar.UnregisterStateUpdatable(this);
				stateUpdater = value;
				if (RibbonBar != null)
					RibbonBar.RegisterStateUpdatable(this);
			}
		}

		public object Tag
		{
			get => tag;
			set => tag = value;
		}

		public bool StretchVertically
		{
			get => stretchVertically;
			set => stretchVertically = value;
		}

		public bool WrapAfter
		{
			get => wrapAfter;
			set => wrapAfter = value;
		}

		public bool Visible
		{
			get => visible;
			set
			{
				if(visible != value)
				{
					visible = value;
					// A relayout happens only when the group sits on a tab inside a body;
					// otherwise only the flag changes.
					if (parentGroup != null && parentGroup.Owner != null && parentGroup.Owner.Owner != null)
						parentGroup.Owner.Owner.UpdateLayout();
				}
			}
		}

		public RibbonItemStateUpdater VisibilityStateUpdater
		{
			get => visibilityStateUpdater;
			set
			{
				if (RibbonBar != null)
					RibbonBar.UnregisterStateUpdatable(this);
				visibilityStateUpdater = value;
				if (RibbonBar != null)
					RibbonBar.RegisterStateUpdatable(this);
			}
		}

		#endregion Public Properties

		#region Public Methods

		public virtual void CalculateLayout(Graphics g, PaintContext context)
		{
			// This needs a parent group; a stretched item takes the group's inner height and keeps
			// its own width.
			if (StretchVertically)
			{
				Size = new Size(Size.Width, ParentGroup.InnerBounds.Height);
			}
		}

		public abstract RibbonItem Clone();

		public abstract void Draw(PaintEventArgs e, PaintContext context);

		public virtual void MouseDown(MouseEventArgs e)
		{
			// The flag records a press that started on this item, which MouseUp requires before
			// clicking; Invalidate(true) paints synchronously so the change shows immediately.
			isMouseDown = true;
			Activate();
			Invalidate(true);
		}

		public virtual void MouseLeave()
		{
		}

		public virtual void MouseMove(MouseEventArgs e)
		{
		}

		public virtual void MouseUp(MouseEventArgs e)
		{
			// A release with no matching press here, or after CancelClick cleared the flag, does
			// not click.
			if (isMouseDown)
			{
				PerformClick();
				isMouseDown = false;
			}
		}

		public void PerformClick()
		{
			OnClick(new EventArgs());
		}

		#endregion Public Methods

		#region Protected Methods

		protected System.Drawing.Point PointToScreen(Point point)
		{
			// Docked items map through the ribbon body; items of a floating group use the floating
			// owner's own mapping.
			if (ParentGroup.FloatingOwner == null)
				return RibbonBar.Body.PointToScreen(point);
			else
				return ParentGroup.FloatingOwner.AdjustedPointToScreen(point);
		}

		public void Invalidate(bool update = false)
		{
			// Only the item's own rectangle is invalidated; with update set, Update paints it
			// before returning instead of waiting for the message queue.
			if (parentGroup != null && parentGroup.RibbonBar != null)
			{
				parentGroup.RibbonBar.Body.Invalidate(bounds);
				if (update)
					parentGroup.RibbonBar.Body.Update();
			}
		}

		string IShortcutKeysTarget.Name => label;

		/// <summary>
		/// Item bounds are relative to the body, so the body's Top is added; e.g. bounds at y 10 in
		/// a body whose Top is 40 give y 50. This needs RibbonBarBody to be non-null.
		/// </summary>
		Rectangle IShortcutKeysTarget.Bounds => DrawingUtils.OffsetRectangle(this.bounds, 0, RibbonBarBody.Top);

		void IShortcutKeysTarget.Use()
		{
			DoDefaultAction();
		}

		/// <summary>
		/// Null means the item has no nested targets, so the shortcut manager hides its preview
		/// after using it.
		/// </summary>
		System.Collections.Generic.IList<IShortcutKeysTarget> IShortcutKeysTarget.GetShortcutKeyItems()
		{
			return null;
		}

		/// <summary>
		/// A shortcut acts like a mouse press and release: activate first, then click.
		/// </summary>
		protected virtual void DoDefaultAction()
		{
			Activate();
			PerformClick();
		}

		#endregion Protected Methods

		#region Internal Methods

		/// <summary>
		/// Moves the backing field directly, so an override of the Bounds setter is not involved.
		/// </summary>
		internal virtual void Offset(int x, int y)
		{
			bounds.Offset(x, y);
		}

		internal void CancelClick()
		{
			IsMouseDown = false;
		}

		#endregion Internal Methods

		#region Private Methods

		private void Activate()
		{
			// An item outside any group has no body, and activation is then skipped.
			RibbonBarBody?.ActivateRibbonItem(this);
		}

		protected virtual void OnClick(EventArgs e)
		{
			// DefaultAction receives this item with a null second argument, and it runs before the
			// Click handlers.
			if (DefaultAction != null)
				DefaultAction(new ActionInput(this, null));
			Click?.Invoke(this, e);
		}

		protected virtual void OnLabelChanged()
		{
		}

		#endregion Private Methods

		#region Private Fields

		private object argument;
		private object[] arguments;
		private RibbonItemStateUpdater visibilityStateUpdater;
		private RibbonGroup parentGroup;
		private RibbonDropDownButton owner;
		private string name;
		private string localizationName;
		private string label;
		private Keys shortcutKeys;
		private bool enabled = true;
		private bool permanentlyNotAvailable;
		/// <summary>
		/// Protected, so subclasses can write geometry without going through the virtual Bounds
		/// setter.
		/// </summary>
		protected Rectangle bounds;
		private bool visible = true;
		private object tag;
		private bool stretchVertically;
		private bool isMouseDown;
		private bool wrapAfter;
		private string tooltipDescription;
		private Image tooltipImage;
		private RibbonItemStateUpdater stateUpdater;

		#endregion Private Fields
	}
}
