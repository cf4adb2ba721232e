/*
 * Holds the groups of one ribbon tab, lays them out inside the tab's body bounds, and draws and
 * hit-tests them. Adding or removing a group marks the layout stale and keeps the bar's shortcut
 * registry in step; DrawBody recalculates a stale layout before drawing. A title-bar tab shows
 * every group as small icons. Any other tab starts at full style with five-item galleries, then
 * lays out and shrinks one step at a time until the groups fit, and finally grows its galleries
 * into any leftover space.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace GarreTix.Ribbon.RibbonControl
{
	public class RibbonTab
	{
		#region Public Constructors

		public RibbonTab(string localizationName) : this(localizationName, null)
		{
		}

		/// <summary>
		/// RibbonBar is still null during construction, so a page gets a null owner here; the Owner
		/// setter passes the real bar on later.
		/// </summary>
		public RibbonTab(string localizationName, RibbonPage page)
		{
			LocalizationName = localizationName;
			Caption = localizationName;
			this.page = page;
			if (this.page != null)
				this.page.Owner = RibbonBar;
			header = new RibbonTabHeader(this);
		}

		#endregion Public Constructors

		#region Public Properties

		public string Caption { get; set; }

		public Rectangle BodyBounds
		{
			get => bodyBounds;
			set => bodyBounds = value;
		}

		public RibbonContextTabGroup ContextGroup
		{
			get => contextGroup;
			set => contextGroup = value;
		}

		public List<RibbonGroup> Groups
		{
			get => groups;
			set => groups = value;
		}

		public RibbonTabHeader Header
		{
			get => header;
			set => header = value;
		}

		public bool IsPageTab
		{
			get => page != null;
		}

		public string LocalizationName { get; set; }

		public ContextMenuStrip Menu
		{
			get => menu;
			set => menu = value;
		}

		public string Name
		{
			get => name;
			set => name = value;
		}

		public RibbonBarBody Owner
		{
			get => owner;
			set
			{
				owner = value;
				// The bar comes from the first non-null body assigned while no bar is known; later
				// owner changes keep that bar.
				if (ribbonBar == null)
					ribbonBar = value == null ? null : value.Owner;
				if(page != null)
					page.Owner = RibbonBar;
			}
		}

		public object Tag { get; set; } = null;
		public RibbonBar RibbonBar
		{
			get => ribbonBar;
			set => ribbonBar = value;
		}

		public RibbonTabType Type
		{
			get => type;
			set => type = value;
		}

		public RibbonPage Page
		{
			get => page;
			private set => page = value;
		}

		public bool Visible
		{
			get
			{
				// A contextual tab is visible only while its context group is also visible.
				if (ContextGroup != null)
					return ContextGroup.Visible && visible;
				return visible;
			}
			set => visible = value;
		}

		/// <summary>
		/// Without an explicit value the bar's TabPadding is used, which requires RibbonBar.
		/// </summary>
		public Padding Padding { get => padding ?? RibbonBar.TabPadding; set => padding = value; }

		#endregion Public Properties

		#region Public Methods

		public void AddGroup(RibbonGroup group)
		{
			group.Owner = this;
			groups.Add(group);

			// Marks the layout stale so the next DrawBody recalculates it.
			invalidated = true;
			if (RibbonBar != null)
			{
				foreach (var item in group.Items)
					RibbonBar.RegisterShortcutKeys(item);
			}
		}

		public void RemoveGroup(RibbonGroup group)
		{
			group.Owner = null;
			groups.Remove(group);

			invalidated = true;
			if (RibbonBar != null)
			{
				foreach (var item in group.Items)
					RibbonBar.UnregisterShortcutKeys(item);
			}
		}

		public void DrawBody(PaintEventArgs e, PaintContext context)
		{
			if (RibbonBar == null)
				return;
			if (invalidated)
				CalculateLayout(e.Graphics, context);
			foreach (RibbonGroup group in groups)
			{
				if (group.IsEmpty)
					continue;
				if (group.Items.Count > 0 || group.IsCollapsed)
					group.Draw(e, context);
			}
		}

		public RibbonGroup GetGroupAt(Point point)
		{
			// Disabled and empty groups are never hit, even when they lie under the point.
			foreach (RibbonGroup group in groups)
			{
				if (!group.Enabled)
					continue;
				if (group.IsEmpty)
					continue;
				if (group.Bounds.Contains(point))
					return group;
			}
			return null;
		}

		public void CalculateLayout(Graphics g, PaintContext context)
		{
			// The flag is cleared before the bar check, so a tab without a bar does not retry
			// layout on every draw.
			invalidated = false;
			if (RibbonBar == null)
				return;

			if (type == RibbonTabType.TitleBar)
			{
				Parallel.ForEach(groups, x =>
				{
					x.Style = RibbonGroupDisplayStyle.SmallIcons;
				});
				// Centres the icon row vertically; e.g. a body 30 high with 16-pixel icons gives y
				// = 7.
				int y = (this.bodyBounds.Height - this.RibbonBar.SmallIconSize.Height) / 2;
				CalculateGroups(g, context, new Point(0, y));
				if (groups.Any())
					Owner.Width = groups.First().Bounds.Width;
			}
			else
			{
				// This query is lazy, so each AdjustSizes call re-sorts the groups and sees their
				// current styles.
				var orderedGroups = groups.OrderByDescending(x => x.CollapsePriority);

				// Keyed by gallery, so ToDictionary requires each gallery to appear in only one
				// group.
				var currentGalleryPages = groups.SelectMany(x => x.Items).OfType<RibbonGallery>()
					.ToDictionary(x => x, y => y.CurrentPage);

				// Every pass starts from the widest state (full groups and five-item galleries),
				// which AdjustSizes then shrinks.
				Parallel.ForEach(groups, x => { x.Style = RibbonGroupDisplayStyle.Full; });
				Parallel.ForEach(groups.SelectMany(x => x.Items), x =>
				{
					if (x is RibbonGallery gallery)
						gallery.GalleryItemsCount = 5;
				});

				int contentWidth = 0;

				do
				{
					// A compacted, docked ribbon places groups flush with the body; otherwise they
					// start 4 pixels right and down.
					if (RibbonBar.RibbonType == RibbonType.Compacted && !context.IsFloatingGroup)
						contentWidth = CalculateGroups(g, context, new Point(bodyBounds.X, bodyBounds.Y));
					else
						contentWidth = CalculateGroups(g, context, new Point(bodyBounds.X + 4, bodyBounds.Y + 4));
				} while (contentWidth >= BodyBounds.Width && AdjustSizes(orderedGroups));

				ResizeGalleries(g, context, contentWidth);

				// Calling CalculateGroups resets the current page for galleries. If we reset the
				// gallery pages here it will prevent the galleries from flickering to page 1.
				currentGalleryPages.ToList().ForEach(x => { x.Key.CurrentPage = x.Value; });
			}
		}

		private void ResizeGalleries(Graphics g, PaintContext context, int contentWidth)
		{
			// Resize the galleries if necessary to fill the empty space
			var galleries = groups.SelectMany(x => x.Items).OfType<RibbonGallery>().Where(x => x.Visible).ToList();
			if (galleries.Count > 0)
			{
				int narrowestItemWidth = galleries.Min(x => x.ItemWidth);
				// Grows the galleries only when the leftover space exceeds the narrowest gallery
				// item.
				if (BodyBounds.Width - contentWidth > narrowestItemWidth)
				{
					int galleryIndex = 0;
					int extraSpace = BodyBounds.Width - contentWidth;
					// Hands out space round-robin. Each turn subtracts one item plus its offset;
					// if space remains, the current gallery gains an item when it holds fewer than
					// five or has pages. E.g. 100 pixels with 40-pixel items and 4-pixel offsets
					// adds two items (100→56→12) before the next turn drops below zero.
					while (extraSpace > 0)
					{
						extraSpace -= galleries[galleryIndex].ItemWidth + galleries[galleryIndex].ItemOffset.Width;
						if (extraSpace > 0)
						{
							if (galleries[galleryIndex].GalleryItemsCount < 5 ||
								galleries[galleryIndex].TotalPages > 0)
								galleries[galleryIndex].GalleryItemsCount++;
						}
						galleryIndex++;
						if (galleryIndex >= galleries.Count)
							galleryIndex = 0;
					}
					if(context.IsFloatingGroup)
					{
						foreach (RibbonGallery gallery in galleries)
							gallery.GalleryItemsCount = Math.Min(7, gallery.GalleryItemsCount);
					}
					// A final layout with the grown galleries, here offset by the tab padding.
					CalculateGroups(g, context, new Point(bodyBounds.X + Padding.Left, bodyBounds.Y + Padding.Top));
				}
			}
		}

		private int CalculateGroups(Graphics g, PaintContext context, Point offset)
		{
			int contentWidth = offset.X;
			int y = offset.Y;
			foreach (RibbonGroup group in groups)
			{
				// A group is empty when it has no visible item other than separators; permanently
				// unavailable items count as absent unless the bar shows them.
				group.IsEmpty = !group.Items.Any(i => !(i is RibbonSeparator) && i.Visible && (RibbonBar.ShowPermanentlyNotAvailableFeatures || !i.PermanentlyNotAvailable));
				if (!group.IsEmpty)
				{
					group.Location = new Point(contentWidth, y);
					group.Height = bodyBounds.Height - Padding.Vertical;
					group.CalculateLayout(g, context);
					// Groups sit left to right 2 pixels apart, and the result is a right edge
					// rather than a width; e.g. offset 4 with groups 100 and 80 wide returns 4 +
					// 102 + 82 = 188.
					contentWidth += group.Bounds.Width + 2;
				}
			}

			return contentWidth;
		}

		private bool AdjustSizes(IOrderedEnumerable<RibbonGroup> orderedGroups)
		{
			// Each call shrinks by one step. First, the gallery showing the most items loses one,
			// down to a minimum of one item. Group styles change only after every gallery is down
			// to one item.
			RibbonGallery largestGallery = orderedGroups.SelectMany(x => x.Items.OfType<RibbonGallery>()).OrderByDescending(x => x.GalleryItemsCount).FirstOrDefault();
			if (largestGallery != null && largestGallery.GalleryItemsCount > 1)
			{
				largestGallery.GalleryItemsCount--;
				return true;
			}

			// Next, the highest-priority group in the widest remaining style moves down one step:
			// Full, LargeAndSmallButtons, LargeButtonAndIcons, SmallIcons, OneButton.
			RibbonGroup fullGroup = orderedGroups.FirstOrDefault(gr => gr.Style == RibbonGroupDisplayStyle.Full);
			if (fullGroup == null)
			{
				RibbonGroup largeSmallGroup = orderedGroups.FirstOrDefault(gr => gr.Style == RibbonGroupDisplayStyle.LargeAndSmallButtons);
				if (largeSmallGroup == null)
				{
					RibbonGroup largeButtonGroup = orderedGroups.FirstOrDefault(gr => gr.Style == RibbonGroupDisplayStyle.LargeButtonAndIcons);
					if (largeButtonGroup == null)
					{
						RibbonGroup smallIconGroup = orderedGroups.FirstOrDefault(gr => gr.Style == RibbonGroupDisplayStyle.SmallIcons);
						// Returns false when no group remains in any of the four shrinkable
						// styles, which ends the fitting loop.
						if (smallIconGroup == null)
							return false;

						smallIconGroup.Style = RibbonGroupDisplayStyle.OneButton;
					}
					else
					{
						largeButtonGroup.Style = RibbonGroupDisplayStyle.SmallIcons;
					}
				}
				else
				{
					largeSmallGroup.Style = RibbonGroupDisplayStyle.LargeButtonAndIcons;
				}
			}
			else
			{
				fullGroup.Style = RibbonGroupDisplayStyle.LargeAndSmallButtons;
			}

			return true;
		}

		#endregion Public Methods

		#region Private Fields

		private List<RibbonGroup> groups = new List<RibbonGroup>();
		private RibbonBarBody owner;
		private RibbonBar ribbonBar;
		private string name;
		private RibbonTabHeader header;
		private RibbonTabType type;
		private RibbonContextTabGroup contextGroup;
		private bool invalidated = true;
		private ContextMenuStrip menu;
		private Rectangle bodyBounds;
		private RibbonPage page;
		private bool visible = true;
		private Padding? padding = null;

		#endregion Private Fields
	}
}
