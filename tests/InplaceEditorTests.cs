/*
 * Builds SchedulerInplaceEditorEx instances over one stored appointment on a shown form and
 * records the CommitChanges and RollbackChanges events into a string. The editor is driven by
 * calling protected Control methods through reflection and by sending raw mouse messages to
 * WndProc. The tests check that both editor kinds take their position, colors and font from the
 * event args, and that activation shows the editor, focuses it and selects text. They also check
 * that Enter commits, Escape rolls back and ApplyChanges writes the text to the appointment.
 * Finally they cover the full-cell editor's hit areas, close glyph, focus loss, deactivation and
 * disposal.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.Internal.Implementations;
using DevExpress.XtraScheduler.Native;
using Xunit;

// Job S2: the in-place subject editor, on a shown form (under Xvfb).
public class InplaceEditorTests : IDisposable
{
    readonly Form form = new Form { Size = new Size(600, 400) };
    readonly SchedulerControl control = new SchedulerControl { Dock = DockStyle.Fill, DataStorage = new SchedulerStorage() };
    readonly AppointmentItem stored;
    /// <summary>
    /// Log of raised events in order, each followed by a space; tests compare against it, e.g.
    /// "rollback commit ".
    /// </summary>
    string events = "";

    public InplaceEditorTests()
    {
        form.Controls.Add(control);
        form.Show();
        stored = control.DataStorage.Appointments.Add(new AppointmentItem(DateTime.Today.AddHours(9), TimeSpan.FromHours(1), "Stock take"));
    }
    public void Dispose() { form.Dispose(); }

    /// <summary>
    /// fullCell picks the full-cell editor. When apt is given, the editor targets it instead of the
    /// stored appointment, though the view info still wraps the stored one. The bounds 40, 30, 220
    /// x 90 and the 11 pt font are what the tests later read back.
    /// </summary>
    SchedulerInplaceEditorEx Editor(bool fullCell, Appointment apt = null)
    {
        var args = new SchedulerInplaceEditorEventArgs { Control = control, ViewInfo = new AppointmentViewInfo(stored), Font = new Font(FontFamily.GenericSansSerif, 11),
            UseFullCellEditor = fullCell, BackColor = Color.White, BackColor2 = Color.Orange, ForeColor = Color.Navy, Bounds = new Rectangle(40, 30, 220, 90) };
        var editor = apt == null ? new SchedulerInplaceEditorEx(args) : new SchedulerInplaceEditorEx(args, apt);
        editor.CommitChanges += (s, e) => events += "commit ";
        editor.RollbackChanges += (s, e) => events += "rollback ";
        return editor;
    }
    /// <summary>
    /// The protected On... handler is invoked directly, so key and mouse cases need no real input;
    /// invoking the Control method dispatches to any override in the editor.
    /// </summary>
    static void Raise(Control target, string method, EventArgs e)
    {
        typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, new object[] { e });
    }
    static TextBox TextBoxOf(SchedulerInplaceEditorEx editor)
    {
        // The MemoEdit case reaches its inner mask box; any other editor is expected to be a
        // TextBox itself.
        return editor.Editor is DevExpress.XtraEditors.MemoEdit memo ? memo.MaskBox : (TextBox)editor.Editor;
    }
    static MouseEventArgs Mouse(MouseButtons button, Point p) { return new MouseEventArgs(button, 1, p.X, p.Y, 0); }
    /// <summary>A left button down and up sent to the control's window, as a real click is.</summary>
    static void Click(Control target, Point p)
    {
        foreach (int message in new[] { 0x201, 0x202 })
            typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(target, new object[] { Message.Create(target.Handle, message, (IntPtr)(message == 0x201 ? 1 : 0), (IntPtr)((p.Y << 16) | p.X)) });
        // Processes any messages the click posted before the caller checks the event log.
        Application.DoEvents();
    }

    [Fact]
    public void S2_typed_subject_is_committed_with_Enter()
    {
        SchedulerInplaceEditorEx editor = Editor(true);
        var editorControl = (Control)editor.Editor;
        TextBox box = TextBoxOf(editor);
        // The editor stays hidden until Activate is called.
        Assert.False(editorControl.Visible);
        editor.Activate();
        Assert.True(editorControl.Visible);
        Assert.True(box.Focused);
        // Activation selects the whole existing subject.
        Assert.Equal("Stock take", box.SelectedText);
        box.Text = "Stock take, hall 2";
        // Enter only raises CommitChanges; the subject itself changes when ApplyChanges runs.
        Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Enter));
        Assert.Equal("commit ", events);
        editor.ApplyChanges();
        Assert.Equal("Stock take, hall 2", stored.Subject);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void S2_both_editors_take_the_args_and_roll_back_with_Escape(bool fullCell)
    {
        var fresh = new AppointmentItem(DateTime.Today, TimeSpan.FromHours(1), "New");
        SchedulerInplaceEditorEx editor = Editor(fullCell, fresh);
        var editorControl = (Control)editor.Editor;
        TextBox box = TextBoxOf(editor);
        // true gives an ExtendedTextBox and false a TransparentBackColorReadyTextBox, both
        // parented to the scheduler control.
        Assert.IsType(fullCell ? typeof(ExtendedTextBox) : typeof(TransparentBackColorReadyTextBox), editorControl);
        Assert.Same(control, editorControl.Parent);
        Assert.Equal(new Rectangle(40, 30, 220, 90), editorControl.Bounds);
        Assert.Equal(Color.Navy, box.ForeColor);
        Assert.Equal(11, box.Font.Size);
        Assert.False(editorControl.Visible);
        editor.Activate();
        // For a passed appointment, the caret sits after its three-letter subject "New" with
        // nothing selected, unlike the stored appointment, whose subject is selected.
        Assert.Equal(3, box.SelectionStart);
        Assert.Equal(0, box.SelectionLength);
        Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Escape));
        Assert.Equal("rollback ", events);
        // Empty text still applies and leaves an empty subject.
        box.Text = "";
        editor.ApplyChanges();
        Assert.Equal("", fresh.Subject);
    }

    [Fact]
    public void S2_full_cell_editor_hit_tests_and_close_glyph()
    {
        SchedulerInplaceEditorEx editor = Editor(true);
        var box = (ExtendedTextBox)editor.Editor;
        editor.Activate();
        Application.DoEvents();
        // ViewInfo is non-public and declared on ExtendedTextBox, so it is read through
        // reflection; DeclaredOnly keeps a base-class property of the same name from matching.
        var viewInfo = (ExtendedTextBoxViewInfo)typeof(ExtendedTextBox).GetProperty("ViewInfo", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly).GetValue(box);
        // Within the 220 x 90 editor, the close glyph is a 13 px square near the top right, and
        // the text area starts 25 px down.
        Assert.Equal(new Rectangle(201, 6, 13, 13), viewInfo.CloseButtonBounds);
        Assert.Equal(new Rectangle(3, 25, 212, 60), viewInfo.MaskBoxRect);
        // (207, 12) lies inside the glyph, (100, 50) inside the text area, (1, 1) in the editor
        // frame, and (300, 300) outside the editor.
        Assert.Equal(EditHitTest.Button, viewInfo.CalcHitInfo(new Point(207, 12)).HitTest);
        Assert.Equal(EditHitTest.Text, viewInfo.CalcHitInfo(new Point(100, 50)).HitTest);
        Assert.Equal(EditHitTest.TextEdit, viewInfo.CalcHitInfo(new Point(1, 1)).HitTest);
        Assert.Equal(EditHitTest.None, viewInfo.CalcHitInfo(new Point(300, 300)).HitTest);

        // A right-button release on the glyph raises nothing; only the left click that follows
        // rolls back.
        Raise(box, "OnMouseUp", Mouse(MouseButtons.Right, new Point(207, 12)));
        Assert.Equal("", events);
        Click(box, new Point(207, 12));
        Assert.Equal("rollback ", events);
        Click(box, new Point(100, 10));   // the top strip: focus stays in the editor
        Assert.Equal("rollback ", events);
        // A click elsewhere on the scheduler commits, and so does a left mouse down outside the
        // editor's bounds.
        Click(control, new Point(400, 300));
        Assert.Equal("rollback commit ", events);
        Raise(box, "OnMouseDown", Mouse(MouseButtons.Left, new Point(300, 300)));
        Assert.Equal("rollback commit commit ", events);

        // Once the editor is deactivated and hidden, a later focus loss raises no event.
        editor.Deactivate();
        Assert.False(box.Visible);
        Raise(box, "OnLostFocus", EventArgs.Empty);
        Assert.Equal("rollback commit commit ", events);
        // Disposing the editor disposes its control and clears the Editor reference.
        editor.Dispose();
        Assert.True(box.IsDisposed);
        Assert.Null(editor.Editor);
    }
}
