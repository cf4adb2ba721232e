using System.Drawing;
using System.Windows.Forms;

namespace GarreTix.Ribbon.RibbonControl
{
    /// <summary>
    /// A pop-up that hosts a single control and takes its size.
    /// </summary>
    public class EnhancedDropDownControl : ToolStripDropDown
    {
        private readonly ToolStripControlHost host;
        private Form ownerForm;
        private bool handlingKey;

        public EnhancedDropDownControl(Control content)
        {
            Content = content;
            AutoSize = false;
            Padding = Padding.Empty;
            host = new ToolStripControlHost(content) { AutoSize = false, Margin = Padding.Empty, Padding = Padding.Empty };
            Items.Add(host);
            Size = content.Size;
        }

        public Control Content { get; private set; }

        /// <summary>
        /// The form that owns the pop-up open now, so that form still counts as active.
        /// </summary>
        public static Form ActiveDropDownOwnerForm { get; private set; }

        /// <summary>
        /// Opens at the top-left of area, given in the parent's client coordinates, or in screen
        /// coordinates when screenLocation is set. A pop-up opened from another one belongs to
        /// that one's form.
        /// </summary>
        public void Show(Control parent, Rectangle area, bool screenLocation)
        {
            ownerForm = (parent as EnhancedDropDownControl)?.ownerForm ?? parent.FindForm();
            ActiveDropDownOwnerForm = ownerForm;
            Show(screenLocation ? area.Location : parent.PointToScreen(area.Location));
        }

        /// <summary>
        /// Key presses come to the pop-up; the content gets them first. A key it leaves climbs
        /// back here through its parent chain and goes on to the pop-up's own handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (handlingKey)
            {
                return false;
            }
            handlingKey = true;
            try
            {
                return Content.PreProcessMessage(ref msg) || base.ProcessCmdKey(ref msg, keyData);
            }
            finally
            {
                handlingKey = false;
            }
        }

        protected override void OnSizeChanged(System.EventArgs e)
        {
            base.OnSizeChanged(e);
            host.Size = Size;
        }

        protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
        {
            if (ActiveDropDownOwnerForm == ownerForm)
            {
                ActiveDropDownOwnerForm = null;
            }
            base.OnClosed(e);
        }
    }
}
