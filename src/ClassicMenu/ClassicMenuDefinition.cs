/*
 * Holds the top-level menus of a classic menu tree in one fixed list, created empty.
 */
using System.Collections.Generic;

namespace GarreTix.Ribbon.ClassicMenu
{
    public class ClassicMenuDefinition
    {
        public List<Menu> Menus => menus;
        private List<Menu> menus = new List<Menu>(); 
    }
}
