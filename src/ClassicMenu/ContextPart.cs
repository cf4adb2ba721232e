/*
 * A menu item carrying a context string; the one-argument constructor also uses that string as
 * name and caption.
 */
namespace GarreTix.Ribbon.ClassicMenu
{
    public class ContextPart : MenuItem
    {
        public string Context { get; set; }

        public ContextPart()
        {
        }

        public ContextPart(string context)
            : base(context)
        {
            this.Context = context;
        }
    }
}
