/*
 * Hosts a SchedulerControl on a shown form with two stored appointments and exercises
 * FlyoutController. The tests cover showing a flyout for an appointment view info, the contents
 * and size of the default AppointmentFlyoutControl, where the flyout window is placed, repeated or
 * replacing requests, closing and reopening, and the CustomizeAppointmentFlyout and
 * AppointmentFlyoutShowing handlers. Each test builds its own controller on the fixture control.
 * xUnit creates a new instance for each test, so the form and appointments are fresh every time,
 * and Dispose closes the form.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.Internal.Implementations;
using Xunit;

// Job S1: the appointment flyout of a SchedulerControl, on a shown form (under Xvfb).
public class FlyoutTests : IDisposable
{
    readonly Form form = new Form { Size = new Size(600, 400) };
    readonly SchedulerControl control = new SchedulerControl { Dock = DockStyle.Fill, DataStorage = new SchedulerStorage() };
    /// <summary>
    /// a and b are view infos for the same day, at 9:30 and 14:30.
    /// </summary>
    readonly AppointmentViewInfo a, b;

    public FlyoutTests()
    {
        form.Controls.Add(control);
        form.Show();
        a = View("Inventory count", "Hall 3", 9);
        b = View("Supplier call", "Office", 14);
    }
    /// <summary>
    /// The appointment is added to storage first, so the view info wraps the stored item. Bounds
    /// are 150 by 30 at x 20 with a top of 40 + hour, e.g. 49 for hour 9.
    /// </summary>
    AppointmentViewInfo View(string subject, string location, int hour)
    {
        var apt = control.DataStorage.Appointments.Add(new AppointmentItem(new DateTime(2026, 3, 9, hour, 30, 0), TimeSpan.FromHours(1), subject) { Location = location });
        return new AppointmentViewInfo(apt) { Bounds = new Rectangle(20, 40 + hour, 150, 30) };
    }
    public void Dispose() { form.Dispose(); }

    static AppointmentFlyoutControl Shown(FlyoutController flyouts)
    {
        // Lets the message loop process the show before visibility is checked; the panel must hold
        // exactly one child, the default flyout control.
        Application.DoEvents();
        Assert.True(flyouts.FlyoutPanel.Visible);
        return Assert.IsType<AppointmentFlyoutControl>(flyouts.FlyoutPanel.Controls.Cast<Control>().Single());
    }

    [Fact]
    public void S1_shows_the_appointment_in_a_flyout()
    {
        var flyouts = new FlyoutController(control);
        flyouts.ShowFlyout(a);
        AppointmentFlyoutControl shown = Shown(flyouts);
        Assert.Equal("Inventory count", shown.Subject);
        Assert.Equal(a.Appointment.Start.ToShortTimeString(), shown.StartTimeText);
        Assert.Equal(a.Appointment.End.ToShortTimeString(), shown.EndTimeText);
        Assert.Equal(a.Appointment.Start.ToShortDateString(), shown.StartDateText);
        Assert.Equal("Hall 3", shown.LocationText);
        int textHeight;
        using (var g = Graphics.FromImage(new Bitmap(1, 1)))
            textHeight = Size.Ceiling(g.MeasureString("Wg", Control.DefaultFont)).Height;
        // Width scales with the measured height of one line in the default font, and height is
        // fixed at 180; e.g. a text height of 13 gives round(251.99...) = 252.
        Assert.Equal(new Size((int)Math.Round(19.384615384615383 * textHeight), 180), shown.Size);
        Assert.Equal(shown.Size, flyouts.FlyoutPanel.Size);
        // Without right-to-left, the flyout window starts at the appointment's right edge on
        // screen.
        Assert.Equal(control.RectangleToScreen(a.Bounds).Right, flyouts.FlyoutPanel.Parent.Left);
    }

    [Fact]
    public void S1_same_appointment_again_does_nothing_and_another_replaces_it()
    {
        var flyouts = new FlyoutController(control);
        flyouts.ShowFlyout(a);
        var first = flyouts.FlyoutPanel;
        // A second request for the same view info keeps the same panel instead of rebuilding it.
        flyouts.ShowFlyout(a);
        Assert.Same(first, flyouts.FlyoutPanel);
        // A different appointment disposes the previous panel.
        flyouts.ShowFlyout(b);
        Assert.True(first.IsDisposed);
        Assert.Equal("Supplier call", Shown(flyouts).Subject);

        // The argument of CloseAllFlyouts works as a switch here: after false, later ShowFlyout
        // calls leave no panel; after true, they show again. EnsureFlyoutsClosed and disposing the
        // controller both dispose the open panel.
        flyouts.CloseAllFlyouts(false);
        Assert.Null(flyouts.FlyoutPanel);
        flyouts.ShowFlyout(b);
        Assert.Null(flyouts.FlyoutPanel);
        flyouts.CloseAllFlyouts(true);
        flyouts.ShowFlyout(b);
        var again = flyouts.FlyoutPanel;
        Assert.True(again.Visible);
        flyouts.EnsureFlyoutsClosed();
        Assert.True(again.IsDisposed);
        flyouts.CloseAllFlyouts(true);
        flyouts.ShowFlyout(a);
        again = flyouts.FlyoutPanel;
        flyouts.Dispose();
        Assert.True(again.IsDisposed);
    }

    [Fact]
    public void S1_handlers_customize_cancel_or_replace_the_flyout()
    {
        // The customize handler rewrites the subject and location text that the default control
        // displays.
        control.CustomizeAppointmentFlyout += (s, e) => { e.Subject = e.Subject.ToUpperInvariant(); e.Location = "Gate " + e.Location; };
        var flyouts = new FlyoutController(control);
        flyouts.ShowFlyout(a);
        AppointmentFlyoutControl shown = Shown(flyouts);
        Assert.Equal("INVENTORY COUNT", shown.Subject);
        Assert.Equal("Gate Hall 3", shown.LocationText);

        bool cancel = true;
        var own = new Label { Text = "own", Size = new Size(120, 50) };
        // One handler either cancels, which leaves no panel, or supplies its own control, whose
        // size becomes the panel size.
        control.AppointmentFlyoutShowing += (s, e) => { if (cancel) e.Cancel = true; else e.Control = own; };
        flyouts.ShowFlyout(b);
        Assert.Null(flyouts.FlyoutPanel);
        cancel = false;
        // Right-to-left is switched on before the replacement control is shown, so the placement
        // checked below is the mirrored one.
        control.RightToLeft = RightToLeft.Yes;
        flyouts.ShowFlyout(b);
        Assert.Same(own, flyouts.FlyoutPanel.Controls[0]);
        Assert.Equal(new Size(120, 50), flyouts.FlyoutPanel.Size);
        // The beak on the right: the window ends where the appointment starts.
        Assert.Equal(control.RectangleToScreen(b.Bounds).Left, flyouts.FlyoutPanel.Parent.Left + 120);
    }
}
