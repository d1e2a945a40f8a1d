// Stand-in for the scheduler control and its host pieces that part 001 builds on (outside
// code), written from its callers: a plain WinForms control with the events, options and
// services that part 001 reads, the flyout data and control, the in-place editor contracts,
// the date navigation bar, mouse handling, change manager and action queue.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.ButtonPanel;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.Internal;
using DevExpress.XtraScheduler.Native;
using DevExpress.Portable.Input;

namespace DevExpress.XtraScheduler {
    public class DirectXProvider {
        public bool DirectXPaint { get; set; }
    }

    /// <summary>Runs queued actions in order when asked (the control's idle time).</summary>
    public class ActionQueue {
        readonly Queue<Action> actions = new Queue<Action>();
        public int Count => actions.Count;
        public void EnqueueAction(Action action) { actions.Enqueue(action); }
        public void Run() { while (actions.Count > 0) actions.Dequeue()(); }
    }

    public class InnerSchedulerControl {
        public InnerSchedulerControl(object owner) { Owner = owner; }
        public object Owner { get; }
        public AppointmentResourcesMatchFilter CreateAppointmentResourcesMatchFilter(ResourceBaseCollection visibleResources) {
            return new AppointmentResourcesMatchFilter(visibleResources);
        }
    }

    public class SchedulerControl : Control, ISupportLookAndFeel, IServiceProvider {
        SchedulerViewBase activeView;
        public SchedulerControl() {
            InnerControl = new InnerSchedulerControl(this);
            DateNavigationBar = new DateNavigationBar { Parent = this, Dock = DockStyle.Top };
        }
        public InnerSchedulerControl InnerControl { get; }
        public SchedulerDataStorage DataStorage { get; set; }
        public TimeZoneHelper TimeZoneHelper { get; set; } = new TimeZoneHelper();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public ScaleDPI ScaleDPI { get; set; } = ScaleDPI.Default;
        public SchedulerOptionsFlyout OptionsFlyout { get; } = new SchedulerOptionsFlyout();
        public SchedulerOptionsBehavior OptionsBehavior { get; } = new SchedulerOptionsBehavior();
        public DirectXProvider DirectXProvider { get; } = new DirectXProvider();
        public DateNavigationBar DateNavigationBar { get; }
        public ActionQueue ActionQueue { get; } = new ActionQueue();
        public bool UseAsyncMode { get; set; }
        public bool GetActualUseAsyncMode() { return UseAsyncMode; }
        public SchedulerViewBase ActiveView { get => activeView ?? (activeView = new DayView(this)); set => activeView = value; }
        public SchedulerViewType ActiveViewType => ActiveView.Type;
        public Rectangle ViewBounds => ClientRectangle;
        /// <summary>An external appointment order that the layout's comparers put first.</summary>
        public IComparer<Appointment> AppointmentComparer { get; set; }
        public object GetService(Type serviceType) {
            return serviceType == typeof(IComparer<Appointment>) ? AppointmentComparer : base.GetService(serviceType);
        }

        public event EventHandler<CustomizeAppointmentFlyoutEventArgs> CustomizeAppointmentFlyout;
        public event EventHandler<AppointmentFlyoutShowingEventArgs> AppointmentFlyoutShowing;
        public event EventHandler<CustomAppointmentSortEventArgs> CustomAppointmentSort;
        public void RaiseCustomizeAppointmentFlyout(CustomizeAppointmentFlyoutEventArgs e) { CustomizeAppointmentFlyout?.Invoke(this, e); }
        public void RaiseAppointmentFlyoutShowing(AppointmentFlyoutShowingEventArgs e) { AppointmentFlyoutShowing?.Invoke(this, e); }
        public void RaiseCustomAppointmentSort(CustomAppointmentSortEventArgs e) { CustomAppointmentSort?.Invoke(this, e); }

