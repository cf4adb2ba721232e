/*
 * Checks a page tab whose left-hand menu either shows content inside the page or, for a plain
 * entry, closes the page. Press hovers and then presses an entry, with no release. The test opens
 * the File page from another active tab, checks where the page sits, presses an entry with
 * content, a disabled entry and Close, and finally reopens the page and closes it through
 * ClosePage. Each close is expected to return to the tab that was active before.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GarreTix.Ribbon.RibbonControl;
using Xunit;

public class PageTests
{
    private class InfoContent : BaseMenuPageContent
    {
        /// <summary>
        /// Counts UpdateContent calls, to show the content is refreshed once when it is shown.
        /// </summary>
        public int Updates;
        public override void UpdateContent() => Updates++;
    }

    /// <summary>
    /// Entries act on the mouse press alone; the move first makes the entry the hovered one.
    /// </summary>
    private static void Press(RibbonPageMenu menu, RibbonPageMenuItem item)
    {
        RibbonFixture.Mouse(menu, "Move", RibbonFixture.Center(item.Bounds));
        RibbonFixture.Mouse(menu, "Down", RibbonFixture.Center(item.Bounds));
        RibbonFixture.Events(50);
    }

    [Fact]
    public void PageMenuShowsContentAndClosesOnAPlainEntry()
    {
        using (var f = new RibbonFixture())
        {
            var page = new RibbonPage();
            var info = new InfoContent();
            RibbonPageMenuItem infoItem = page.Menu.Add("info", "Info", content: info);
            page.Menu.AddSeparator();
            // The disabled entry sits between a content entry and a plain entry, so a press on it
            // must do neither.
            RibbonPageMenuItem disabled = page.Menu.Add("print", "Print");
            disabled.Enabled = false;
            RibbonPageMenuItem close = page.Menu.Add("close", "Close");
            RibbonTab file = f.Bar.AddTab(new RibbonTab("File", page));
            RibbonTab insert = f.Bar.AddTab(new RibbonTab("Insert"));
            var log = new List<string>();
            f.Bar.RibbonMenuItemClick += (s, e) => log.Add("bar " + e.Item.Caption);
            page.RibbonMenuItemClick += (s, e) => log.Add("page " + e.Item.Caption);
            page.Menu.RibbonMenuItemClick += (s, e) => log.Add("menu " + e.Item.Caption);
            f.Show();
            // Insert is made active first so the tests can see the page return to it on close.
            f.Bar.ActiveTab = insert;

            RibbonFixture.Click(f.Bar.Header, RibbonFixture.Center(file.Header.HeaderBounds));
            // The page is placed on the form itself, from the bottom of the tab strip to the
            // bottom of the client area.
            Assert.Same(f.Form, page.Parent);
            Assert.True(page.Visible);
            Assert.Equal(f.Bar.Header.Bottom, page.Top);
            Assert.Equal(f.Form.ClientSize.Height - page.Top, page.Height);

            Press(page.Menu, infoItem);
            // Content sits two levels below the page, gets the bar as its owner and is updated
            // once.
            Assert.Same(page, info.Parent.Parent);
            Assert.Same(f.Bar, info.Owner);
            Assert.Equal(1, info.Updates);
            Press(page.Menu, disabled);
            Assert.Same(file, f.Bar.ActiveTab);
            Assert.Empty(log);

            // Close raises the event on the bar, then the page, then the menu. It also takes the
            // page off the form and restores Insert.
            Press(page.Menu, close);
            Assert.Same(insert, f.Bar.ActiveTab);
            Assert.Null(page.Parent);
            Assert.Equal(new[] { "bar Close", "page Close", "menu Close" }, log);

            f.Bar.ActiveTab = file;
            Assert.True(page.Visible);
            f.Bar.ClosePage();
            Assert.Same(insert, f.Bar.ActiveTab);
            Assert.False(page.Visible);
            page.Dispose();
        }
    }
}
