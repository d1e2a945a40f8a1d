/*
 * Shows, tracks and closes one appointment flyout at a time for a SchedulerControl. ShowFlyout
 * builds the content control by raising the owner's customize and showing events, so a handler can
 * supply its own control or cancel. It then wraps that control in a new FlyoutPanel and pops the
 * panel as a beak form beside the appointment's on-screen bounds. The FlyoutPanel property holds
 * the only live panel, and closing hides it, disposes it and sets the property to null.
 * ActiveAppointment weakly remembers the last appointment shown, so a repeat request for it is
 * ignored until CloseAllFlyouts(true) or Dispose clears it.
 */
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Extensions;
using DevExpress.XtraScheduler.Native;
using System;
using System.Drawing;
using System.Windows.Forms;
namespace DevExpress.XtraScheduler {
    public class FlyoutController : IDisposable {
        /// <summary>
        /// Multiplied by the default text height of the flyout appearance to give the default
        /// flyout width; with a text height of 16 the width is Math.Round(310.15...) = 310.
        /// </summary>
        const double DefaultFontHorizontalFactor = 19.384615384615383;
        public FlyoutController(SchedulerControl owner) {
            Guard.ArgumentNotNull(owner, nameof(owner));
            Owner = owner;
        }
        internal DevExpress.Utils.FlyoutPanel FlyoutPanel { get; private set; }
        internal SchedulerControl Owner { get; private set; }
        /// <summary>
        /// Held weakly, so a shown appointment can still be collected; GetActiveAppointment then
        /// returns null and no longer matches it.
        /// </summary>
        internal WeakReference ActiveAppointment { get; private set; }
        /// <summary>
        /// False when no panel exists, which is the state before the first show and after each
        /// close.
        /// </summary>
        internal virtual bool IsFlyoutVisible { get { return FlyoutPanel != null && FlyoutPanel.Visible; } }
        public virtual void ShowFlyout(DevExpress.XtraScheduler.Drawing.IAppointmentView aptView) {
            Guard.ArgumentNotNull(aptView, nameof(aptView));
            // A null appointment, or the one already recorded as active, ends the call, so asking
            // again for the same appointment does not rebuild the flyout.
            Appointment activeApt = GetActiveAppointment();
            if (aptView.Appointment == null || activeApt == aptView.Appointment)
                return;
            // Any open panel is closed first without clearing ActiveAppointment, keeping a single
            // panel alive.
            if (IsFlyoutVisible)
                CloseAllFlyouts(false);
            Control control = CreateFlyoutControl(aptView);
            // Null means a showing handler cancelled or the appointment was gone; no panel is
            // created and the earlier ActiveAppointment stays recorded.
            if (control == null)
                return;
            FlyoutPanel = new DevExpress.Utils.FlyoutPanel();
            InitializeFlyoutPanel(FlyoutPanel);
            FlyoutPanel.Controls.Add(control);
            // Ties the panel's Size to the content control's Size.
            FlyoutPanel.BindProperty("Size", "Size", control);
            // Recorded only after the panel is built, so a cancelled creation does not block a
            // later attempt for this appointment.
            ActiveAppointment = new WeakReference(aptView.Appointment);
            ShowFlyoutCore(control, aptView);
        }
        /// <summary>
        /// The argument is not used; whichever flyout is open is closed and ActiveAppointment is
        /// kept.
        /// </summary>
        public virtual void CloseFlyout(DevExpress.XtraScheduler.Drawing.IAppointmentView aptView) {
            this.CloseAllFlyouts(false);
        }
        /// <summary>
        /// True also forgets the active appointment so the same one can be shown again; false
        /// closes only the panel.
        /// </summary>
        public virtual void CloseAllFlyouts(bool allowRecurrence) {
            if (allowRecurrence)
                this.ResetActiveAppointment();
            this.CloseAll(false);
        }
        public void EnsureFlyoutsClosed() {
            if (IsFlyoutVisible)
                CloseAllFlyouts(false);
        }
        public void Dispose() {
            Dispose(true);
        }
        /// <summary>
        /// Returns null when nothing was shown, after a reset, or when the weak target has been
        /// collected.
        /// </summary>
        internal Appointment GetActiveAppointment() {
            Appointment apt = null;
            if (ActiveAppointment != null)
                apt = ActiveAppointment.Target as Appointment;
            return apt;
        }
        /// <summary>
        /// Used on focus loss: the panel stays open while focus is inside it.
        /// </summary>
        internal void CloseAllFlyoutsOnLostFocus() {
            if (!IsFlyoutVisible)
                return;
            this.CloseAll(true);
        }
        /// <summary>
        /// Builds the flyout data first, where the customize event fires only for a non-null
        /// appointment, then raises the showing event; a handler can cancel or assign its own
        /// Control, otherwise the default control is built from the same data.
        /// </summary>
        protected internal virtual Control CreateFlyoutControl(DevExpress.XtraScheduler.Drawing.IAppointmentView aptView) {
            IAppointmentFlyoutData flyoutData = CreateFlyoutData(aptView, new AppearanceObject(), this.GetSubjectAppearance(aptView), Owner?.TimeZoneHelper);
            if (aptView.Appointment == null)
                return null;
            AppointmentFlyoutShowingEventArgs e = new AppointmentFlyoutShowingEventArgs(flyoutData);
            RaiseAppointmentFlyoutShowing(e);
            // The appointment is checked again after the showing handlers have run.
            if (e.Cancel || aptView.Appointment == null)
                return null;
            return e.Control ?? CreateDefaultFlyoutControl(aptView, flyoutData);
        }
        protected internal virtual IAppointmentFlyoutData CreateFlyoutData(DevExpress.XtraScheduler.Drawing.IAppointmentView aptView, AppearanceObject appearance, AppearanceObject subjectAppearance, TimeZoneHelper timeZoneHelper) {
            CustomizeAppointmentFlyoutEventArgs data = new CustomizeAppointmentFlyoutEventArgs();
            data.Fill(aptView.Appointment, appearance, subjectAppearance, timeZoneHelper);
            if (aptView.Appointment != null)
                RaiseCustomizeAppointmentFlyout(data);
            return data;
        }
        protected internal virtual void RaiseCustomizeAppointmentFlyout(CustomizeAppointmentFlyoutEventArgs flyoutData) {
            Owner.RaiseCustomizeAppointmentFlyout(flyoutData);
        }
        protected internal virtual void RaiseAppointmentFlyoutShowing(AppointmentFlyoutShowingEventArgs e) {
            Owner.RaiseAppointmentFlyoutShowing(e);
        }
        /// <summary>
        /// Right-to-left owners put the beak on the right edge, all others on the left.
        /// </summary>
        protected internal DevExpress.Utils.BeakPanelBeakLocation GetFlyoutPosition() {
            return Owner.RightToLeft == RightToLeft.Yes ? DevExpress.Utils.BeakPanelBeakLocation.Right : DevExpress.Utils.BeakPanelBeakLocation.Left;
        }
        protected virtual void ShowFlyoutCore(Control flyoutControl, DevExpress.XtraScheduler.Drawing.IAppointmentView aptView) {
            // Anchors the beak form at the appointment's screen bounds and the current mouse
            // position, and passes both the content control and the panel to the visibility
            // controller.
            FlyoutPanel.ShowBeakForm(GetAppointmentBounds(aptView), Control.MousePosition, false, Owner, Point.Empty, new AppointmentFlyoutVisibilityController(flyoutControl, FlyoutPanel));
        }
        protected virtual void InitializeFlyoutPanel(DevExpress.Utils.FlyoutPanel flyout) {
            flyout.RightToLeft = Owner.RightToLeft;
            flyout.OptionsBeakPanel.BeakLocation = this.GetFlyoutPosition();
            flyout.OptionsBeakPanel.AnimationType = DevExpress.Utils.Win.PopupToolWindowAnimation.Fade;
            // Outer clicks do not close the panel, so closing goes through CloseAll, for example
            // from CloseAllFlyoutsOnLostFocus.
            flyout.OptionsBeakPanel.CloseOnOuterClick = false;
            flyout.LookAndFeel.SetSkinStyle(Owner.LookAndFeel.ActiveSkinName);
            flyout.OwnerControl = Owner;
        }
        /// <summary>
        /// Wraps the data in a controller, sizes and styles the control, then binds its display
        /// properties to the controller's properties.
        /// </summary>
        protected virtual Control CreateDefaultFlyoutControl(DevExpress.XtraScheduler.Drawing.IAppointmentView aptView, IAppointmentFlyoutData flyoutData) {
            AppointmentFlyoutControlController aptFlyoutControlController = new AppointmentFlyoutControlController(flyoutData);
            AppointmentFlyoutControl aptFlyoutControl = CreateDefaultFlyoutControlInstance();
            InitializeAppointmentFlyoutControl(aptView, aptFlyoutControl, aptFlyoutControlController);
            InitializeBindings(aptFlyoutControlController, aptFlyoutControl);
            return aptFlyoutControl;
        }
        protected virtual AppointmentFlyoutControl CreateDefaultFlyoutControlInstance() {
            return new AppointmentFlyoutControl();
        }
        /// <summary>
        /// Does nothing when no panel is visible, or when asked to stay open while the panel holds
        /// focus; otherwise hides the beak form and disposes the panel.
        /// </summary>
        protected virtual void CloseAll(bool stayOpenIfFocusInside = false) {
            if (!IsFlyoutVisible)
                return;
            if (stayOpenIfFocusInside && FlyoutPanel.ContainsFocus)
                return;
            FlyoutPanel.HideBeakForm(true);
            DestroyFlyoutPanel();
        }
        /// <summary>
        /// DestroyFlyoutPanel follows CloseAll because CloseAll skips a panel that exists but is
        /// not visible; the references are cleared in either case.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                CloseAll(false);
                DestroyFlyoutPanel();
            }
            Owner = null;
            FlyoutPanel = null;
            ActiveAppointment = null;
        }
        private void ResetActiveAppointment() {
            ActiveAppointment = null;
        }
        private void InitializeAppointmentFlyoutControl(DevExpress.XtraScheduler.Drawing.IAppointmentView aptView, AppointmentFlyoutControl aptFlyoutControl, AppointmentFlyoutControlController controller) {
            aptFlyoutControl.LookAndFeel.SetSkinStyle(Owner.LookAndFeel.ActiveSkinName);
            // Width follows the appearance's default text height, and height is 180 scaled for the
            // owner's DPI.
            int defaultFlyoutWidth = (int)Math.Round(DefaultFontHorizontalFactor * GetDefaultTextHeight(controller.Appearance));
            aptFlyoutControl.Size = new Size(defaultFlyoutWidth, Owner.ScaleDPI.ScaleVertical(180));
            aptFlyoutControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            aptFlyoutControl.SubjectAutoHeight = Owner.OptionsFlyout.SubjectAutoHeight;
            aptFlyoutControl.AllowHtmlText = Owner.ActiveView.GetAllowHtmlText();
            aptFlyoutControl.AppointmentBandDrawer = new DefaultAppointmentBandDrawer(aptView, Owner);
        }
        /// <summary>
        /// Measures the default text size through a temporary graphics context tied to the owner's
        /// DPI scaling; the finally block releases it even if measuring throws.
        /// </summary>
        int GetDefaultTextHeight(AppearanceObject appearance) {
            var graphics = new DevExpress.Utils.Drawing.GraphicsInfo();
            graphics.AddGraphics(null, Owner.ScaleDPI);
            try {
                Size textSize = appearance.CalcDefaultTextSize(graphics.Cache);
                return textSize.Height;
            }
            finally {
                graphics.ReleaseGraphics();
            }
        }
        /// <summary>
        /// Each call names the control property first and the controller property second; the date
        /// and time fields bind Text-suffixed control properties to unsuffixed controller ones, and
        /// ControlAppearance takes the controller's Appearance.
        /// </summary>
        void InitializeBindings(AppointmentFlyoutControlController aptFlyoutControlController, AppointmentFlyoutControl aptFlyoutControl) {
            aptFlyoutControl.BindProperty("StartDateText", "StartDate", aptFlyoutControlController);
            aptFlyoutControl.BindProperty("EndDateText", "EndDate", aptFlyoutControlController);
            aptFlyoutControl.BindProperty("StartTimeText", "StartTime", aptFlyoutControlController);
            aptFlyoutControl.BindProperty("EndTimeText", "EndTime", aptFlyoutControlController);
            aptFlyoutControl.BindProperty("Subject", "Subject", aptFlyoutControlController);
            aptFlyoutControl.BindProperty("LocationText", "LocationText", aptFlyoutControlController);
            aptFlyoutControl.BindProperty("ReminderText", "ReminderText", aptFlyoutControlController);
            aptFlyoutControl.BindProperty("SubjectAppearance", "SubjectAppearance", aptFlyoutControlController);
            aptFlyoutControl.BindProperty("ControlAppearance", "Appearance", aptFlyoutControlController);
            aptFlyoutControl.BindProperty("ShowLocationField", "ShowLocationField", aptFlyoutControlController);
            aptFlyoutControl.BindProperty("ShowReminderField", "ShowReminderField", aptFlyoutControlController);
            aptFlyoutControl.BindProperty("ShowSubjectBand", "ShowSubjectBand", aptFlyoutControlController);
            aptFlyoutControl.BindProperty("ShowStatusBand", "ShowStatusBand", aptFlyoutControlController);
            aptFlyoutControl.BindProperty("ShowStartDateField", "ShowStartDateField", aptFlyoutControlController);
            aptFlyoutControl.BindProperty("ShowEndDateField", "ShowEndDateField", aptFlyoutControlController);
        }
        /// <summary>
        /// The direct cast throws for any view that is not an AppointmentViewInfo; without a
        /// display text item an empty appearance is returned, otherwise a clone of that item's
        /// appearance.
        /// </summary>
        AppearanceObject GetSubjectAppearance(DevExpress.XtraScheduler.Drawing.IAppointmentView aptView) {
            DevExpress.XtraScheduler.Drawing.AppointmentViewInfo viewInfo = (DevExpress.XtraScheduler.Drawing.AppointmentViewInfo)aptView;
            if (viewInfo.DisplayTextItem == null)
                return new AppearanceObject();
            return (AppearanceObject)viewInfo.DisplayTextItem.Appearance.Clone();
        }
        /// <summary>
        /// Accepts a null panel, so repeated calls just leave FlyoutPanel null.
        /// </summary>
        void DestroyFlyoutPanel() {
            if (FlyoutPanel != null)
                FlyoutPanel.Dispose();
            FlyoutPanel = null;
        }
        /// <summary>
        /// Clips the appointment's visual bounds to the owner's view bounds, then converts the
        /// result to screen coordinates; if the two rectangles do not overlap, Rectangle.Intersect
        /// yields Rectangle.Empty, and any other view type throws.
        /// </summary>
        Rectangle GetAppointmentBounds(DevExpress.XtraScheduler.Drawing.IAppointmentView aptView) {
            DevExpress.XtraScheduler.Drawing.AppointmentViewInfo apt = aptView as DevExpress.XtraScheduler.Drawing.AppointmentViewInfo;
            if (apt == null)
                throw new InvalidOperationException("appointmentView");
            Rectangle aptBounds = apt.GetVisualBounds();
            return RectangleToScreen(Rectangle.Intersect(aptBounds, Owner.ViewBounds));
        }
        /// <summary>
        /// Only the location goes through the active view's PointToScreen; the size is kept as it
        /// is.
        /// </summary>
        Rectangle RectangleToScreen(Rectangle rect) {
            return new Rectangle(Owner.ActiveView.PointToScreen(rect.Location), rect.Size);
        }
    }
}