        /// <summary>The changes applied so far, in order.</summary>
        public List<SchedulerControlChangeType> AppliedChanges { get; } = new List<SchedulerControlChangeType>();
        public bool IsResizing { get; set; }
        /// <summary>Applies a change: the change manager's final layout pass over the active view.</summary>
        public ChangeActions ApplyChanges(SchedulerControlChangeType change) {
            AppliedChanges.Add(change);
            var manager = new WinSchedulerControlChangeManager(this, new List<SchedulerControlChangeType> { change }, ChangeActions.None) { IsResizing = IsResizing };
            manager.FinalLayout += (s, e) => ActiveView.CalculateLayout();
            return manager.RecalcFinalLayout();
        }
    }

    public interface IAppointmentFlyoutData {
        Appointment Appointment { get; }
        string Subject { get; }
        DateTime Start { get; }
        DateTime End { get; }
        string Location { get; }
        string Reminder { get; }
        AppearanceObject Appearance { get; }
        AppearanceObject SubjectAppearance { get; }
    }
    public class CustomizeAppointmentFlyoutEventArgs : EventArgs, IAppointmentFlyoutData {
        public Appointment Appointment { get; private set; }
        public string Subject { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public string Location { get; set; }
        public string Reminder { get; set; }
        public AppearanceObject Appearance { get; private set; }
        public AppearanceObject SubjectAppearance { get; private set; }
        public bool ShowStatus { get; set; } = true;
        /// <summary>Takes the appointment's values, its times in the client's time zone.</summary>
        public void Fill(Appointment apt, AppearanceObject appearance, AppearanceObject subjectAppearance, TimeZoneHelper timeZoneHelper) {
            Appointment = apt; Appearance = appearance; SubjectAppearance = subjectAppearance;
            if (apt == null) return;
            Subject = apt.Subject;
            Start = timeZoneHelper != null ? timeZoneHelper.ToClientTime(apt.Start) : apt.Start;
            End = timeZoneHelper != null ? timeZoneHelper.ToClientTime(apt.End) : apt.End;
            Location = apt.Location;
            Reminder = apt.ReminderTimeBeforeStart.HasValue ? apt.ReminderTimeBeforeStart.Value.TotalMinutes + " minutes" : "";
        }
    }
    public class AppointmentFlyoutShowingEventArgs : EventArgs {
        public AppointmentFlyoutShowingEventArgs(IAppointmentFlyoutData flyoutData) { FlyoutData = flyoutData; }
        public IAppointmentFlyoutData FlyoutData { get; }
        public bool Cancel { get; set; }
        public Control Control { get; set; }
    }
    /// <summary>The texts and flags that the flyout control shows, computed from the flyout data.</summary>
    public class AppointmentFlyoutControlController {
        readonly IAppointmentFlyoutData data;
        public AppointmentFlyoutControlController(IAppointmentFlyoutData data) { this.data = data; }
        public string StartDate => data.Start.ToShortDateString();
        public string EndDate => data.End.ToShortDateString();
        public string StartTime => data.Start.ToShortTimeString();
        public string EndTime => data.End.ToShortTimeString();
        public string Subject => data.Subject;
        public string LocationText => data.Location;
        public string ReminderText => data.Reminder;
        public AppearanceObject Appearance => data.Appearance;
        public AppearanceObject SubjectAppearance => data.SubjectAppearance;
        public bool ShowLocationField => !string.IsNullOrEmpty(data.Location);
        public bool ShowReminderField => !string.IsNullOrEmpty(data.Reminder);
        public bool ShowSubjectBand => true;
        public bool ShowStatusBand => (data as CustomizeAppointmentFlyoutEventArgs)?.ShowStatus ?? true;
        public bool ShowStartDateField => true;
        public bool ShowEndDateField => data.End.Date != data.Start.Date;
    }
    public class DefaultAppointmentBandDrawer {
        public DefaultAppointmentBandDrawer(IAppointmentView view, SchedulerControl control) { View = view; Control = control; }
        public IAppointmentView View { get; }
        public SchedulerControl Control { get; }
    }
    public class AppointmentFlyoutVisibilityController {
        public AppointmentFlyoutVisibilityController(Control content, FlyoutPanel panel) { Content = content; Panel = panel; }
        public Control Content { get; }
        public FlyoutPanel Panel { get; }
    }

