/*
 * A component attached to a RibbonBar whose content is refreshed through UpdateContent.
 */
using System.ComponentModel;

namespace GarreTix.Ribbon.RibbonControl
{
    public interface IRibbonPageContentControl : IComponent
    {
        RibbonBar Owner { get; set; }
        void UpdateContent();
    }
}
