using System;
using System.Drawing;
using System.Windows.Forms;

namespace GarreTix.Ribbon.RibbonForms;

/// <summary>
/// A caption button (minimize, maximize or close). It is not a control: RibbonTitle lays it out,
/// hit-tests it and asks it to draw, and the button only raises its events.
/// </summary>
public class TitleButton
{
    public Rectangle Bounds { get; set; }

    public event EventHandler Click;

    public event PaintEventHandler Paint;

    public void Draw(PaintEventArgs e)
    {
        Paint?.Invoke(this, e);
    }

    public void PerformClick()
    {
        Click?.Invoke(this, EventArgs.Empty);
    }
}