    /// <summary>Shows the flyout's values in plain labels.</summary>
    public class AppointmentFlyoutControl : Panel, ISupportLookAndFeel {
        /// <summary>
        /// In this stub the flyout is a Panel of four docked Labels. ShowStatusBand,
        /// ShowStartDateField, ShowEndDateField, SubjectAutoHeight, AllowHtmlText, the two
        /// appearances and the band drawer are only stored and change nothing on screen, whereas
        /// the library's flyout control draws its bands and fields from them. BorderStyle is
        /// declared with new and hides Panel.BorderStyle, so setting it leaves the WinForms border
        /// as it is.
        /// </summary>
        readonly Label subject = NewLabel(), dates = NewLabel(), location = NewLabel(), reminder = NewLabel();
        string startDate = "", endDate = "", startTime = "", endTime = "";
        public AppointmentFlyoutControl() {
            BackColor = Color.White;
            Controls.AddRange(new Control[] { reminder, location, dates, subject });
            subject.Font = new Font(Font.FontFamily, Font.Size * 1.3f, FontStyle.Bold);
        }
        static Label NewLabel() { return new Label { Dock = DockStyle.Top, AutoSize = false, Height = 24, Padding = new Padding(6, 4, 6, 0) }; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public new DevExpress.XtraEditors.Controls.BorderStyles BorderStyle { get; set; }
        public bool SubjectAutoHeight { get; set; }
        public bool AllowHtmlText { get; set; }
        public DefaultAppointmentBandDrawer AppointmentBandDrawer { get; set; }
        public string Subject { get => subject.Text; set => subject.Text = value; }
        public string StartDateText { get => startDate; set { startDate = value; UpdateDates(); } }
        public string EndDateText { get => endDate; set { endDate = value; UpdateDates(); } }
        public string StartTimeText { get => startTime; set { startTime = value; UpdateDates(); } }
        public string EndTimeText { get => endTime; set { endTime = value; UpdateDates(); } }
        public string LocationText { get => location.Text; set => location.Text = value; }
        public string ReminderText { get => reminder.Text; set => reminder.Text = value; }
        public AppearanceObject SubjectAppearance { get; set; }
        public AppearanceObject ControlAppearance { get; set; }
        public bool ShowLocationField { get => location.Visible; set => location.Visible = value; }
        public bool ShowReminderField { get => reminder.Visible; set => reminder.Visible = value; }
        public bool ShowSubjectBand { get => subject.Visible; set => subject.Visible = value; }
        public bool ShowStatusBand { get; set; }
        public bool ShowStartDateField { get; set; }
        public bool ShowEndDateField { get; set; }
        void UpdateDates() { dates.Text = string.Format("{0} {1} - {2} {3}", startDate, startTime, endDate, endTime); }
    }

    public class SchedulerInplaceEditorEventArgs : EventArgs {
        public SchedulerControl Control { get; set; }
        public AppointmentViewInfo ViewInfo { get; set; }
        public Font Font { get; set; }
        public bool UseFullCellEditor { get; set; }
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public Color ForeColor { get; set; }
        public Rectangle Bounds { get; set; }
    }

