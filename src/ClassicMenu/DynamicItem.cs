/*
 * Pairs a Windows Forms ToolStripItem with an arbitrary data object; the constructor sets both,
 * and both stay writable.
 */
using System.Windows.Forms;

namespace GarreTix.Ribbon.ClassicMenu
{
    public class DynamicItem
    {
        public ToolStripItem Owner { get; set; }

        public object Data { get; set; }

        public DynamicItem(ToolStripItem owner, object data)
        {
            this.Owner = owner;
            this.Data = data;
        }
    }
}
