/*
 * Abstract base for items shown in the ribbon header strip, holding their caption, bounds,
 * alignment and visibility. Subclasses draw themselves and set HeaderBounds from a starting x in
 * CalculateLayout. Each item also acts as a shortcut-key target, exposing its caption as the name
 * and its header bounds as the target area.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GarreTix.Ribbon.RibbonControl.ShortcutKeys;

namespace GarreTix.Ribbon.RibbonControl
{
    public abstract class RibbonHeaderItem : IShortcutKeysTarget
    {
        private RibbonBarHeader owner;
        private bool visible = true;
        private Rectangle headerBounds;
        private string caption;
        private RibbonHeaderItemAlignment alignment = RibbonHeaderItemAlignment.Left;

        public RibbonHeaderItem(string headerText)
        {
            caption = headerText;
        }

        public abstract void DrawHeader(PaintEventArgs e);
        public abstract void CalculateLayout(Graphics g,int x);

        public virtual RibbonBarHeader Owner
        {
            get { return owner; }
            set { owner = value; }
        }

        public RibbonBar RibbonBar
        {
            get
            {
                // An item that is not yet attached to a header has no ribbon, so callers get null
                // rather than an exception.
                if (Owner == null)
                {
                    return null;
                }
                else
                {
                    return Owner.Owner;
                }
            }
        }

        public virtual bool Visible
        {
            get { return this.visible; }
            set { this.visible = value; }
        }

        public Rectangle HeaderBounds
        {
            get { return headerBounds; }
            set { headerBounds = value; }
        }

        public virtual string Caption
        {
            get { return caption; }
            set { caption = value; }
        }

        public RibbonHeaderItemAlignment Alignment
        {
            get { return alignment; }
            set { alignment = value; }
        }

		string IShortcutKeysTarget.Name
		{
			get { return caption; }
		}

		Rectangle IShortcutKeysTarget.Bounds
		{
			get { return headerBounds; }
		}

		/// <summary>
		/// Returns null instead of an empty list, so callers must treat null as meaning there are
		/// no nested targets.
		/// </summary>
		public virtual IList<IShortcutKeysTarget> GetShortcutKeyItems()
		{
			return null;
		}

		/// <summary>
		/// Does nothing here; subclasses override it for the action taken when the item is used.
		/// </summary>
		public virtual void Use()
		{
		}

		/// <summary>
		/// Header items can always be activated by shortcut keys.
		/// </summary>
		bool IShortcutKeysTarget.CanBeActivated
		{
			get { return true; }
		}

        public virtual void MouseMove(MouseEventArgs e)
        {
        }

        public virtual void MouseLeave()
        {
        }

        public virtual void MouseEnter()
        {
        }

    }
}
