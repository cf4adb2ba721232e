/*
 * A menu node whose Items list holds child items, including nested Menu instances, so menus form a
 * tree. The loader and saver map Reference, Context, Command and Icon to the XML attributes ref,
 * context, command and icon.
 */
using System.Collections.Generic;

namespace GarreTix.Ribbon.ClassicMenu
{
    public class Menu : MenuItem
    {
        public List<MenuItem> Items => items;
        private List<MenuItem> items = new List<MenuItem>();

        public string Reference { get; set; }

        public string Context { get; set; }
        public string Command { get; set; }

        public string Icon { get; set; }

        public Menu() { }

        public Menu(string name)
            : base(name)
        { }

        public Menu(string name, string caption)
            : base(name, caption)
        { }

        public Menu(string name, string caption, string command)
            : base(name, caption)
        {
            this.Command = command;
        }
    }
}
