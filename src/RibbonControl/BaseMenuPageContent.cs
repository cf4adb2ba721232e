using System.Windows.Forms;

namespace GarreTix.Ribbon.RibbonControl
{
    /// <summary>
    /// Sub-page of a backstage view, shown in the page's content area when its menu item is chosen.
    /// </summary>
    public class BaseMenuPageContent : UserControl, IRibbonPageContentControl
    {
        #region Properties

        /// <summary>
        /// The ribbon bar whose page shows this content; RibbonPage.ShowContent sets it.
        /// </summary>
        public RibbonBar Owner { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Runs each time the content is shown; override it to refresh what the page displays.
        /// </summary>
        public virtual void UpdateContent()
        {
        }

        #endregion
    }
}
