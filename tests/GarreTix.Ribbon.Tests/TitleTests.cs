/*
 * Tests the title area. Under Mono, a RibbonForm keeps its system frame, has no RibbonTitle and
 * puts the bar at the top. A RibbonTitle placed by hand and linked to the bar draws the bar's
 * context group colours with the caption clear of them, and draws its rightmost caption button. It
 * forwards clicks on its command buttons to the bar's RibbonButtonClicked event, and a click on
 * that rightmost button raises the form's FormClosing.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GarreTix.Ribbon.RibbonControl;
using GarreTix.Ribbon.RibbonForms;
using Xunit;

public class TitleTests
{
    [Fact]
    public void RibbonFormUnderMonoKeepsTheSystemFrame()
    {
        using (var f = new RibbonFixture().Show())
        {
            Assert.Null(f.Form.RibbonTitle);
            Assert.Equal(FormBorderStyle.Sizable, f.Form.FormBorderStyle);
            Assert.Equal(0, f.Bar.Top);
            // Calls the title-bar setter and AddTitleButton with no custom title present. The test
            // only checks that they leave the form usable.
            f.Form.TitleBarVisible = false;
            Assert.False(f.Form.TitleBarVisible);
            f.Form.AddTitleButton(new RibbonButton("Save"));
        }
    }

    [Fact]
    public void PlacedTitleDrawsCaptionButtonsAndContextGroupsAndForwardsClicks()
    {
        using (var f = new RibbonFixture())
        {
            var title = new RibbonTitle { Dock = DockStyle.Top };
            f.Form.Text = "Document";
            f.Form.Controls.Add(new Panel { Dock = DockStyle.Left, Width = 40 });
            f.Form.Controls.Add(title);
            title.AssociatedRibbon = f.Bar;
            var tools = new RibbonContextTabGroup("tools", "Tools", Color.Lime);
            f.Bar.AddContextGroup(tools);
            tools.AddTab(new RibbonTab("Format"));
            // Toggling the context group shows it, so its coloured header is drawn in the title.
            f.Bar.ToggleTabGroup(tools);
            RibbonItem save = new RibbonButton("Save", RibbonFixture.Image(Color.Red), RibbonFixture.Image(Color.Red));
            title.AddCommandButton(save);
            var clicked = new List<string>();
            f.Bar.RibbonButtonClicked += (s, e) => clicked.Add(e.Button.Label);
            f.Show();
            title.UpdateLayout();

            RibbonBarBody commands = title.Controls.OfType<RibbonBarBody>().Single();
            // The command body is exactly as wide as its one button, ending at the button's right
            // edge.
            Assert.True(save.Bounds.Width > 0 && commands.Width == save.Bounds.Right);
            RibbonFixture.Click(commands, RibbonFixture.Center(save.Bounds));
            Assert.Equal(new[] { "Save" }, clicked);

            using (var bitmap = new Bitmap(title.Width, title.Height))
            {
                title.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
                // tools.Bounds is in header coordinates, so this offset moves it into title
                // coordinates, including any shift the left panel causes.
                int headerX = f.Bar.Left + f.Bar.Header.Left - title.Left;
                // A pixel 5 px into the group, on row 1, must be exactly lime.
                Assert.Equal(Color.Lime.ToArgb(), bitmap.GetPixel(tools.Bounds.X + headerX + 5, 1).ToArgb());
                // captionBounds is private, so it is read by reflection. It must not touch the
                // group's area widened by 10 px on each side.
                var caption = (Rectangle)typeof(RibbonTitle).GetField("captionBounds", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(title);
                Assert.False(caption.IntersectsWith(new Rectangle(tools.Bounds.X + headerX - 10, 0, tools.Bounds.Width + 20, title.Height)));
                // The centre of the rightmost button-wide strip must be black.
                Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(title.Width - title.ButtonWidth / 2, title.Height / 2).ToArgb());
            }

            var closing = new List<string>();
            f.Form.FormClosing += (s, e) => closing.Add("closing");
            // The same centre point; a move, press and release sent to the title itself must raise
            // FormClosing once.
            Point close = new Point(title.Width - title.ButtonWidth / 2, title.Height / 2);
            RibbonFixture.Mouse(title, "Move", close);
            RibbonFixture.Mouse(title, "Down", close);
            RibbonFixture.Mouse(title, "Up", close);
            Assert.Equal(new[] { "closing" }, closing);
        }
    }
}
