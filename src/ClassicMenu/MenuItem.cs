/*
 * Base class for every menu entry, holding its name, caption and visibility.
 */
namespace GarreTix.Ribbon.ClassicMenu
{
    public abstract class MenuItem
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }
        /// <summary>
        /// Starts true, so items built with the parameterless constructor are visible.
        /// </summary>
        private bool visible = true;

        public MenuItem() { }

        /// <summary>
        /// Uses the name as the caption too.
        /// </summary>
        public MenuItem(string name) : this(name, name, true) { }

        public MenuItem(string name, string caption, bool visible = true)
        {
            this.Name = name;
            this.Caption = caption;
            this.Visible = visible;
        }
    }
}