    public class DateNavigationBarCalendarButtonOptions {
        public bool Visible { get; set; } = true;
    }
    /// <summary>The bar above the view with the range caption and navigation buttons.</summary>
    public class DateNavigationBar : Control, ISchedulerDateNavigationBar {
        public DateNavigationBarCalendarButtonOptions CalendarButton { get; } = new DateNavigationBarCalendarButtonOptions();
        public bool ShowTodayButton { get; set; } = true;
        public bool ShowNavigationButtons { get; set; } = true;
        public bool ShowViewSelectorButton { get; set; } = true;
        public Size CalcBestSize() { return new Size(Width, Font.Height + 16); }
        public string CalculateAccessibleButtonCaption() { return "Date Navigation Bar"; }
    }
}

namespace DevExpress.XtraScheduler.Native {
    public interface IInplaceEditor : IDisposable {
        void Initialize(SchedulerInplaceEditorEventArgs inplaceEditorArgs);
        void Activate(string subject, bool isNewAppointment);
        void Deactivate();
        string GetSubject();
        void SetBounds(Rectangle bounds);
        event EventHandler LostFocus;
        event KeyEventHandler KeyDown;
        event MouseEventHandler CloseButtonClick;
    }
    public interface ISchedulerInplaceEditorEx {
        event EventHandler CommitChanges;
        event EventHandler RollbackChanges;
        void Activate();
        void Deactivate();
        void ApplyChanges();
    }
    public interface ISchedulerDateNavigationBar {
        bool Visible { get; }
        Size CalcBestSize();
        string CalculateAccessibleButtonCaption();
        DateNavigationBarCalendarButtonOptions CalendarButton { get; }
        bool ShowTodayButton { get; }
        bool ShowNavigationButtons { get; }
        bool ShowViewSelectorButton { get; }
    }

    [Flags]
    public enum ChangeActions { None = 0, RecalcPreliminaryLayout = 1, RecalcFinalLayout = 2, Invalidate = 4, UpdateScrollBars = 8 }
    [Flags]
    public enum SchedulerControlChangeType { None = 0, LayoutChanged = 1, ScrollBars = 2, SizeChanged = 4, DataChanged = 8 }

    public class SchedulerControlChangeManager {
        public SchedulerControlChangeManager(List<SchedulerControlChangeType> changeTypes, ChangeActions actions) {
            ChangeTypes = changeTypes; Actions = actions;
        }
        public List<SchedulerControlChangeType> ChangeTypes { get; }
        public ChangeActions Actions { get; }
        public bool IsResizing { get; set; }
        /// <summary>Raised by the final layout pass; the control lays out its view here.</summary>
        public event EventHandler FinalLayout;
        protected internal virtual ChangeActions RecalcFinalLayout() {
            FinalLayout?.Invoke(this, EventArgs.Empty);
            return Actions | ChangeActions.RecalcFinalLayout | ChangeActions.Invalidate;
        }
    }

