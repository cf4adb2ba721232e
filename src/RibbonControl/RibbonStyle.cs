/*
 * Holds the colors and fonts used when painting the ribbon, each with a default and a settable
 * property. RibbonTabHeader, for instance, takes its caption brush from the tab fore colors and
 * its text font from TabFont or TabPageFont. The only coupling between values is in
 * HeaderBackgroundColor, whose setter also rewrites TabForeColor, so the order in which a caller
 * assigns those two matters. Most translucent defaults are built with Color.FromArgb(alpha,
 * baseColor), which keeps the base color's RGB and replaces its alpha, so they tint whatever is
 * painted beneath them rather than covering it.
 */
using GarreTix.Common.Drawing;
using System.Drawing;

namespace GarreTix.Ribbon.RibbonControl
{
    public class RibbonStyle
    {
        /// <summary>
        /// Assigning the default through the field initializer does not run the setter, so
        /// TabForeColor starts at its own default of Black rather than a value derived from this
        /// color.
        /// </summary>
        private Color headerBackgroundColor = Color.FromArgb(211, 211, 211);
        public Color HeaderBackgroundColor
        {
            get { return headerBackgroundColor; }
            set
            {
                // The new color goes to DrawingUtils.GetContrastTextColor and the result becomes
                // the tab caption color, overwriting any TabForeColor set earlier; to keep a
                // custom caption color, assign TabForeColor after this property.
                headerBackgroundColor = value;
                tabForeColor = DrawingUtils.GetContrastTextColor(headerBackgroundColor);
            }
        }

        /// <summary>
        /// Independent of HeaderBackgroundColor; setting that property leaves this one unchanged.
        /// </summary>
        private Color inactiveHeaderBackgroundColor = Color.White;
        public Color InactiveHeaderBackgroundColor
        {
            get { return inactiveHeaderBackgroundColor; }
            set { inactiveHeaderBackgroundColor = value; }
        }

        /// <summary>
        /// Each style instance builds its own Font objects from the family of the system menu font,
        /// varying only size and style; the tab, group and item fonts all default to 8 pt regular.
        /// </summary>
        private Font tabFont = new Font(SystemFonts.MenuFont.FontFamily, 8.0f, FontStyle.Regular);
        public Font TabFont
        {
            get { return tabFont; }
            set { tabFont = value; }
        }

        /// <summary>
        /// Bold variant that RibbonTabHeader.DrawHeader uses for page-tab captions, while ordinary
        /// tabs get TabFont.
        /// </summary>
        private Font tabPageFont = new Font(SystemFonts.MenuFont.FontFamily, 8.0f, FontStyle.Bold);
        public Font TabPageFont
        {
            get { return tabPageFont; }
            set { tabPageFont = value; }
        }

        private Font groupFont = new Font(SystemFonts.MenuFont.FontFamily, 8.0f, FontStyle.Regular);
        public Font GroupFont
        {
            get { return groupFont; }
            set { groupFont = value; }
        }

        private Font itemFont = new Font(SystemFonts.MenuFont.FontFamily, 8.0f, FontStyle.Regular);
        public Font ItemFont
        {
            get { return itemFont; }
            set { itemFont = value; }
        }

        /// <summary>
        /// Gallery items default to 6 pt, two points smaller than every other font here.
        /// </summary>
        private Font galleryItemFont = new Font(SystemFonts.MenuFont.FontFamily, 6.0f, FontStyle.Regular);
        public Font GalleryItemFont
        {
            get { return galleryItemFont; }
            set { galleryItemFont = value; }
        }

        /// <summary>
        /// Pressed defaults are fully opaque DodgerBlue for the border and both fills, so a pressed
        /// item shows as one solid block until these are changed.
        /// </summary>
        private Color pressedBorderColor = Color.DodgerBlue;
        public Color PressedBorderColor
        {
            get { return pressedBorderColor; }
            set { pressedBorderColor = value; }
        }

        /// <summary>
        /// Numbered background values come in pairs, and every pair in this class defaults to two
        /// equal colors.
        /// </summary>
        private Color pressedBackgroundColor1 = Color.DodgerBlue;
        public Color PressedBackgroundColor1
        {
            get { return pressedBackgroundColor1; }
            set { pressedBackgroundColor1 = value; }
        }

        private Color pressedBackgroundColor2 = Color.DodgerBlue;
        public Color PressedBackgroundColor2
        {
            get { return pressedBackgroundColor2; }
            set { pressedBackgroundColor2 = value; }
        }

        /// <summary>
        /// Checked values use alpha 40 for the border and 90 for the fills; FromArgb(90,
        /// DodgerBlue) covers about 35 percent (90/255) of what lies beneath.
        /// </summary>
        private Color checkedBorderColor = Color.FromArgb(40, Color.DodgerBlue);
        public Color CheckedBorderColor
        {
            get { return checkedBorderColor; }
            set { checkedBorderColor = value; }
        }

