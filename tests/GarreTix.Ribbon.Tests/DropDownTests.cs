/*
 * Drives drop-down buttons, split buttons, galleries, collapsed groups and the collapsed ribbon on
 * a shown form with simulated mouse and key input. It checks which events fire, in what order, and
 * how the pop-ups lay out. Most tests add items to the fixture's group, show it and click,
 * appending each event to a list whose order the asserts compare. Some steps send real X input
 * through RibbonBarTests.Xdotool and read private fields by reflection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GarreTix.Common.Gui.DynamicItems;
using GarreTix.Ribbon.RibbonControl;
using Xunit;

public class DropDownTests
{
    /// <summary>Presses a key the way the message loop hands it to the open pop-up.</summary>
    private static void Key(Control popup, Keys key)
    {
        // 0x100 is WM_KEYDOWN, with the key code as wParam; PreProcessControlMessage runs the
        // pop-up's key handling without a real keyboard.
        Message msg = Message.Create(popup.Handle, 0x100, (IntPtr)key, IntPtr.Zero);
        popup.PreProcessControlMessage(ref msg);
    }

    /// <summary>
    /// Each entry logs its own Click, the button logs ItemClicked and the bar logs
    /// RibbonButtonClicked, so the log shows the order in which the three fire. The foreach
    /// variable is new on each pass, so each handler logs its own colour.
    /// </summary>
    private static RibbonDropDownButton Colours(RibbonFixture f, List<string> log)
    {
        var colours = (RibbonDropDownButton)f.Group.AddItem(new RibbonDropDownButton("Colours"));
        foreach (string name in new[] { "Red", "Blue" })
            colours.AddItem(new RibbonButton(name)).Click += (s, e) => log.Add("click " + name);
        colours.ItemClicked += (s, e) => log.Add("item " + e.Item.Label);
        f.Bar.RibbonButtonClicked += (s, e) => log.Add("ribbon " + e.Button.Label);
        return colours;
    }

    [Fact]
    public void EntryIsChosenWithTheMouseAndWithTheKeys()
    {
        using (var f = new RibbonFixture())
        {
            var log = new List<string>();
            RibbonDropDownButton colours = Colours(f, log);
            f.Show();

            f.Click(colours);
            var panel = (DropDownMenuPanel)f.Bar.DropDown.Content;
            Point blue = RibbonFixture.Center(colours.Items[1].Bounds);
            // The move sets the hovered entry and the release chooses it. The pop-up is then
            // expected to be gone and the events to run as the entry's click, then the bar's, then
            // the button's.
            RibbonFixture.Mouse(panel, "Move", blue);
            RibbonFixture.Mouse(panel, "Up", blue);
            Assert.Null(f.Bar.DropDown);
            Assert.Equal(new[] { "click Blue", "ribbon Blue", "item Blue" }, log);
            Assert.Same(colours.Items[1], colours.SelectedItem);

            RibbonFixture.Events();
            f.Click(colours);
            // A is expected to change nothing. Down then highlights the first entry, Red, and
            // Return chooses it, which is why the last log line is "item Red".
            Key(f.Bar.DropDown, Keys.A);
            Key(f.Bar.DropDown, Keys.Down);
            Key(f.Bar.DropDown, Keys.Return);
            Assert.Equal("item Red", log.Last());
            Assert.Same(colours.Items[0], colours.SelectedItem);

            // A menu taller than the panel's first size is laid out again without growing wider
            // than its pop-up.
            for (int i = 0; i < 10; i++)
                colours.AddItem(new RibbonButton("Colour " + i));
            RibbonFixture.Events();
            f.Click(colours);
            Assert.Equal(f.Bar.DropDown.Width, f.Bar.DropDown.Content.Width);
            f.Bar.DropDown.Close();
        }
    }

    /// <summary>
    /// Minimal data item whose caption is its name and which has no image.
    /// </summary>
    private class Data : IDataItem
    {
        public string Name { get; set; }
        public string Caption => Name;
        public Image Image => null;
    }

    /// <summary>
    /// GetData reports CurrentDataVersion through the ref parameter; the test expects the button to
    /// rebuild its dynamic entries only when that version differs from the one it last saw.
    /// </summary>
    private class Provider : IDynamicItemsProvider
    {
        public int CurrentDataVersion { get; set; } = 1;
        public List<IDataItem> Data = new List<IDataItem>();
        public IEnumerable<IDataItem> GetData(ref int dataVersion)
        {
            dataVersion = CurrentDataVersion;
            return Data;
        }
    }

    [Fact]
    public void DynamicEntriesFollowTheProvider()
    {
        using (var f = new RibbonFixture())
        {
            var log = new List<string>();
            RibbonDropDownButton colours = Colours(f, log);
            // Trace: at version 1, "Recent 1" follows the two static entries. Swapping the data
            // list leaves the version at 1, so the count stays 3. Raising it to 2 brings in
            // "Recent 2". The only step between swap and check is reading Items, so that read is
            // where the version is compared.
            var provider = new Provider { Data = { new Data { Name = "Recent 1" } } };
            colours.DynamicItemsProvider = provider;
            Assert.Equal(new[] { "Red", "Blue", "Recent 1" }, colours.Items.Select(i => i.Label));
            provider.Data = new List<IDataItem> { new Data { Name = "Recent 2" } };
            Assert.Equal(3, colours.Items.Count);
            provider.CurrentDataVersion = 2;
            Assert.Equal(new[] { "Red", "Blue", "Recent 2" }, colours.Items.Select(i => i.Label));
            f.Show();

            f.Click(colours);
            var panel = (DropDownMenuPanel)f.Bar.DropDown.Content;
            // Dynamic entries are picked with the mouse like static ones and reported through
            // ItemClicked.
            Point recent = RibbonFixture.Center(colours.Items[2].Bounds);
            RibbonFixture.Mouse(panel, "Move", recent);
            RibbonFixture.Mouse(panel, "Up", recent);
            Assert.Equal("item Recent 2", log.Last());
        }
    }

    [Fact]
    public void CustomPanelReturnsItsResult()
    {
        using (var f = new RibbonFixture())
        {
            var log = new List<string>();
            var colours = (RibbonDropDownButton)f.Group.AddItem(new RibbonDropDownButton("Colours"));
            // With a CustomPanel the pop-up shows the panel itself rather than a menu of entries.
            var panel = new RibbonDropDownPanel { Size = new Size(100, 50) };
            colours.CustomPanel = panel;
            colours.DefaultAction = input => log.Add("action " + input.Argument);
            colours.ResultSet += (s, e) => log.Add("result " + e.Result);
            f.Bar.RibbonItemChoiceChanged += (s, e) => log.Add("choice " + e.Item.Label + " " + e.Choice);
            f.Show();

            f.Click(colours);
            Assert.Same(panel, f.Bar.DropDown.Content);
            // SelectResult closes the pop-up and reports 42 three ways, in this order: the bar's
            // choice event, DefaultAction with 42 as its argument, then ResultSet.
            panel.SelectResult(42);
            Assert.Null(f.Bar.DropDown);
            Assert.Equal(new[] { "choice Colours 42", "action 42", "result 42" }, log);
            // The panel was created here and set on the button, so the test disposes it itself.
            panel.Dispose();
        }
    }

    [Fact]
    public void SplitButtonClicksWithItsMainPartAndOpensWithItsArrow()
    {
        using (var f = new RibbonFixture())
        {
            var paste = (RibbonSplitButton)f.Group.AddItem(new RibbonSplitButton("Paste", RibbonFixture.Image(Color.Gold), null));
            paste.AddItem(new RibbonButton("Paste special"));
            int clicks = 0;
            paste.Click += (s, e) => clicks++;
            var cut = (RibbonSplitButton)f.Group.AddItem(new RibbonSplitButton("Cut", RibbonFixture.Image(Color.Gray), null) { DefaultDisplayType = ButtonDisplayType.SmallIconWithLabel });
            f.Show();

            // A click on ButtonBounds fires Click and opens nothing; a click on
            // DropDownButtonBounds opens the menu and adds no click.
            RibbonFixture.Click(f.Body, RibbonFixture.Center(paste.ButtonBounds));
            Assert.Equal(1, clicks);
            Assert.Null(f.Bar.DropDown);
            RibbonFixture.Click(f.Body, RibbonFixture.Center(paste.DropDownButtonBounds));
            Assert.Equal(1, clicks);
            Assert.IsType<DropDownMenuPanel>(f.Bar.DropDown.Content);
            f.Bar.DropDown.Close();

            // Moved by its bounds, the main part still ends just below the image.
            Rectangle b = paste.Bounds;
            // Moving the whole item 10 pixels down must carry the main part with it, keeping its
            // bottom 2 pixels under the image.
            paste.Bounds = new Rectangle(b.X, b.Y + 10, b.Width, b.Height);
            Assert.Equal(paste.ImageBounds.Bottom + 2, paste.ButtonBounds.Bottom);

            // Bounds written back unchanged keep a small button as wide as it was.
            Rectangle cutBounds = cut.Bounds;
            // Cut shows a small icon with a label; writing its own bounds back must not widen it.
            cut.Bounds = cutBounds;
            Assert.Equal(cutBounds, cut.Bounds);
        }
    }

    /// <summary>
    /// Nine tiles in one group on a 500-pixel-wide form. The gallery's label adds nothing before
    /// the item text, so the expected log entries are just "Shape n".
    /// </summary>
    private static RibbonGallery Gallery(RibbonFixture f, List<string> log)
    {
        var shapes = new RibbonGalleryGroup("Shapes");
        for (int i = 0; i < 9; i++)
            shapes.Items.Add(new RibbonGalleryItem("Shape " + i));
        var gallery = (RibbonGallery)f.Group.AddItem(new RibbonGallery(3) { Groups = new List<RibbonGalleryGroup> { shapes } });
        f.Bar.RibbonGalleryItemSelected += (s, e) => log.Add(e.Gallery.Label + e.Item.Text);
        f.Form.Width = 500;
        f.Show();
        return gallery;
    }

    [Fact]
    public void GalleryTilesArePickedPageByPage()
    {
        using (var f = new RibbonFixture())
        {
            var log = new List<string>();
            RibbonGallery gallery = Gallery(f, log);
            Rectangle b = gallery.Bounds;
            Point firstTile = new Point(b.X + 20, b.Y + 20);
            // The points on the right-hand strip are used as the page-down arrow (just past a
            // third of the height) and the page-up arrow (near the top).
            Point down = new Point(b.Right - 7, b.Y + b.Height / 3 + 5);
            Point up = new Point(b.Right - 7, b.Y + 5);

            // Trace: the first tile logs Shape 0. Page down moves to page 1, where the first tile
            // is the item at index GalleryItemsCount. Two page-ups stop at page 0 and go no lower.
            RibbonFixture.Click(f.Body, firstTile);
            RibbonFixture.Click(f.Body, down);
            Assert.Equal(1, gallery.CurrentPage);
            RibbonFixture.Click(f.Body, firstTile);
            RibbonFixture.Click(f.Body, up);
            RibbonFixture.Click(f.Body, up);
            Assert.Equal(0, gallery.CurrentPage);
            Assert.Equal(new[] { "Shape 0", "Shape " + gallery.GalleryItemsCount }, log);
        }
    }

    [Fact]
    public void PressBetweenTilesAfterHoveringOneSelectsNothing()
    {
        using (var f = new RibbonFixture())
        {
            var log = new List<string>();
            RibbonGallery gallery = Gallery(f, log);
            Rectangle b = gallery.Bounds;
            RibbonFixture.Mouse(f.Body, "Move", new Point(b.X + 20, b.Y + 20));
            // Hovering the first tile, then pressing half an offset past its right edge, lands in
            // the gap before the second tile; the hover must not turn that press into a pick.
            Point gap = new Point(b.X + gallery.Padding + gallery.ItemOffset.Width / 2 + gallery.ItemWidth, b.Y + 20);
            RibbonFixture.Click(f.Body, gap);
            Assert.Empty(log);
        }
    }

    [Fact]
    public void GalleryListShowsGroupsScrollsAndPicks()
    {
        using (var f = new RibbonFixture())
        {
            var log = new List<string>();
            RibbonGallery gallery = Gallery(f, log);
            Rectangle b = gallery.Bounds;
            // The bottom of the right-hand strip opens the full list. The pop-up is kept in the
            // private dropDownControl field, so reflection reads it.
            RibbonFixture.Click(f.Body, new Point(b.Right - 7, b.Bottom - 5));
            var dropDown = (EnhancedDropDownControl)typeof(RibbonGallery).GetField("dropDownControl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(gallery);
            var list = (RibbonGalleryControl)dropDown.Content;
            RibbonFixture.Events();
            Assert.True(dropDown.Visible);

            Point over = list.PointToScreen(new Point(40, 40));
            RibbonBarTests.Xdotool("mousemove " + over.X + " " + over.Y);
            // In X11, button 5 is wheel down and button 4 is wheel up, so the scroll bar leaves 0
            // and then returns to it.
            RibbonBarTests.Xdotool("click 5");
            var scrollBar = list.Controls.OfType<VScrollBar>().Single();
            Assert.True(scrollBar.Visible && scrollBar.Value > 0);
            RibbonBarTests.Xdotool("click 4");
            Assert.Equal(0, scrollBar.Value);

            // Five tiles of this width fit in a row only without the scroll bar; once it shows,
            // the rows are laid out again so that no tile runs under it.
            list.ItemSize = new Size((list.Width - 32) / 5, 10);
            list.ItemSize = new Size((list.Width - 32) / 5, 60);
            // The private items list holds more than tiles, so only RibbonGalleryItemInfo entries
            // are checked against the client width.
            var tiles = ((List<IRibbonGalleryComponent>)typeof(RibbonGalleryControl).GetField("items", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(list)).OfType<RibbonGalleryItemInfo>();
            Assert.True(scrollBar.Visible);
            Assert.All(tiles, t => Assert.True(t.Bounds.Right <= list.ClientWidth));

            // Font height plus 6 places the point below the group heading, inside the first tile,
            // which is Shape 0.
            Point tile = new Point(20, list.Font.Height + 6 + 20);
            RibbonFixture.Mouse(list, "Move", tile);
            RibbonFixture.Mouse(list, "Up", tile);
            Assert.Equal(new[] { "Shape 0" }, log);
            Assert.False(dropDown.Visible);
            dropDown.Dispose();

            // Tiles wider than the pop-up's usable width open in one column.
            gallery.DropDownItemWidth = 500;
            RibbonFixture.Events();
            RibbonFixture.Click(f.Body, new Point(b.Right - 7, b.Bottom - 5));
            dropDown = (EnhancedDropDownControl)typeof(RibbonGallery).GetField("dropDownControl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(gallery);
            // A single column fills the pop-up's width less 28.
            Assert.Equal(dropDown.Width - 28, ((RibbonGalleryControl)dropDown.Content).ItemSize.Width);
            dropDown.Dispose();
        }
    }

    [Fact]
    public void CollapsedGroupOpensItsFloatingCopy()
    {
        using (var f = new RibbonFixture())
        {
            var log = new List<string>();
            var second = new RibbonGroup("Second");
            f.Tab.AddGroup(second);
            foreach (RibbonGroup group in new[] { f.Group, second })
                for (int i = 0; i < 6; i++)
                    group.AddItem(new RibbonButton(group.Text + " " + i, RibbonFixture.Image(Color.Red), null)).Click += (s, e) => log.Add(((RibbonItem)s).Label);
            ((RibbonDropDownButton)f.Group.AddItem(new RibbonDropDownButton("Colours"))).AddItem(new RibbonButton("Red"));
            ((RibbonDropDownButton)f.Group.Items.Last()).AddItem(new RibbonButton("Blue") { AutoDisplayType = false, DefaultDisplayType = ButtonDisplayType.SmallIcon });
            // At 100 pixels the group cannot fit and collapses; clicking it opens a floating copy
            // wider than the form.
            f.Form.Width = 100;
            f.Show();
            Assert.True(f.Group.IsCollapsed);

            RibbonFixture.Click(f.Body, RibbonFixture.Center(f.Group.Bounds));
            var floating = (FloatingRibbonGroup)f.Bar.GroupDropDown.Content;
            Assert.Same(f.Group, floating.OriginalRibbonGroup);
            Assert.True(floating.Width > 100);
            RibbonFixture.Events();
            Assert.True(f.Bar.GroupDropDown.Visible);
            // (10, 20) hits the first button of the copy, Group 0.
            RibbonFixture.Click(floating, new Point(10, 20));
            Assert.Equal(new[] { "Group 0" }, log);

            // A drop-down opened from the copy nests in the copy's pop-up and keeps the form active.
            Point colours = Enumerable.Range(0, floating.Width).Select(x => new Point(x, 20))
                .First(p => { RibbonFixture.Mouse(floating, "Move", p); return floating.HoverItem is RibbonDropDownButton; });
            RibbonFixture.Mouse(floating, "Down", colours);
            Assert.Same(f.Form, EnhancedDropDownControl.ActiveDropDownOwnerForm);
            // Blue has AutoDisplayType off, so it keeps SmallIcon inside the copy.
            Assert.Equal(ButtonDisplayType.SmallIcon, ((RibbonButton)((RibbonDropDownButton)floating.HoverItem).Items[1]).CurrentDisplayType);
            // The inner pop-up is closed before the group pop-up that holds it.
            f.Bar.DropDown.Close();
            f.Bar.GroupDropDown.Close();
        }
    }

    [Fact]
    public void CollapsedRibbonShowsTheActiveTabFloating()
    {
        using (var f = new RibbonFixture())
        {
            int clicks = 0;
            RibbonItem button = f.Group.AddItem(new RibbonButton("New"));
            button.Click += (s, e) => clicks++;
            f.Show();
            Point tab = RibbonFixture.Center(f.Tab.Header.HeaderBounds);
            // Hovering the tab first gives the double-click a tab to act on; OnDoubleClick is
            // protected and is called through reflection. Collapsed, the bar is only as high as
            // the tab strip.
            RibbonFixture.Mouse(f.Bar.Header, "Move", tab);
            typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f.Bar.Header, new object[] { EventArgs.Empty });
            Assert.True(f.Bar.IsCollapsed);
            Assert.Equal(f.Bar.TabHeaderSize, f.Bar.Height);

            // A click on the tab then shows its body in a FloatingRibbonContainer, which becomes
            // the tab's owner and is as high as the full ribbon less the tab strip.
            RibbonFixture.Click(f.Bar.Header, tab);
            RibbonFixture.Events();
            Assert.True(f.Bar.IsDisplayedFloatingRibbon);
            var container = (FloatingRibbonContainer)f.Tab.Owner;
            Assert.Equal(f.Bar.FullHeight - f.Bar.TabHeaderSize, container.Height);
            RibbonFixture.Click(container, RibbonFixture.Center(button.Bounds));
            Assert.Equal(1, clicks);

            ((ToolStripDropDown)container.Parent).Close();
            f.Bar.IsCollapsed = false;
            Assert.Same(f.Body, f.Tab.Owner);
            Assert.Equal(f.Body.ClientRectangle, f.Tab.BodyBounds);
        }
    }
}
