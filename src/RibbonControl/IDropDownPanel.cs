/*
 * A component shown inside a drop-down, linked both to its ribbon button and to the owning
 * EnhancedDropDownControl.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace GarreTix.Ribbon.RibbonControl
{
    public interface IDropDownPanel : IComponent
    {
        RibbonDropDownButton Button { get; set; }
        EnhancedDropDownControl Owner { get; set; }
        void DoLayout();
        void SelectResult(object result);
    }
}
