/*
 * Tests the ribbon's shortcut keys. Key tips shown with Alt narrow one level per typed letter,
 * from tab to group to item, and running an item hides them. The preview form draws its badges
 * over a copy of the ribbon. A split button gets separate keys for its main part and its arrow.
 * Escape hides the tips, and a Control shortcut works only while its item is in the bar. Some
 * tests drive real input through RibbonBarTests.Xdotool after FocusATextBox, while others call
 * ProcessKey or the form's ProcessCmdKey directly.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GarreTix.Ribbon.RibbonControl;
using Xunit;

public class ShortcutKeysTests
{
    /// <summary>
    /// Joins the manager's active keys, in their list order, as Key=Name pairs, so one level of
    /// tips compares as a single string such as "N=New,F=Find".
    /// </summary>
    private static string Keys(RibbonFixture f) => string.Join(",", f.Bar.ShortcutKeysManager.ActiveShortcutKeys.Select(k => k.Keys + "=" + k.Target.Name));

    /// <summary>
    /// Adds a text box labelled Find and shows the form. It then clicks the box's centre so the box
    /// takes the keys that follow, and moves the pointer to a spot inside the form away from the
    /// ribbon.
    /// </summary>
    private static RibbonTextBox FocusATextBox(RibbonFixture f)
    {
        var box = (RibbonTextBox)f.Group.AddItem(new RibbonTextBox { Label = "Find" });
        f.Show();
        // Item bounds are in body coordinates, so the centre is converted through the body before
        // it becomes a screen point.
        Point p = f.Body.PointToScreen(RibbonFixture.Center(box.Bounds));
        RibbonBarTests.Xdotool("mousemove " + p.X + " " + p.Y + " click 1");
        // Without a window manager, keys go to the window under the pointer.
        p = f.Form.PointToScreen(new Point(600, 300));
        RibbonBarTests.Xdotool("mousemove " + p.X + " " + p.Y);
        return box;
    }

    [Fact]
    public void AltShowsKeyTipsAndTypedLettersReachAButton()
    {
        using (var f = new RibbonFixture())
        {
            int clicks = 0;
            f.Group.AddItem(new RibbonButton("New")).Click += (s, e) => clicks++;
            FocusATextBox(f);
            // With focus in the text box, Alt brings up only the tab level, with the single key H
            // for the Home tab.
            RibbonBarTests.Xdotool("key alt");
            Assert.True(f.Bar.ShortcutKeysManager.ShortcutKeysDisplayed);
            Assert.Equal("H=Home", Keys(f));
            RibbonBarTests.Xdotool("key h");
            Assert.Equal("G=Group", Keys(f));
            RibbonBarTests.Xdotool("key g");
            // At group level both items of the group get keys, the button first and then the text
            // box.
            Assert.Equal("N=New,F=Find", Keys(f));
            RibbonBarTests.Xdotool("key n");
            Assert.Equal(1, clicks);
            // Running an item through its key also ends the key-tip display.
            Assert.False(f.Bar.ShortcutKeysManager.ShortcutKeysDisplayed);
        }
    }

    [Fact]
    public void KeyTipBadgesShowOverTheRibbonThatStaysVisibleAroundThem()
    {
        using (var f = new RibbonFixture())
        {
            f.Group.AddItem(new RibbonButton("New"));
            f.Show();
            f.Bar.ShowShortcutKeys();
            RibbonFixture.Events(300);
            // Single also checks that showing the tips opened exactly one preview form.
            Form preview = Application.OpenForms.OfType<GarreTix.Ribbon.RibbonControl.ShortcutKeys.ShortcutKeysPreviewForm>().Single();
            using (var shown = new Bitmap(preview.Width, preview.Height))
            using (var header = new Bitmap(f.Bar.Header.Width, f.Bar.Header.Height))
            {
                preview.DrawToBitmap(shown, new Rectangle(Point.Empty, shown.Size));
                f.Bar.Header.DrawToBitmap(header, new Rectangle(Point.Empty, header.Size));
                // The header's origin in preview coordinates, so Shown(x, y) reads the preview
                // pixel that lies over header pixel (x, y).
                Point offset = preview.PointToClient(f.Bar.Header.PointToScreen(Point.Empty));
                Color Shown(int x, int y) => shown.GetPixel(x + offset.X, y + offset.Y);
                Rectangle tab = f.Tab.Header.HeaderBounds;
                // An empty spot at x 400 and the tab's left edge match the live header, so the
                // ribbon shows through. Near the bottom middle of the tab the pixel differs, where
                // the badge sits.
                Assert.Equal(header.GetPixel(400, 5), Shown(400, 5));
                Assert.Equal(header.GetPixel(tab.X + 2, 5), Shown(tab.X + 2, 5));
                Assert.NotEqual(header.GetPixel(tab.X + tab.Width / 2, tab.Bottom - 2), Shown(tab.X + tab.Width / 2, tab.Bottom - 2));
            }
            // Closes the preview form before the fixture disposes the ribbon form.
            f.Bar.ShortcutKeysManager.Hide();
        }
    }

    [Fact]
    public void SplitButtonPartsAndDropDownsHaveKeysOfTheirOwn()
    {
        using (var f = new RibbonFixture())
        {
            var log = new List<string>();
            var paste = (RibbonSplitButton)f.Group.AddItem(new RibbonSplitButton("Paste"));
            paste.AddItem(new RibbonButton("Special"));
            paste.Click += (s, e) => log.Add("paste");
            var colours = (RibbonDropDownButton)f.Group.AddItem(new RibbonDropDownButton("Colours"));
            colours.AddItem(new RibbonButton("Red"));
            f.Show();
            var manager = f.Bar.ShortcutKeysManager;

            f.Bar.ShowShortcutKeys();
            // H picks the tab, G the group and P the split button's main part, which raises Click
            // once and opens no drop-down.
            foreach (char key in "HGP")
                manager.ProcessKey(key);
            Assert.Equal(new[] { "paste" }, log);
            Assert.Null(f.Bar.DropDown);

            f.Bar.ShowShortcutKeys();
            manager.ProcessKey('H');
            manager.ProcessKey('G');
            // Paste has two entries: P for the main part and A for its arrow, whose target is the
            // second entry.
            Assert.Equal("P=Paste,A=Paste,C=Colours", Keys(f));
            Rectangle arrow = manager.ActiveShortcutKeys[1].Target.Bounds;
            // The arrow target's Y is the split button's drop-down part shifted down by the body's
            // Top, so key targets are measured in bar coordinates.
            Assert.Equal(paste.DropDownButtonBounds.Y + f.Body.Top, arrow.Y);
            manager.ProcessKey('A');
            Assert.Same(paste, ((IDropDownPanel)f.Bar.DropDown.Content).Button);
            // Opening the arrow shows the drop-down without raising the split button's Click.
            Assert.Single(log);
            f.Bar.DropDown.Close();

            // Pumps messages so the closed drop-down is gone before the tips are shown again.
            RibbonFixture.Events();
            f.Bar.ShowShortcutKeys();
            foreach (char key in "HGC")
                manager.ProcessKey(key);
            Assert.Same(colours, ((IDropDownPanel)f.Bar.DropDown.Content).Button);
            f.Bar.DropDown.Close();
        }
    }

    [Fact]
    public void EscapeHidesTheKeyTips()
    {
        using (var f = new RibbonFixture())
        {
            FocusATextBox(f);
            RibbonBarTests.Xdotool("key alt");
            Assert.True(f.Bar.ShortcutKeysManager.ShortcutKeysDisplayed);
            RibbonBarTests.Xdotool("key Escape");
            Assert.False(f.Bar.ShortcutKeysManager.ShortcutKeysDisplayed);
        }
    }

    [Fact]
    public void ShortcutKeyRunsItsItemUntilTheItemIsRemoved()
    {
        using (var f = new RibbonFixture())
        {
            int clicks = 0;
            RibbonItem bold = f.Group.AddItem(new RibbonButton("Bold") { ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.B });
            bold.Click += (s, e) => clicks++;
            f.Show();
            // The message loop hands key presses to the form's ProcessCmdKey; DoEvents does not.
            MethodInfo processCmdKey = f.Form.GetType().GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic);
            object[] args = { new Message(), System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.B };
            Assert.True((bool)processCmdKey.Invoke(f.Form, args));
            Assert.Equal(1, clicks);
            f.Group.RemoveItem(bold);
            // Once the item leaves its group, Control+B is no longer handled and the count stays
            // at 1.
            Assert.False((bool)processCmdKey.Invoke(f.Form, args));
            Assert.Equal(1, clicks);
            f.Group.AddItem(bold);
            // Re-adding the item and then clearing the bar also removes the shortcut.
            f.Bar.Clear();
            Assert.False((bool)processCmdKey.Invoke(f.Form, args));
            Assert.Equal(1, clicks);
        }
    }
}