    public class SchedulerMouseHandlerState {
        public SchedulerMouseHandlerState(SchedulerMouseHandler mouseHandler) { MouseHandler = mouseHandler; }
        public SchedulerMouseHandler MouseHandler { get; }
        public InnerSchedulerControl Control => MouseHandler.Control;
        public virtual void OnMouseDown(PortableMouseEventArgs e) { }
        public virtual void OnMouseMove(PortableMouseEventArgs e) { }
        public virtual void OnMouseUp(PortableMouseEventArgs e) { }
        public virtual void Start() { }
        public virtual void Finish() { }
    }
    /// <summary>Hit-tests the active view at each mouse event and hands the event to its state; a
    /// press on a button view info switches to a SchedulerButtonMouseHandlerState.</summary>
    public class SchedulerMouseHandler {
        public SchedulerMouseHandler(SchedulerControl control) {
            Control = control.InnerControl;
            State = new SchedulerMouseHandlerState(this);
        }
        public InnerSchedulerControl Control { get; }
        SchedulerControl Owner => (SchedulerControl)Control.Owner;
        public SchedulerMouseHandlerState State { get; private set; }
        public SchedulerHitInfo CurrentHitInfo { get; private set; }
        void HitTest(PortableMouseEventArgs e) { CurrentHitInfo = Owner.ActiveView.ViewInfo.CalcHitInfo(e.Location); }
        public void SwitchToState(SchedulerMouseHandlerState state) {
            State.Finish();
            State = state;
            State.Start();
        }
        public void SwitchToDefaultState() { SwitchToState(new SchedulerMouseHandlerState(this)); }
        public void OnMouseDown(PortableMouseEventArgs e) {
            HitTest(e);
            if (CurrentHitInfo.ViewInfo is DevExpress.XtraScheduler.Buttons.Internal.SchedulerButtonViewInfo button)
                SwitchToState(new SchedulerButtonMouseHandlerState(this, button));
            State.OnMouseDown(e);
        }
        public void OnMouseMove(PortableMouseEventArgs e) { HitTest(e); State.OnMouseMove(e); }
        public void OnMouseUp(PortableMouseEventArgs e) { HitTest(e); State.OnMouseUp(e); }
    }
}

namespace DevExpress.XtraScheduler.Drawing {
    public class DateNavigationBarViewInfo {
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public string Caption { get; set; }
        public string TodayButtonCaption { get; set; }
        public string BackButtonCaption { get; set; }
        public string ForwardButtonCaption { get; set; }
        public Rectangle ContentBounds { get; set; }
        public Rectangle Bounds { get; set; }
        public bool ShowLineOnTimeRuler { get; set; }
        public DateNavigationBarCalendarButtonOptions CalendarButtonOptions { get; set; }
        public bool ShowTodayButton { get; set; }
        public bool ShowNavigationButtons { get; set; }
        public bool ShowViewSelectorButton { get; set; }
        public bool Visible { get; set; }
    }
}

namespace DevExpress.XtraScheduler.Drawing.NativePainters {
    public class DateNavigationBarPainter {
        public Color BackColor { get; set; } = SystemColors.Control;
        public Color ForeColor { get; set; } = SystemColors.ControlText;
        public bool ShowBottomLine { get; set; } = true;
        public bool ShowBottomLineOnTimeRuler { get; set; } = true;
        public ScaleDPI ScaleDPI { get; set; } = ScaleDPI.Default;
    }
}

namespace DevExpress.XtraEditors.ButtonPanel {
    public class BaseButton {
        public Rectangle Bounds { get; set; }
        public bool Hovered { get; set; }
        public bool Pressed { get; set; }
        public int Clicks { get; set; }
    }
    /// <summary>Tracks hover, press and click of its buttons from the WinForms mouse args.</summary>
    public class ButtonsPanel : IButtonsPanelHandler {
        BaseButton pressed;
        public List<BaseButton> Buttons { get; } = new List<BaseButton>();
        public IButtonsPanelHandler Handler => this;
        /// <summary>Every call, in order, for anyone who watches the panel.</summary>
        public List<string> Log { get; } = new List<string>();
        /// <summary>The button under the mouse; none where the args are null (not WinForms mouse args).</summary>
        BaseButton At(MouseEventArgs e) { return e == null ? null : Buttons.Find(b => b.Bounds.Contains(e.Location)); }
        public void OnMouseMove(MouseEventArgs e) { Log.Add("move"); foreach (BaseButton b in Buttons) b.Hovered = e != null && b.Bounds.Contains(e.Location); }
        public void OnMouseDown(MouseEventArgs e) { Log.Add("down"); pressed = At(e); if (pressed != null) pressed.Pressed = true; }
        public void OnMouseUp(MouseEventArgs e) {
            Log.Add("up");
            if (pressed != null && pressed == At(e)) pressed.Clicks++;
            if (pressed != null) pressed.Pressed = false;
            pressed = null;
        }
        public void OnMouseLeave() { Log.Add("leave"); foreach (BaseButton b in Buttons) b.Hovered = false; }
    }
}

namespace DevExpress.XtraScheduler.UI {
    public class SchedulerContextButton : ContextItem { }
    public class SchedulerCheckContextButton : SchedulerContextButton { }
}
