/*
 * Wraps one of two in-place text controls that edit an appointment's subject inside the scheduler,
 * and turns user actions into commit or rollback events. Construction picks the control from
 * UseFullCellEditor, stores the control, the appointment and a cloned font, and initializes the
 * editor while it is hidden. Activate shows the subject and attaches handlers; Return or lost
 * focus raises CommitChanges, while Escape or a left click on the close button raises
 * RollbackChanges. Raising these events writes nothing: the subject is copied back only when
 * ApplyChanges is called, and Deactivate detaches the handlers before hiding the editor.
 */
#region #using Directives
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraEditors;
using System.Drawing.Text;
using DevExpress.XtraScheduler.Native;
#endregion
namespace DevExpress.XtraScheduler.Native {
    public class SchedulerInplaceEditorEx : ISchedulerInplaceEditorEx, IDisposable {
        IInplaceEditor editor;
        Font font;
        Appointment appointment;
        SchedulerControl control;
        #region Constructors
        public SchedulerInplaceEditorEx(SchedulerInplaceEditorEventArgs inplaceEditorArgs) {
            // This overload takes the appointment from ViewInfo, so ViewInfo must be set; the
            // other overload receives the appointment directly and does not check ViewInfo.
            Guard.ArgumentNotNull(inplaceEditorArgs.Control, "inplaceEditorArgs.Control");
            Guard.ArgumentNotNull(inplaceEditorArgs.ViewInfo, "inplaceEditorArgs.ViewInfo");
            Guard.ArgumentNotNull(inplaceEditorArgs.Font, "inplaceEditorArgs.Font");
            Initialize(inplaceEditorArgs, inplaceEditorArgs.ViewInfo.Appointment);
        }
        public SchedulerInplaceEditorEx(SchedulerInplaceEditorEventArgs inplaceEditorArgs, Appointment appointment) {
            Guard.ArgumentNotNull(inplaceEditorArgs.Control, "inplaceEditorArgs.Control");
            Guard.ArgumentNotNull(inplaceEditorArgs.Font, "inplaceEditorArgs.Font");
            Initialize(inplaceEditorArgs, appointment);
        }
        #endregion 

        protected virtual IInplaceEditor CreateInplaceEditorInstance(SchedulerInplaceEditorEventArgs args) {
            // A full-cell editor gets the skinned ExtendedTextBox with its close glyph; otherwise
            // a plain TextBox that accepts transparent back colors is used.
            if (args.UseFullCellEditor)
                return new ExtendedTextBox();
            return new TransparentBackColorReadyTextBox();
        }

        #region Properties
        protected internal IInplaceEditor Editor { get { return editor; } }
        protected Font Font { get { return font; } }
        protected Appointment Appointment { get { return appointment; } }
        protected SchedulerControl Control { get { return control; } }
        #endregion

        #region ISchedulerInplaceEditorEx Members
        public event EventHandler CommitChanges;
        public event EventHandler RollbackChanges;

        #region CreateTextBox
        protected virtual void CreateTextBox(SchedulerInplaceEditorEventArgs inplaceEditorArgs) {
            Editor.Initialize(inplaceEditorArgs);
        }
        #endregion

        public void Dispose() {
            Dispose(true);
        }
        protected virtual void Dispose(bool disposing) {
            // Fields are set to null after disposal so a second Dispose call skips them.
            if (disposing) {
                if (Editor != null) {
                    Editor.Dispose();
                    editor = null;
                }
                if (Font != null) {
                    Font.Dispose();
                    font = null;
                }
                this.appointment = null;
            }
        }
        public virtual void Activate() {
            // The storage decides whether the appointment is new, which chooses caret-at-end over
            // select-all in the editor.
            Editor.Activate(Appointment.Subject, Control.DataStorage.Appointments.IsNewAppointment(appointment));
            SubscribeTextBoxEvents();
        }
        public virtual void Deactivate() {
            // Handlers come off before the editor is hidden, so any focus loss caused by hiding
            // does not raise CommitChanges.
            UnsubscribeTextBoxEvents();
            Editor.Deactivate();
        }
        public virtual void ApplyChanges() {
            Appointment.Subject = Editor.GetSubject();
        }

        #region Text Changing Handling
        protected internal virtual void SubscribeTextBoxEvents() {
            Editor.LostFocus += new EventHandler(TextBox_LostFocus);
            Editor.KeyDown += new KeyEventHandler(TextBox_KeyDown);
            Editor.CloseButtonClick += TextBox_CloseButtonClick;
        }
        protected internal virtual void UnsubscribeTextBoxEvents() {
            Editor.LostFocus -= new EventHandler(TextBox_LostFocus);
            Editor.KeyDown -= new KeyEventHandler(TextBox_KeyDown);
            Editor.CloseButtonClick -= TextBox_CloseButtonClick;
        }
        protected internal virtual void TextBox_LostFocus(object sender, EventArgs e) {
            OnCommitChanges();
        }
        protected internal virtual void TextBox_CloseButtonClick(object sender, MouseEventArgs e) {
            // Only the left button cancels; other buttons on the glyph are ignored.
            if(e.Button == MouseButtons.Left)
                OnRollbackChanges();
        }
             protected internal virtual void TextBox_KeyDown(object sender, KeyEventArgs e) {
                 switch (e.KeyCode) {
                     case Keys.Return:
                         OnCommitChanges();
                         // Return and Escape are marked handled after their event is raised; other
                         // keys pass through untouched.
                         e.Handled = true;
                         break;
                     case Keys.Escape:
                         OnRollbackChanges();
                         e.Handled = true;
                         break;
                 }
        }
        protected internal virtual void OnRollbackChanges() {
            if(RollbackChanges != null)
                RollbackChanges(this, EventArgs.Empty);
        }
        protected internal virtual void OnCommitChanges() {
            RaiseCommitChanges();
        }
        protected internal virtual void RaiseCommitChanges() {
            if(CommitChanges != null)
                CommitChanges(this, EventArgs.Empty);
        }
        #endregion

        #endregion 

        void Initialize(SchedulerInplaceEditorEventArgs inplaceEditorArgs, Appointment appointment) {
            // The editor must exist before CreateTextBox runs, because that method calls the
            // editor's Initialize.
            this.editor = CreateInplaceEditorInstance(inplaceEditorArgs);
            this.control = inplaceEditorArgs.Control;
            this.appointment = appointment;
            // Keeps a private copy of the font, which Dispose releases; the caller's Font is not
            // disposed here.
            this.font = (Font)inplaceEditorArgs.Font.Clone();
            CreateTextBox(inplaceEditorArgs);
        }
    }
}
