/*
 * RibbonFixture builds a real 900 by 400 form at a fixed screen spot, holding a bar with one tab,
 * Home, and one group named Group. Tests add items to that group and then call Show, which lays
 * the bar out and pumps messages. Events pumps the message queue for a given time, and Mouse
 * invokes a control's protected OnMouse* handlers through reflection, which Click chains into a
 * move, press and release. Parallel test runs are turned off because the tests show real forms and
 * move the real pointer.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using ElleRen.Svg;
using GarreTix.Ribbon.RibbonControl;
using GarreTix.Ribbon.RibbonForms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A shown RibbonForm holding a RibbonBar, and mouse input sent to its controls the way Windows
/// Forms hands it on: through the controls' own OnMouse* methods.
/// </summary>
public sealed class RibbonFixture : IDisposable
{
    /// <summary>
    /// A manual start position with a fixed location keeps the screen points that tests compute in
    /// the same place on every run.
    /// </summary>
    public readonly RibbonForm Form = new RibbonForm { Size = new Size(900, 400), StartPosition = FormStartPosition.Manual, Location = new Point(10, 10) };
    public readonly RibbonBar Bar = new RibbonBar();
    public readonly RibbonTab Tab;
    public readonly RibbonGroup Group = new RibbonGroup("Group");

    public RibbonFixture()
    {
        Form.Controls.Add(Bar);
        Tab = Bar.AddTab(new RibbonTab("Home"));
        Tab.AddGroup(Group);
    }

    public RibbonBarBody Body => Bar.Body;

    public static AnyImage Image(Color color)
    {
        Bitmap bitmap = new Bitmap(16, 16);
        using (Graphics g = Graphics.FromImage(bitmap))
        {
            g.Clear(color);
        }
        return new AnyImage(bitmap);
    }

    /// <summary>Shows the form and lays the ribbon out.</summary>
    public RibbonFixture Show()
    {
        Form.Show();
        // Laying out right after showing gives items their Bounds, which tests read next.
        Bar.UpdateLayout();
        Events();
        return this;
    }

    public static void Events(int milliseconds = 100)
    {
        Stopwatch watch = Stopwatch.StartNew();
        // Runs at least one pass even when milliseconds is 0. Each pass sleeps 10 ms, so a 100 ms
        // call pumps about ten times.
        do
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(10);
        } while (watch.ElapsedMilliseconds < milliseconds);
    }

    public static void Mouse(Control control, string what, Point point, MouseButtons button = MouseButtons.Left, int clicks = 1)
    {
        // Looked up on Control and invoked on the instance, so a control's override of the handler
        // is what runs.
        MethodInfo method = typeof(Control).GetMethod("OnMouse" + what, BindingFlags.Instance | BindingFlags.NonPublic);
        // Leave takes plain EventArgs, and Move carries no button. Mouse(c, "Down", p) therefore
        // calls OnMouseDown with Left, one click, at p.
        object args = what == "Leave" ? (object)EventArgs.Empty : new MouseEventArgs(what == "Move" ? MouseButtons.None : button, clicks, point.X, point.Y, 0);
        method.Invoke(control, new[] { args });
    }

    public static Point Center(Rectangle bounds) => new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);

    /// <summary>Moves to the point, presses and releases there.</summary>
    public static void Click(Control control, Point point)
    {
        Mouse(control, "Move", point);
        Mouse(control, "Down", point);
        Mouse(control, "Up", point);
        Events(50);
    }

    /// <summary>
    /// Item bounds are in body coordinates, so the click is sent to the body.
    /// </summary>
    public void Click(RibbonItem item) => Click(Body, Center(item.Bounds));

    public void Dispose()
    {
        Form.Dispose();
        // Pumps messages so the closing of the disposed form is handled before the next test
        // starts.
        Events(50);
    }
}
