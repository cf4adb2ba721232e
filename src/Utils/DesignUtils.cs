using System.Windows.Forms;

namespace GarreTix.Ribbon.Utils
{
    public static class DesignUtils
    {
        /// <summary>
        /// True when the control or one of its parents is sited in a designer.
        /// </summary>
        public static bool IsControlDesignerHosted(Control control)
        {
            for (; control != null; control = control.Parent)
            {
                if (control.Site != null && control.Site.DesignMode)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
