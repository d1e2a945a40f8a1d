/*
 * Checks how mouse input reaches header button panels and scheduler buttons, and how a resize
 * through the change manager defers the appointment calculation. The first test drives a
 * SchedulerButtonMouseHandler across a list of resource headers and reads each panel's event log
 * and one button's click count. The second follows SchedulerMouseHandler's state on press and
 * release. The Resize helper runs RecalcFinalLayout, records whether appointment calculation was
 * suppressed while the FinalLayout handler ran, and checks that suppression is off afterwards. The
 * last three tests vary the helper's flags.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Portable.Input;
using DevExpress.XtraEditors.ButtonPanel;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Buttons.Internal;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.Internal;
using DevExpress.XtraScheduler.Native;
using Xunit;

// Job S7: header buttons take the mouse; a resize defers the appointment pass.
public class MouseAndResizeTests
{
    /// <summary>
    /// Wraps a WinForms MouseEventArgs with one click and zero wheel delta at (x, y) in the
    /// portable args the handlers take. The button defaults to Left.
    /// </summary>
    static PortableMouseEventArgs At(int x, int y, MouseButtons button = MouseButtons.Left)
    {
        return new PortableMouseEventArgs(new MouseEventArgs(button, 1, x, y, 0));
    }

    [Fact]
    public void S7_mouse_events_reach_each_tab_areas_panels_until_a_plain_header()
    {
        var control = new SchedulerControl();
        var first = new TabArea();
        first.HeaderTabs.Add(new SchedulerHeaderTab());
        first.HeaderTabs.Add(new SchedulerHeaderTab());
        var second = new TabArea();
        second.HeaderTabs.Add(new SchedulerHeaderTab());
        var afterPlain = new TabArea();
        // Order matters here: the plain SchedulerHeader in third place stops delivery, so
        // afterPlain, which comes after it, must log nothing.
        control.ActiveView.ViewInfo.ResourceHeaders.AddRange(new SchedulerHeader[] { first, second, new SchedulerHeader(), afterPlain });
        var button = new BaseButton { Bounds = new Rectangle(0, 0, 10, 10) };
        // The button sits on the first area's second tab and spans 0..10 on both axes, so (5,5)
        // and (6,6) fall inside it.
        first.HeaderTabs[1].ButtonsPanel.Buttons.Add(button);

        var handler = new SchedulerButtonMouseHandler(control);
        handler.OnMouseMove(At(5, 5));
        handler.OnMouseDown(At(5, 5));
        // Both the press at (5,5) and the release at (6,6) land inside the button, which makes one
        // click.
        handler.OnMouseUp(At(6, 6));
        handler.OnMouseLeave();
        // These five are the area and tab panels that come before the plain header, and each must
        // log the four calls in the order they were made.
        var reached = new[] { first.ButtonsPanel, first.HeaderTabs[0].ButtonsPanel, first.HeaderTabs[1].ButtonsPanel, second.ButtonsPanel, second.HeaderTabs[0].ButtonsPanel };
        foreach (ButtonsPanel panel in reached)
            Assert.Equal(new[] { "move", "down", "up", "leave" }, panel.Log);
        Assert.Empty(afterPlain.ButtonsPanel.Log);
        Assert.Equal(1, button.Clicks);
        handler.OnMouseDown(At(5, 5));
        // The release at (50,50) is outside the 10 by 10 bounds, so the press does not become a
        // click.
        handler.OnMouseUp(At(50, 50));
        Assert.Equal(1, button.Clicks);

        // Args that are not WinForms mouse args reach the panels as null: no hover, press or click.
        var other = new PortableMouseEventArgs(null);
        handler.OnMouseMove(other);
        // A real press followed by a null release and a null press must leave the button neither
        // hovered nor pressed. The real release after that then adds no click, because the last
        // press arrived as null.
        handler.OnMouseDown(At(5, 5));
        handler.OnMouseUp(other);
        handler.OnMouseDown(other);
        Assert.False(button.Hovered || button.Pressed);
        handler.OnMouseUp(At(5, 5));
        Assert.Equal(1, button.Clicks);
    }

    [Fact]
    public void S7_a_pressed_button_is_clicked_only_when_released_over_it()
    {
        var control = new SchedulerControl();
        var clicks = new List<SchedulerControl>();
        // The bounds run from (10,10) with size 20, so (15,15) and (25,25) are inside and
        // (100,100) is outside. Command records the control it is invoked with.
        var button = new SchedulerButtonViewInfo { Bounds = new Rectangle(10, 10, 20, 20), Command = c => clicks.Add(c) };
        control.ActiveView.ViewInfo.Buttons.Add(button);
        var mouse = new SchedulerMouseHandler(control);

        mouse.OnMouseDown(At(15, 15));
        // A press over a button switches the handler into the button state. After release, the
        // exact-type checks below require the plain base state, so a derived state would fail
        // them.
        Assert.IsType<SchedulerButtonMouseHandlerState>(mouse.State);
        mouse.OnMouseUp(At(25, 25));
        Assert.Equal(new[] { control }, clicks);
        Assert.Equal(typeof(SchedulerMouseHandlerState), mouse.State.GetType());

        // A second press, released outside the button, adds no click but still returns the handler
        // to the base state.
        mouse.OnMouseDown(At(15, 15));
        mouse.OnMouseUp(At(100, 100));
        Assert.Single(clicks);
        Assert.Equal(typeof(SchedulerMouseHandlerState), mouse.State.GetType());
    }

    /// <summary>
    /// Builds a control that has only a SizeChanged change and no prior actions. resizing sets
    /// IsResizing, async sets UseAsyncMode, instant sets InstantLayoutUpdateOnResize, and workWeek
    /// swaps in a WorkWeekView. It returns the suppression flag seen during the pass together with
    /// the control, for the queue checks.
    /// </summary>
    static (bool suppressedDuringPass, SchedulerControl control) Resize(bool resizing, bool async, bool instant = false, bool workWeek = false, bool throwInPass = false)
    {
        var control = new SchedulerControl { UseAsyncMode = async };
        control.OptionsBehavior.InstantLayoutUpdateOnResize = instant;
        if (workWeek) control.ActiveView = new WorkWeekView(control);
        var manager = new WinSchedulerControlChangeManager(control, new List<SchedulerControlChangeType> { SchedulerControlChangeType.SizeChanged }, ChangeActions.None) { IsResizing = resizing };
        bool suppressed = false;
        // The flag is read before the optional throw, so it is recorded even when the pass fails.
        manager.FinalLayout += (s, e) => {
            suppressed = control.ActiveView.SuppressCalculateAppointments;
            if (throwInPass) throw new InvalidOperationException("pass");
        };
        // A throwing handler must let the exception escape RecalcFinalLayout. Otherwise the
        // returned actions must include RecalcFinalLayout.
        if (throwInPass)
            Assert.Throws<InvalidOperationException>(() => manager.RecalcFinalLayout());
        else
            Assert.True(manager.RecalcFinalLayout().HasFlag(ChangeActions.RecalcFinalLayout));
        // Suppression has to be cleared on both paths, including after the throw.
        Assert.False(control.ActiveView.SuppressCalculateAppointments);
        return (suppressed, control);
    }

    [Fact]
    public void S7_async_resize_defers_the_appointment_pass()
    {
        // Resizing in async mode, with instant update off and the default view, is the combination
        // that suppresses the pass.
        var (suppressed, control) = Resize(resizing: true, async: true);
        Assert.True(suppressed);
        // The deferred pass waits as one queued action, and no change is applied until the queue
        // runs.
        Assert.Equal(1, control.ActionQueue.Count);
        Assert.Empty(control.AppliedChanges);
        control.ActionQueue.Run();
        // Running the queue applies exactly one change, with the LayoutChanged and ScrollBars
        // flags combined.
        Assert.Equal(SchedulerControlChangeType.LayoutChanged | SchedulerControlChangeType.ScrollBars, Assert.Single(control.AppliedChanges));
    }

    /// <summary>
    /// Each row turns off one condition of the deferring case: not resizing, sync mode, instant
    /// update on, or the work-week view.
    /// </summary>
    [Theory]
    [InlineData(false, true, false, false)]
    [InlineData(true, false, false, false)]
    [InlineData(true, true, true, false)]
    [InlineData(true, true, false, true)]
    public void S7_other_resizes_run_the_pass_as_is(bool resizing, bool async, bool instant, bool workWeek)
    {
        var (suppressed, control) = Resize(resizing, async, instant, workWeek);
        Assert.False(suppressed);
        Assert.Equal(0, control.ActionQueue.Count);
    }

    [Fact]
    public void S7_suppression_ends_when_the_pass_throws()
    {
        // The flag read inside the throwing handler is still true, and the helper has already
        // asserted that it was cleared after the throw.
        Assert.True(Resize(resizing: true, async: true, throwInPass: true).suppressedDuringPass);
    }
}
