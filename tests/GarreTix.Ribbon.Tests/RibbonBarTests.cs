/*
 * Checks the ribbon bar end to end on a shown form: tab switching, clicks on buttons, check boxes
 * and their events, in-place editing of text and numeric boxes, layout as groups shrink or the
 * ribbon is compacted or zoomed, state updaters, context tab groups, header buttons, the wheel and
 * rendering. Events are collected in lists, and the asserts compare both their values and their
 * order. Some steps call protected Control methods by reflection, and others send real X input
 * through Xdotool.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GarreTix.Ribbon.RibbonControl;
using Xunit;

public class RibbonBarTests
{
    /// <summary>
    /// Text and numeric boxes edit through a TextBox on the body, and Single fails unless exactly
    /// one is there.
    /// </summary>
    private static TextBox Editor(RibbonFixture f) => f.Body.Controls.OfType<TextBox>().Single();

    private static void Key(Control control, Keys key)
    {
        // OnKeyDown is protected, so it is called by reflection, skipping the message loop.
        typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .Invoke(control, new object[] { new KeyEventArgs(key) });
    }

    [Fact]
    public void TabsSwitchByClickAndBySelectNextAndPrevious()
    {
        using (var f = new RibbonFixture())
        {
            RibbonTab insert = f.Bar.AddTab(new RibbonTab("Insert"));
            RibbonTab view = f.Bar.AddTab(new RibbonTab("View"));
            f.Show();
            var switched = new List<string>();
            var user = new List<string>();
            f.Bar.TabSwitched += (s, e) => switched.Add(e.Tab.Caption);
            f.Bar.UserTabSwitched += (s, e) => user.Add(e.Tab.Caption);

            // Trace with tabs Home, Insert, View: the click selects View. SelectNextTab at the
            // last tab does nothing, SelectPreviousTab gives Insert and SelectNextTab gives View.
            // Setting ActiveTab gives Home but is not counted as a user switch.
            RibbonFixture.Mouse(f.Bar.Header, "Down", RibbonFixture.Center(view.Header.HeaderBounds));
            RibbonFixture.Mouse(f.Bar.Header, "Up", RibbonFixture.Center(view.Header.HeaderBounds));
            Assert.Same(view, f.Bar.ActiveTab);
            Assert.Same(view, f.Body.Tab);
            f.Bar.SelectNextTab();
            f.Bar.SelectPreviousTab();
            f.Bar.SelectNextTab();
            f.Bar.ActiveTab = f.Tab;

            Assert.Equal(new[] { "View", "Insert", "View", "Home" }, switched);
            Assert.Equal(new[] { "View", "Insert", "View" }, user);
        }
    }

    [Fact]
    public void ButtonClickRunsActionClickAndRibbonEvent()
    {
        using (var f = new RibbonFixture())
        {
            var log = new List<string>();
            RibbonButton button = (RibbonButton)f.Group.AddItem(new RibbonButton("Bold") { CheckOnClick = true });
            // With CheckOnClick the state flips before DefaultAction runs, so the action sees
            // True. Click and the bar's event follow, in that order.
            button.DefaultAction = input => log.Add("action " + ((RibbonButton)input.Source).IsChecked);
            button.Click += (s, e) => log.Add("click");
            f.Bar.RibbonButtonClicked += (s, e) => log.Add("ribbon " + e.Button.Label);
            f.Show();

            f.Click(button);
            Assert.Equal(new[] { "action True", "click", "ribbon Bold" }, log);
            f.Click(button);
            Assert.False(button.IsChecked);
        }
    }

    [Fact]
    public void PressThatLeavesTheItemClicksNothing()
    {
        using (var f = new RibbonFixture())
        {
            RibbonButton button = (RibbonButton)f.Group.AddItem(new RibbonButton("Bold"));
            RibbonButton other = (RibbonButton)f.Group.AddItem(new RibbonButton("Italic"));
            int clicks = 0;
            button.Click += (s, e) => clicks++;
            other.Click += (s, e) => clicks++;
            f.Show();

            // Pressing on Bold, moving over Italic and back, then releasing must click neither
            // button; a disabled button also ignores a full click.
            RibbonFixture.Mouse(f.Body, "Move", RibbonFixture.Center(button.Bounds));
            RibbonFixture.Mouse(f.Body, "Down", RibbonFixture.Center(button.Bounds));
            RibbonFixture.Mouse(f.Body, "Move", RibbonFixture.Center(other.Bounds));
            RibbonFixture.Mouse(f.Body, "Move", RibbonFixture.Center(button.Bounds));
            RibbonFixture.Mouse(f.Body, "Up", RibbonFixture.Center(button.Bounds));
            button.Enabled = false;
            f.Click(button);
            Assert.Equal(0, clicks);
        }
    }

    [Fact]
    public void CheckBoxReportsItsState()
    {
        using (var f = new RibbonFixture())
        {
            RibbonCheckBox box = (RibbonCheckBox)f.Group.AddItem(new RibbonCheckBox("Ruler"));
            var states = new List<bool>();
            f.Bar.RibbonCheckBoxChecked += (s, e) => states.Add(e.CheckBox.IsChecked);
            f.Show();
            // Two clicks report true, then false.
            f.Click(box);
            f.Click(box);
            Assert.Equal(new[] { true, false }, states);
        }
    }

    [Fact]
    public void TypingIntoTextBoxChangesAndConfirmsText()
    {
        using (var f = new RibbonFixture())
        {
            RibbonTextBox box = (RibbonTextBox)f.Group.AddItem(new RibbonTextBox { Label = "Name" });
            var log = new List<string>();
            f.Bar.RibbonItemTextChanged += (s, e) => log.Add("changed " + e.Text);
            f.Bar.RibbonItemTextConfirmed += (s, e) => log.Add("confirmed " + e.Text);
            f.Show();

            // The editor opens over the box's text area. Enter reports the change and then the
            // confirmation, and hides the editor.
            f.Click(box);
            TextBox editor = Editor(f);
            Assert.True(editor.Visible);
            Assert.True(box.TextBounds.Contains(RibbonFixture.Center(editor.Bounds)));
            editor.Text = "ab";
            Key(editor, Keys.Enter);
            Assert.Equal(new[] { "changed ab", "confirmed ab" }, log);
            Assert.False(editor.Visible);

            f.Click(box);
            editor.Text = "abc";
            // Escape hides the editor with no further event, yet the box still reads "abc".
            Key(editor, Keys.Escape);
            Assert.False(editor.Visible);
            Assert.Equal("abc", box.Text);
            Assert.Equal(3, log.Count);
        }
    }

    [Fact]
    public void NumericBoxSpinsWithinItsLimitsAndTakesTypedValues()
    {
        using (var f = new RibbonFixture())
        {
            var box = (RibbonNumericUpDown)f.Group.AddItem(new RibbonNumericUpDown { Label = "Size", Minimum = 1, Maximum = 3, Size = new Size(100, 20) });
            // Starting at 2 with no event. Trace: up gives 3, up at the maximum still reports 3,
            // down gives 2 and 1, and down at the minimum reports 1 again. Typed 2.5 is taken, and
            // unreadable "abc" reports 2.5 again.
            box.SetValueWithoutEvents(2);
            var values = new List<decimal>();
            f.Bar.RibbonItemValueChanged += (s, e) => values.Add(e.Value);
            f.Show();

            RibbonFixture.Click(f.Body, RibbonFixture.Center(box.UpButtonBounds));
            RibbonFixture.Click(f.Body, RibbonFixture.Center(box.UpButtonBounds));
            Assert.Equal("3", Editor(f).Text);
            RibbonFixture.Click(f.Body, RibbonFixture.Center(box.DownButtonBounds));
            RibbonFixture.Click(f.Body, RibbonFixture.Center(box.DownButtonBounds));
            RibbonFixture.Click(f.Body, RibbonFixture.Center(box.DownButtonBounds));
            Editor(f).Text = "2.5";
            Key(Editor(f), Keys.Enter);
            f.Click(box);
            Editor(f).Text = "abc";
            Key(Editor(f), Keys.Enter);
            Assert.Equal(new[] { 3m, 3m, 2m, 1m, 1m, 2.5m, 2.5m }, values);
        }
    }

    [Fact]
    public void NumericLabelMovesWithItsBoxInRowLayout()
    {
        using (var f = new RibbonFixture())
        {
            f.Group.Layout = RibbonGroupLayout.LeftRight;
            var box = (RibbonNumericUpDown)f.Group.AddItem(new RibbonNumericUpDown { Label = "Size", Size = new Size(100, 20) });
            f.Show();
            // In row layout the label lines up with the box's text row.
            Assert.Equal(box.TextBounds.Y, box.LabelBounds.Y);
        }
    }

    [Fact]
    public void HoveredMenuItemPaintsWithZeroWidth()
    {
        using (var f = new RibbonFixture())
        {
            var paste = (RibbonSplitButton)f.Group.AddItem(new RibbonSplitButton("Paste", RibbonFixture.Image(Color.Gold), null));
            // There is no assert: the test passes if Draw returns for a hovered entry of zero
            // width.
            var entry = new RibbonMenuItem("Paste special") { Owner = paste, Item = paste, Bounds = new Rectangle(10, 10, 0, 20) };
            using (var bitmap = new Bitmap(100, 40))
            using (Graphics g = Graphics.FromImage(bitmap))
                entry.Draw(new PaintEventArgs(g, new Rectangle(0, 0, 100, 40)), true);
        }
    }

    [Fact]
    public void DialogLauncherOpensTheGroupDialog()
    {
        using (var f = new RibbonFixture())
        {
            f.Group.ShowDialogButton = true;
            f.Group.AddItem(new RibbonButton("New"));
            var opened = new List<RibbonGroup>();
            f.Bar.DialogOpen += (s, e) => opened.Add(e.Group);
            f.Show();
            Rectangle symbol = f.Group.DialogButtonBounds;
            using (var bitmap = new Bitmap(f.Body.Width, f.Body.Height))
            {
                f.Body.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
                // A third of the way down the launcher symbol, some pixel must have the group fore
                // colour, so the symbol is drawn.
                Assert.Contains(Enumerable.Range(symbol.X, symbol.Width), x => bitmap.GetPixel(x, symbol.Y + symbol.Height / 3).ToArgb() == f.Bar.Style.GroupForeColor.ToArgb());
            }
            RibbonFixture.Click(f.Body, RibbonFixture.Center(symbol));
            Assert.Equal(new[] { f.Group }, opened);
        }
    }

    [Fact]
    public void GroupsShrinkStepByStepAsTheFormNarrows()
    {
        using (var f = new RibbonFixture())
        {
            RibbonGroup second = new RibbonGroup("Second");
            f.Tab.AddGroup(second);
            foreach (RibbonGroup group in new[] { f.Group, second })
                for (int i = 0; i < 6; i++)
                    group.AddItem(new RibbonButton("Button " + i, RibbonFixture.Image(Color.Red), null));
            f.Show();
            Assert.All(f.Tab.Groups, g => Assert.Equal(RibbonGroupDisplayStyle.Full, g.Style));
            int fullWidth = second.Bounds.Right;

            var styles = new List<RibbonGroupDisplayStyle>();
            // Widths 900, 860 and so on down to 60, 22 steps in all. At each step the second group
            // must end inside the body unless every group has collapsed. The recorded styles must
            // never fall back, ending at SmallIcons, with the first group left as one 40-pixel
            // button.
            for (int width = 900; width > 40; width -= 40)
            {
                f.Form.Width = width;
                RibbonFixture.Events(20);
                Assert.True(second.Bounds.Right < f.Body.Width || f.Tab.Groups.All(g => g.IsCollapsed));
                styles.Add(second.Style);
            }
            Assert.True(fullWidth > 500);
            Assert.Equal(RibbonGroupDisplayStyle.SmallIcons, styles.Last());
            Assert.Equal(styles.OrderBy(s => s).ToList(), styles);
            Assert.Equal(RibbonGroupDisplayStyle.OneButton, f.Group.Style);
            Assert.Equal(40, f.Group.Bounds.Width);
        }
    }

    [Fact]
    public void CompactRibbonPutsItemsInOneRow()
    {
        using (var f = new RibbonFixture())
        {
            RibbonItem a = f.Group.AddItem(new RibbonButton("A", RibbonFixture.Image(Color.Red), null));
            RibbonItem b = f.Group.AddItem(new RibbonButton("B", RibbonFixture.Image(Color.Red), null));
            // Compacted: the bar is 55 high, items share a row as small icons and groups have no
            // header.
            f.Bar.RibbonType = RibbonType.Compacted;
            f.Show();
            Assert.Equal(55, f.Bar.Height);
            Assert.Equal(a.Bounds.Y, b.Bounds.Y);
            Assert.Equal(ButtonDisplayType.SmallIcon, ((RibbonButton)a).CurrentDisplayType);
            Assert.Equal(0, f.Group.HeaderHeight);
        }
    }

    /// <summary>
    /// Marker event; updaters match it by instance.
    /// </summary>
    private class Event : IStateChangingEvent
    {
    }

    private class EnabledWhenContextIsTrue : RibbonItemStateUpdater
    {
        public readonly Event Listened = new Event();
        public override IEnumerable<IStateChangingEvent> ListeningEvents => new[] { Listened };
        /// <summary>
        /// Enabled follows the context, which must be a bool here or the cast throws.
        /// </summary>
        public override void UpdateState(RibbonItem item, IStateChangingEvent changeEvent, object context) => item.Enabled = (bool)context;
    }

    [Fact]
    public void StateUpdaterFollowsNotifiedEvents()
    {
        using (var f = new RibbonFixture())
        {
            var updater = new EnabledWhenContextIsTrue();
            RibbonItem button = f.Group.AddItem(new RibbonButton("Save") { StateUpdater = updater, VisibilityStateUpdater = updater });
            f.Show();
            // Trace: a new Event instance is not listened to, so the button stays enabled. The
            // listened instance arrives with a false context and disables it. With DefaultContext
            // true, leaving the tab and coming back re-enables it. After Clear the listened event
            // no longer reaches the button.
            f.Bar.UpdateActiveStateUpdaters();
            f.Bar.NotifyChangeEvent(new Event(), false);
            Assert.True(button.Enabled);
            f.Bar.NotifyChangeEvent(updater.Listened, false);
            Assert.False(button.Enabled);
            f.Bar.DefaultContext = true;
            f.Bar.ActiveTab = f.Bar.AddTab(new RibbonTab("Other"));
            f.Bar.ActiveTab = f.Tab;
            Assert.True(button.Enabled);
            f.Bar.Clear();
            f.Bar.NotifyChangeEvent(updater.Listened, false);
            Assert.True(button.Enabled);
        }
    }

    [Fact]
    public void FindItemSearchesGroupsAndDropDownEntries()
    {
        using (var f = new RibbonFixture())
        {
            var colours = (RibbonDropDownButton)f.Group.AddItem(new RibbonDropDownButton("Colours"));
            RibbonItem red = colours.AddItem(new RibbonButton("Red"));
            // FindItem matches labels in groups and in drop-down entries, and gives null for none.
            Assert.Same(colours, f.Bar.FindItem("Colours"));
            Assert.Same(red, f.Bar.FindItem("Red"));
            Assert.Null(f.Bar.FindItem("Blue"));
        }
    }

    [Fact]
    public void ContextTabGroupsShowAndHideTheirTabs()
    {
        using (var f = new RibbonFixture())
        {
            var tools = new RibbonContextTabGroup("tools", "Tools", Color.Purple);
            var other = new RibbonContextTabGroup("other", "Other", Color.Green);
            f.Bar.AddContextGroup(tools);
            f.Bar.AddContextGroup(other);
            RibbonTab format = new RibbonTab("Format");
            tools.AddTab(format);
            other.AddTab(new RibbonTab("Layout"));
            f.Show();
            // A context tab stays hidden until its group is toggled on.
            Assert.False(format.Header.Visible);

            f.Bar.ToggleTabGroup(tools);
            Assert.True(format.Header.Visible && tools.Visible && !other.Visible);
            Assert.False(tools.Bounds.IsEmpty);
            f.Bar.ActiveTab = format;
            // Toggling the other group hides tools, and the active tab falls back to Home.
            f.Bar.ToggleTabGroup(other);
            Assert.Same(f.Tab, f.Bar.ActiveTab);
            Assert.False(format.Visible);

            // A ribbon whose first tab is a hidden context tab has no tab to show yet.
            using (var bar = new RibbonBar())
            {
                var chart = new RibbonContextTabGroup("chart", "Chart", Color.Teal);
                bar.AddContextGroup(chart);
                chart.AddTab(new RibbonTab("Design"));
                // A bar whose only tab is a hidden context tab has no active tab.
                Assert.Null(bar.ActiveTab);
            }
        }
    }

    private class HeaderButton : RibbonHeaderButton
    {
        /// <summary>
        /// Counts Use calls.
        /// </summary>
        public int Uses;
        public HeaderButton() : base("Help") { }
        public override void Use() => Uses++;
    }

    [Fact]
    public void HeaderButtonIsUsedFromTheTabStrip()
    {
        using (var f = new RibbonFixture())
        {
            var button = (HeaderButton)f.Bar.AddHeaderItem(new HeaderButton { Alignment = RibbonHeaderItemAlignment.Right });
            f.Show();
            f.Bar.Header.UpdateLayout();
            // Right alignment puts the button within 30 pixels of the bar's right edge.
            Assert.True(button.HeaderBounds.Right > f.Bar.Width - 30);
            RibbonFixture.Click(f.Bar.Header, RibbonFixture.Center(button.HeaderBounds));
            Assert.Equal(1, button.Uses);

            // Pressed, dragged off the header and released there.
            RibbonFixture.Mouse(f.Bar.Header, "Down", RibbonFixture.Center(button.HeaderBounds));
            RibbonFixture.Mouse(f.Bar.Header, "Leave", Point.Empty);
            RibbonFixture.Mouse(f.Bar.Header, "Up", new Point(10, 200));
            Assert.Null(f.Bar.Header.PressedHeaderButton);

            // The window is narrowed below the header button and its gap.
            f.Form.Text = "Narrowed";
            RibbonFixture.Events();
            Xdotool("search --name Narrowed windowsize %@ 20 400");
            Assert.True(f.Bar.Header.Width < 25);
            Assert.Equal(f.Bar.Header.Width - 5, button.HeaderBounds.Right);
        }
    }

    [Fact]
    public void TabMenuOpensFromItsHeaderButton()
    {
        using (var f = new RibbonFixture())
        {
            f.Tab.Menu = new ContextMenuStrip();
            f.Tab.Menu.Items.Add("Rename");
            f.Tab.Header.ShowDropDownMenuButton = true;
            f.Show();
            f.Bar.Header.UpdateLayout();
            // The menu opens on the press of its button, after a hover.
            Point menuButton = RibbonFixture.Center(f.Tab.Header.MenuButtonBounds);
            RibbonFixture.Mouse(f.Bar.Header, "Move", menuButton);
            RibbonFixture.Mouse(f.Bar.Header, "Down", menuButton);
            RibbonFixture.Events();
            Assert.True(f.Tab.Menu.Visible);
            f.Tab.Menu.Close();
            RibbonFixture.Events(300);
        }
    }

    [Fact]
    public void MouseWheelOverTheRibbonSwitchesTabs()
    {
        using (var f = new RibbonFixture())
        {
            RibbonTab insert = f.Bar.AddTab(new RibbonTab("Insert"));
            f.Show();
            Point over = f.Bar.PointToScreen(new Point(300, 60));
            // The cursor is placed over the ribbon and Enter raised before the real wheel input.
            // Wheel down (5) goes to the next tab, and wheel up (4) goes back.
            Cursor.Position = over;
            RibbonFixture.Mouse(f.Body, "Enter", Point.Empty);
            Xdotool("mousemove " + over.X + " " + over.Y + " click 5");
            Assert.Same(insert, f.Bar.ActiveTab);
            Xdotool("click 4");
            Assert.Same(f.Tab, f.Bar.ActiveTab);
        }
    }

    internal static void Xdotool(string arguments)
    {
        // Runs the external xdotool command, which needs an X display, waits for it to exit, then
        // waits on the fixture's events.
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("xdotool", arguments) { UseShellExecute = false }).WaitForExit();
        RibbonFixture.Events(300);
    }

    [Fact]
    public void ZoomScalesSizesAndLayout()
    {
        using (var f = new RibbonFixture())
        {
            var button = (RibbonButton)f.Group.AddItem(new RibbonButton("New", RibbonFixture.Image(Color.Red), null));
            f.Show();
            // At 1.5 the large image is 48 square, the tab strip 34 high and the bar 172 high.
            f.Bar.ZoomControl(1.5f);
            f.Bar.UpdateLayout();
            Assert.Equal(new Size(48, 48), button.ImageSize);
            Assert.Equal(34, f.Bar.Header.Height);
            Assert.Equal(172, f.Bar.Height);
        }
    }

    [Fact]
    public void ShinyRendererDrawsSimpleIconsInTheItemColour()
    {
        using (var f = new RibbonFixture())
        {
            var button = (RibbonButton)f.Group.AddItem(new RibbonButton("New", RibbonFixture.Image(Color.Red), RibbonFixture.Image(Color.Lime)));
            var unavailable = f.Group.AddItem(new RibbonButton("Cut", RibbonFixture.Image(Color.Red), null) { PermanentlyNotAvailable = true });
            f.Bar.Renderer = new ShinyRibbonRenderer();
            f.Bar.ShowSimpleIcons = true;
            f.Bar.ShowPermanentlyNotAvailableFeatures = true;
            f.Show();
            using (var bitmap = new Bitmap(f.Body.Width, f.Body.Height))
            {
                f.Body.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
                // Simple icons are painted in the item fore colour, so the button's red image does
                // not show at its centre.
                Color icon = bitmap.GetPixel(button.Bounds.X + button.Bounds.Width / 2, button.Bounds.Y + 16);
                Assert.Equal(f.Bar.Style.ItemForeColor.ToArgb(), icon.ToArgb());
                // The unavailable button's icon shows between the hatch lines.
                int middle = unavailable.Bounds.X + unavailable.Bounds.Width / 2;
                Assert.Contains(Enumerable.Range(middle - 4, 8), x => bitmap.GetPixel(x, unavailable.Bounds.Y + 16).ToArgb() == Color.Red.ToArgb());
            }
        }
    }
}