        private Color checkedBackgroundColor1 = Color.FromArgb(90, Color.DodgerBlue);
        public Color CheckedBackgroundColor1
        {
            get { return checkedBackgroundColor1; }
            set { checkedBackgroundColor1 = value; }
        }

        private Color checkedBackgroundColor2 = Color.FromArgb(90, Color.DodgerBlue);
        public Color CheckedBackgroundColor2
        {
            get { return checkedBackgroundColor2; }
            set { checkedBackgroundColor2 = value; }
        }

        /// <summary>
        /// Hover uses alpha 20 for the border and 70 for the fills, against 40 and 90 for checked,
        /// so hover renders paler than checked over the same background.
        /// </summary>
        private Color hoverBorderColor = Color.FromArgb(20, Color.DodgerBlue);
        public Color HoverBorderColor
        {
            get { return hoverBorderColor; }
            set { hoverBorderColor = value; }
        }

        private Color hoverBackgroundColor1 = Color.FromArgb(70, Color.DodgerBlue);
        public Color HoverBackgroundColor1
        {
            get { return hoverBackgroundColor1; }
            set { hoverBackgroundColor1 = value; }
        }

        private Color hoverBackgroundColor2 = Color.FromArgb(70, Color.DodgerBlue);
        public Color HoverBackgroundColor2
        {
            get { return hoverBackgroundColor2; }
            set { hoverBackgroundColor2 = value; }
        }

        /// <summary>
        /// The light-hover fill and border share alpha 40, roughly 16 percent opacity over
        /// DodgerBlue.
        /// </summary>
        private Color lightHoverBackgroundColor = Color.FromArgb(40, Color.DodgerBlue);
        public Color LightHoverBackgroundColor
        {
            get { return lightHoverBackgroundColor; }
            set { lightHoverBackgroundColor = value; }
        }

        private Color lightHoverBorderColor = Color.FromArgb(40, Color.DodgerBlue);
        public Color LightHoverBorderColor
        {
            get { return lightHoverBorderColor; }
            set { lightHoverBorderColor = value; }
        }

        /// <summary>
        /// Black is the default for most text colors here; the gray ones are the inactive-form tab,
        /// group, disabled item and disabled dropdown item colors.
        /// </summary>
        private Color galleryItemForeColor = Color.Black;
        public Color GalleryItemForeColor
        {
            get { return galleryItemForeColor; }
            set { galleryItemForeColor = value; }
        }

        /// <summary>
        /// RibbonTabHeader uses ActiveTabPageForeColor for the active page tab and TabPageForeColor
        /// for other page tabs while the parent form is active.
        /// </summary>
        private Color activeTabPageForeColor = Color.Black;
        public Color ActiveTabPageForeColor
        {
            get { return activeTabPageForeColor; }
            set { activeTabPageForeColor = value; }
        }

        private Color tabPageForeColor = Color.Black;
        public Color TabPageForeColor
        {
            get { return tabPageForeColor; }
            set { tabPageForeColor = value; }
        }

        /// <summary>
        /// Ordinary tabs follow the same pattern: ActiveTabForeColor for the active tab,
        /// TabForeColor for the rest while the parent form is active.
        /// </summary>
        private Color activeTabForeColor = Color.Black;
        public Color ActiveTabForeColor
        {
            get { return activeTabForeColor; }
            set { activeTabForeColor = value; }
        }

        /// <summary>
        /// Also written by the HeaderBackgroundColor setter, so this holds whichever of the two
        /// assignments came last.
        /// </summary>
        private Color tabForeColor = Color.Black;
        public Color TabForeColor
        {
            get { return tabForeColor; }
            set { tabForeColor = value; }
        }

        /// <summary>
        /// Used for every non-active tab caption, page tabs included, whenever the parent form is
        /// not active; the active tab keeps its active color even then.
        /// </summary>
        private Color inactiveFormTabForeColor = Color.Gray;
        public Color InactiveFormTabForeColor
        {
            get { return inactiveFormTabForeColor; }
            set { inactiveFormTabForeColor = value; }
        }

        private Color groupForeColor = Color.Gray;
        public Color GroupForeColor
        {
            get { return groupForeColor; }
            set { groupForeColor = value; }
        }

        private Color hoverSymbolColor = Color.Black;
        public Color HoverSymbolColor
        {
            get { return hoverSymbolColor; }
            set { hoverSymbolColor = value; }
        }

        /// <summary>
        /// Text boxes have a normal set (gray border, WhiteSmoke fill, black text) and a hover set
        /// (black border, white fill).
        /// </summary>
        private Color textBoxForeColor = Color.Black;
        public Color TextBoxForeColor
        {
            get { return textBoxForeColor; }
            set { textBoxForeColor = value; }
        }

