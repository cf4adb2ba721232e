/*
 * Demonstrates the ribbon library: a form builds a ribbon bar in code, with tabs, groups, one item
 * of each kind, a contextual tab group, a backstage page and a header button. It then subscribes
 * to the ribbon's item events. Every handler, the header button and the backstage page report
 * through Show, which puts the newest message at the top of a label that fills the form. Main only
 * enables visual styles and runs the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ElleRen.Svg;
using GarreTix.Ribbon.RibbonControl;
using GarreTix.Ribbon.RibbonForms;

namespace RibbonExample
{
    /// <summary>
    /// A RibbonForm with a RibbonBar built in code, one item of each kind; the label below shows
    /// what the ribbon reports.
    /// </summary>
    public class ExampleForm : RibbonForm
    {
        /// <summary>
        /// Messages accumulate here, newest first; see Show.
        /// </summary>
        private readonly Label log = new Label { Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericSansSerif, 10) };

        public ExampleForm()
        {
            Text = "GarreTix.Ribbon example";
            Size = new Size(1000, 400);
            Controls.Add(log);
            Ribbon = new RibbonBar();
            Controls.Add(Ribbon);

            // AddTab hands back the tab it was given, so it can be kept and filled in the same
            // statement.
            RibbonTab home = Ribbon.AddTab(new RibbonTab("Home"));
            RibbonGroup commands = new RibbonGroup("Commands") { ShowDialogButton = true };
            // The group's own launcher event writes a line, separate from the ribbon-wide
            // DialogOpen handler below.
            commands.DialogOpening += (s, e) => Show("Commands dialog launcher");
            home.AddGroup(commands);
            commands.AddItem(new RibbonButton("New", Icon(Color.SteelBlue), Icon(Color.Black)) { ShortcutKeys = Keys.Control | Keys.N });
            // Passes null as the second image, where New passes a black one.
            commands.AddItem(new RibbonButton("Bold", Icon(Color.DarkOrange), null) { CheckOnClick = true, DefaultDisplayType = ButtonDisplayType.SmallIconWithLabel });
            commands.AddItem(new RibbonCheckBox("Ruler"));
            commands.AddItem(new RibbonSeparator());
            RibbonDropDownButton colours = new RibbonDropDownButton("Colour", Icon(Color.SeaGreen), null);
            // Each entry is labelled with the colour's name, such as "Red", and carries an icon in
            // that colour.
            foreach (Color colour in new[] { Color.Red, Color.Green, Color.Blue })
            {
                colours.AddItem(new RibbonButton(colour.Name, Icon(colour), null));
            }
            // Reports the label of the chosen entry, for example "ItemClicked: Green".
            colours.ItemClicked += (s, e) => Show("ItemClicked: " + e.Item.Label);
            commands.AddItem(colours);
            // The split button's two entries are text only.
            RibbonSplitButton paste = new RibbonSplitButton("Paste", Icon(Color.Goldenrod), null);
            paste.AddItem(new RibbonButton("Paste special"));
            paste.AddItem(new RibbonButton("Paste as text"));
            commands.AddItem(paste);

            RibbonGroup styles = new RibbonGroup("Styles");
            home.AddGroup(styles);
            RibbonGalleryGroup tiles = new RibbonGalleryGroup("Shapes");
            // Seven 32-px tiles go into one gallery group, which is the gallery's only group.
            foreach (Color colour in new[] { Color.Tomato, Color.Gold, Color.YellowGreen, Color.SkyBlue, Color.Plum, Color.Sienna, Color.Teal })
            {
                tiles.Items.Add(new RibbonGalleryItem(colour.Name, Bitmap(colour, 32)));
            }
            styles.AddItem(new RibbonGallery(3) { Groups = new List<RibbonGalleryGroup> { tiles } });

            RibbonTab insert = Ribbon.AddTab(new RibbonTab("Insert"));
            RibbonGroup values = new RibbonGroup("Values") { Layout = RibbonGroupLayout.LeftRight };
            insert.AddGroup(values);
            values.AddItem(new RibbonTextBox { Label = "Name", Width = 120, WrapAfter = true });
            values.AddItem(new RibbonNumericUpDown { Label = "Size", Maximum = 20, Size = new Size(120, 20) });
            // The Insert tab gets its own context menu with one entry that writes to the log.
            insert.Menu = new ContextMenuStrip();
            insert.Menu.Items.Add("Tab menu entry", null, (s, e) => Show("Tab menu entry"));
            insert.Header.ShowDropDownMenuButton = true;

            // Contextual tab group; its Format tab is added through the group, not through
            // Ribbon.AddTab.
            RibbonContextTabGroup picture = new RibbonContextTabGroup("picture", "Picture tools", Color.MediumPurple);
            Ribbon.AddContextGroup(picture);
            RibbonTab format = new RibbonTab("Format");
            picture.AddTab(format);
            RibbonGroup arrange = new RibbonGroup("Arrange");
            format.AddGroup(arrange);
            // AddItem hands back the added item, so Click is attached in the same statement; this
            // handler sets the group's Visible to false.
            arrange.AddItem(new RibbonButton("Hide tools", Icon(Color.Gray), null)).Click += (s, e) => picture.Visible = false;
            // Added to the Home tab's Commands group so the contextual group can be toggled from
            // outside its own tab.
            commands.AddItem(new RibbonButton("Picture tools", Icon(Color.MediumPurple), null)).Click += (s, e) => Ribbon.ToggleTabGroup(picture);

            RibbonPage page = new RibbonPage();
            // The Info entry is given an InfoPage as its content; the Close entry below gets none.
            page.Menu.Add("info", "Info", Icon(Color.SteelBlue), new InfoPage());
            page.Menu.AddSeparator();
            page.Menu.Add("close", "Close page");
            Ribbon.AddTab(new RibbonTab("File", page));
            // Header button with a 16-px image, aligned to the right; pressing it runs
            // HelpButton.Use.
            Ribbon.AddHeaderItem(new HelpButton(this) { Image = Bitmap(Color.DodgerBlue, 16), Alignment = RibbonHeaderItemAlignment.Right });

            // Each ribbon-wide event writes one line naming the event and the value it carries.
            Ribbon.TabSwitched += (s, e) => Show("TabSwitched: " + e.Tab.Caption);
            Ribbon.RibbonButtonClicked += (s, e) => Show("RibbonButtonClicked: " + e.Button.Label);
            Ribbon.RibbonCheckBoxChecked += (s, e) => Show("RibbonCheckBoxChecked: " + e.CheckBox.IsChecked);
            Ribbon.RibbonGalleryItemSelected += (s, e) => Show("RibbonGalleryItemSelected: " + e.Item.Text);
            Ribbon.RibbonItemTextChanged += (s, e) => Show("RibbonItemTextChanged: " + e.Text);
            Ribbon.RibbonItemTextConfirmed += (s, e) => Show("RibbonItemTextConfirmed: " + e.Text);
            Ribbon.RibbonItemValueChanged += (s, e) => Show("RibbonItemValueChanged: " + e.Value);
            Ribbon.DialogOpen += (s, e) => Show("DialogOpen: " + e.Group.Text);
            Ribbon.RibbonMenuItemClick += (s, e) => Show("RibbonMenuItemClick: " + e.Item.Caption);
        }

        /// <summary>
        /// Set once in the constructor, before any tab is added.
        /// </summary>
        public RibbonBar Ribbon { get; private set; }

        public void Show(string text)
        {
            // Prepends, so with messages "A" then "B" the label reads "B", a new line, then "A".
            log.Text = text + Environment.NewLine + log.Text;
        }

        /// <summary>
        /// A plain drawn icon: a filled rounded square in one colour.
        /// </summary>
        private static AnyImage Icon(Color colour)
        {
            // Wraps a 32-px bitmap from Bitmap, which draws a filled circle.
            return new AnyImage(Bitmap(colour, 32));
        }

        /// <summary>
        /// The caller owns the returned bitmap; only the Graphics and the brush are disposed here.
        /// </summary>
        private static Bitmap Bitmap(Color colour, int size)
        {
            Bitmap bitmap = new Bitmap(size, size);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Brush brush = new SolidBrush(colour))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                // Inset by one pixel: for size 32 the ellipse spans 29 by 29 px from (1,1),
                // leaving the corners transparent.
                g.FillEllipse(brush, 1, 1, size - 3, size - 3);
            }
            return bitmap;
        }

        /// <summary>
        /// Keeps the form so Use can write to its log.
        /// </summary>
        private class HelpButton : RibbonHeaderButton
        {
            private readonly ExampleForm form;

            public HelpButton(ExampleForm form) : base("Help")
            {
                this.form = form;
            }

            public override void Use()
            {
                form.Show("Header button: Help");
            }
        }

        private class InfoPage : BaseMenuPageContent
        {
            /// <summary>
            /// Counts how often the page has been shown; it starts at zero for each InfoPage
            /// instance.
            /// </summary>
            private int shown;

            public override void UpdateContent()
            {
                // Clearing first keeps one label on the page no matter how often it is refreshed.
                Controls.Clear();
                // The pre-increment runs before the text is built, so the first refresh reads
                // "shown 1 time(s)".
                Controls.Add(new Label { Text = "Info page, shown " + ++shown + " time(s)", AutoSize = true });
            }
        }
    }

    public static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // Must run before any control is created for the visual styles to apply.
            Application.EnableVisualStyles();
            // Blocks until the form closes.
            Application.Run(new ExampleForm());
        }
    }
}
