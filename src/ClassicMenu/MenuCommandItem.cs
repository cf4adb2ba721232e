/*
 * A plain command entry that adds nothing to MenuItem; the saver writes it as an item element.
 */
namespace GarreTix.Ribbon.ClassicMenu
{
    public class MenuCommandItem : MenuItem
    {
        public MenuCommandItem() { }

        public MenuCommandItem(string name) : base(name) { }

        public MenuCommandItem(string name, string caption, bool visible = true)
            : base(name, caption, visible)
        { }
    }
}