        private Color textBoxBorderColor = Color.Gray;
        public Color TextBoxBorderColor
        {
            get { return textBoxBorderColor; }
            set { textBoxBorderColor = value; }
        }

        private Color textBoxBackgroundColor = Color.WhiteSmoke;
        public Color TextBoxBackgroundColor
        {
            get { return textBoxBackgroundColor; }
            set { textBoxBackgroundColor = value; }
        }

        private Color hoverTextBoxBorderColor = Color.Black;
        public Color HoverTextBoxBorderColor
        {
            get { return hoverTextBoxBorderColor; }
            set { hoverTextBoxBorderColor = value; }
        }

        private Color hoverTextBoxBackgroundColor = Color.White;
        public Color HoverTextBoxBackgroundColor
        {
            get { return hoverTextBoxBackgroundColor; }
            set { hoverTextBoxBackgroundColor = value; }
        }

        /// <summary>
        /// Enabled and disabled text are separate values for both items and dropdown items,
        /// defaulting to black and gray respectively.
        /// </summary>
        private Color itemForeColor = Color.Black;
        public Color ItemForeColor
        {
            get { return itemForeColor; }
            set { itemForeColor = value; }
        }

        private Color disabledItemForeColor = Color.Gray;
        public Color DisabledItemForeColor
        {
            get { return disabledItemForeColor; }
            set { disabledItemForeColor = value; }
        }

        private Color dropDownItemForeColor = Color.Black;
        public Color DropDownItemForeColor
        {
            get { return dropDownItemForeColor; }
            set { dropDownItemForeColor = value; }
        }

        private Color disabledDropDownItemForeColor = Color.Gray;
        public Color DisabledDropDownItemForeColor
        {
            get { return disabledDropDownItemForeColor; }
            set { disabledDropDownItemForeColor = value; }
        }

        private Color borderColor = Color.Gray;
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }

        /// <summary>
        /// Hover tab and hover tab-page fills default to black at alpha 40, which darkens whatever
        /// lies beneath by about 16 percent instead of painting a fixed color. RibbonTabHeader
        /// requests a hover background only for a hovered tab that is not the active one.
        /// </summary>
        private Color hoverTabBorderColor = Color.DarkGray;
        public Color HoverTabBorderColor
        {
            get { return hoverTabBorderColor; }
            set { hoverTabBorderColor = value; }
        }

        private Color hoverTabBackgroundColor = Color.FromArgb(40, Color.Black);
        public Color HoverTabBackgroundColor
        {
            get { return hoverTabBackgroundColor; }
            set { hoverTabBackgroundColor = value; }
        }

        private Color hoverTabBackgroundColor2 = Color.FromArgb(40, Color.Black);
        public Color HoverTabBackgroundColor2
        {
            get { return hoverTabBackgroundColor2; }
            set { hoverTabBackgroundColor2 = value; }
        }

        private Color hoverTabPageBorderColor = Color.DarkGray;
        public Color HoverTabPageBorderColor
        {
            get { return hoverTabPageBorderColor; }
            set { hoverTabPageBorderColor = value; }
        }

        private Color hoverTabPageBackgroundColor = Color.FromArgb(40, Color.Black);
        public Color HoverTabPageBackgroundColor
        {
            get { return hoverTabPageBackgroundColor; }
            set { hoverTabPageBackgroundColor = value; }
        }

        private Color hoverTabPageBackgroundColor2 = Color.FromArgb(40, Color.Black);
        public Color HoverTabPageBackgroundColor2
        {
            get { return hoverTabPageBackgroundColor2; }
            set { hoverTabPageBackgroundColor2 = value; }
        }

        /// <summary>
        /// Page tab border and both fills share one opaque dark blue (32, 68, 162), unlike the
        /// translucent hover values above.
        /// </summary>
        private Color tabPageBorderColor = Color.FromArgb(32, 68, 162);
        public Color TabPageBorderColor
        {
            get { return tabPageBorderColor; }
            set { tabPageBorderColor = value; }
        }

        private Color tabPageBackgroundColor = Color.FromArgb(32, 68, 162);
        public Color TabPageBackgroundColor
        {
            get { return tabPageBackgroundColor; }
            set { tabPageBackgroundColor = value; }
        }

        private Color tabPageBackgroundColor2 = Color.FromArgb(32, 68, 162);
        public Color TabPageBackgroundColor2
        {
            get { return tabPageBackgroundColor2; }
            set { tabPageBackgroundColor2 = value; }
        }

        /// <summary>
        /// Group fills default to white on hover and to a near-white gray of 240 on each channel
        /// otherwise, with a LightGray border.
        /// </summary>
        private Color hoverGroupBackgroundColor1 = Color.White;
        public Color HoverGroupBackgroundColor1
        {
            get { return hoverGroupBackgroundColor1; }
            set { hoverGroupBackgroundColor1 = value; }
        }

