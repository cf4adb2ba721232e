/*
 * An item with editable text, its text bounds, an editing switch, a tag and a ConfirmText call.
 */
using System.Drawing;

namespace GarreTix.Ribbon.RibbonControl
{
    public interface IRibbonTextItem
    {
        string Text { get; set; }
        Rectangle TextBounds { get; }

        bool AllowTextEditing { get; set; }

        object Tag { get; set; }

        void ConfirmText();
    }
}