        private Color hoverGroupBackgroundColor2 = Color.White;
        public Color HoverGroupBackgroundColor2
        {
            get { return hoverGroupBackgroundColor2; }
            set { hoverGroupBackgroundColor2 = value; }
        }

        private Color groupBackgroundColor1 = Color.FromArgb(240, 240, 240);
        public Color GroupBackgroundColor1
        {
            get { return groupBackgroundColor1; }
            set { groupBackgroundColor1 = value; }
        }

        private Color groupBackgroundColor2 = Color.FromArgb(240, 240, 240);
        public Color GroupBackgroundColor2
        {
            get { return groupBackgroundColor2; }
            set { groupBackgroundColor2 = value; }
        }

        private Color groupBorderColor = Color.LightGray;
        public Color GroupBorderColor
        {
            get { return groupBorderColor; }
            set { groupBorderColor = value; }
        }

        /// <summary>
        /// Color.Transparent has alpha 0, so group headers add no fill of their own until these are
        /// set.
        /// </summary>
        private Color groupHeaderBackgroundColor1 = Color.Transparent;
        public Color GroupHeaderBackgroundColor1
        {
            get { return groupHeaderBackgroundColor1; }
            set { groupHeaderBackgroundColor1 = value; }
        }

        private Color groupHeaderBackgroundColor2 = Color.Transparent;
        public Color GroupHeaderBackgroundColor2
        {
            get { return groupHeaderBackgroundColor2; }
            set { groupHeaderBackgroundColor2 = value; }
        }

        /// <summary>
        /// The overall background pair defaults to a light gray of 235 on each channel.
        /// </summary>
        private Color backgroundColor1 = Color.FromArgb(235, 235, 235);
        public Color BackgroundColor1
        {
            get { return backgroundColor1; }
            set { backgroundColor1 = value; }
        }

        private Color backgroundColor2 = Color.FromArgb(235, 235, 235);
        public Color BackgroundColor2
        {
            get { return backgroundColor2; }
            set { backgroundColor2 = value; }
        }

        /// <summary>
        /// Context-group defaults: black at alpha 40 for the band, white at alpha 160 (about 63
        /// percent) for text, and black at 160 for text when the form is inactive.
        /// </summary>
        private Color contextGroupBackgroundColor = Color.FromArgb(40, Color.Black);
        public Color ContextGroupBackgroundColor
        {
            get { return contextGroupBackgroundColor; }
            set { contextGroupBackgroundColor = value; }
        }

        private Color contextGroupForeColor = Color.FromArgb(160, Color.White);
        public Color ContextGroupForeColor
        {
            get { return contextGroupForeColor; }
            set { contextGroupForeColor = value; }
        }

        private Color inactiveFormContextGroupForeColor = Color.FromArgb(160, Color.Black);
        public Color InactiveFormContextGroupForeColor
        {
            get { return inactiveFormContextGroupForeColor; }
            set { inactiveFormContextGroupForeColor = value; }
        }

        /// <summary>
        /// Header pressed state is opaque white for border and both fills, the header counterpart
        /// of the DodgerBlue pressed values.
        /// </summary>
        private Color headerPressedBorderColor = Color.White;
        public Color HeaderPressedBorderColor
        {
            get { return headerPressedBorderColor; }
            set { headerPressedBorderColor = value; }
        }

        private Color headerPressedBackgroundColor1 = Color.White;
        public Color HeaderPressedBackgroundColor1
        {
            get { return headerPressedBackgroundColor1; }
            set { headerPressedBackgroundColor1 = value; }
        }

        private Color headerPressedBackgroundColor2 = Color.White;
        public Color HeaderPressedBackgroundColor2
        {
            get { return headerPressedBackgroundColor2; }
            set { headerPressedBackgroundColor2 = value; }
        }

        /// <summary>
        /// Header hover reuses the item hover alphas (20 for the border, 70 for the fills) but on
        /// white instead of DodgerBlue, so it lightens rather than tints the header.
        /// </summary>
        private Color headerHoverBorderColor = Color.FromArgb(20, Color.White);
        public Color HeaderHoverBorderColor
        {
            get { return headerHoverBorderColor; }
            set { headerHoverBorderColor = value; }
        }

        private Color headerHoverBackgroundColor1 = Color.FromArgb(70, Color.White);
        public Color HeaderHoverBackgroundColor1
        {
            get { return headerHoverBackgroundColor1; }
            set { headerHoverBackgroundColor1 = value; }
        }

        private Color headerHoverBackgroundColor2 = Color.FromArgb(70, Color.White);
        public Color HeaderHoverBackgroundColor2
        {
            get { return headerHoverBackgroundColor2; }
            set { headerHoverBackgroundColor2 = value; }
        }
    }
}
