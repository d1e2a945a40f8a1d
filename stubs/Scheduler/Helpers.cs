// Stand-in for helper and localization classes of the scheduler framework that part 001
// builds on (outside code), written from its callers: rectangle and date helpers, date formats,
// plain English strings for the ids that part 001 asks for.
using System;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;

namespace DevExpress.XtraScheduler.Native {
    public static class RectUtils {
        public static Rectangle GetTopSideRect(Rectangle r, int height) { return new Rectangle(r.X, r.Y, r.Width, height); }
        public static Rectangle GetBottomSideRect(Rectangle r, int height) { return new Rectangle(r.X, r.Bottom - height, r.Width, height); }
        public static Rectangle GetLeftSideRect(Rectangle r, int width) { return new Rectangle(r.X, r.Y, width, r.Height); }
        public static Rectangle GetRightSideRect(Rectangle r, int width) { return new Rectangle(r.Right - width, r.Y, width, r.Height); }
        public static Rectangle ExpandToBottom(Rectangle r, int value) { return new Rectangle(r.X, r.Y, r.Width, r.Height + value); }
        public static Rectangle CutFromTop(Rectangle r, int value) { return Rectangle.FromLTRB(r.Left, r.Top + value, r.Right, r.Bottom); }
    }

    public static class DateTimeHelper {
        public static DateTime GetBeginOfMonth(DateTime date) { return new DateTime(date.Year, date.Month, 1); }
        /// <summary>The date of the month's last day.</summary>
        public static DateTime GetEndOfMonth(DateTime date) { return GetBeginOfMonth(date).AddMonths(1).AddDays(-1); }
        public static DateTime Min(DateTime a, DateTime b) { return a < b ? a : b; }
        public static TimeSpan Min(TimeSpan a, TimeSpan b) { return a < b ? a : b; }
        public static DateTime CalcMiddleOfInterval(TimeInterval interval) { return interval.Start + TimeSpan.FromTicks(interval.Duration.Ticks / 2); }
    }

    public static class DateTimeFormatHelper {
        public static CultureInfo PreferredDateTimeCulture => CultureInfo.CurrentCulture;
        /// <summary>Removes the day-of-week part ("dddd" or "ddd") of a pattern with the separator after it.</summary>
        public static string StripDayOfWeek(string pattern) {
            string stripped = Regex.Replace(pattern, @"d{3,4}[\s,.\-/]*", "");
            return Regex.Replace(stripped, @"[\s,.\-/]+$", "").Trim();
        }
    }

    public static class DayViewCellsCalculatorHelper {
        /// <summary>Widens the interval outward to whole multiples of scale.</summary>
        public static TimeOfDayInterval CreateAlignedVisibleTime(TimeOfDayInterval interval, TimeSpan scale, bool snapToEnd) {
            long s = interval.Start.Ticks - interval.Start.Ticks % scale.Ticks;
            long e = interval.End.Ticks % scale.Ticks == 0 ? interval.End.Ticks : interval.End.Ticks - interval.End.Ticks % scale.Ticks + scale.Ticks;
            return new TimeOfDayInterval(TimeSpan.FromTicks(s), TimeSpan.FromTicks(e));
        }
    }
}

namespace DevExpress.XtraScheduler.Localization {
    public enum SchedulerStringId { TodayButtonCaption }
    public static class SchedulerLocalizer {
        public static string GetString(SchedulerStringId id) {
            switch (id) {
                case SchedulerStringId.TodayButtonCaption: return "Today";
                default: return id.ToString();
            }
        }
    }
}

namespace DevExpress.XtraScheduler.Accessibility {
    public enum AccSchedulerStringId { BackButtonCaption, ForwardButtonCaption, AppiontmentIsBeingEdited }
    public static class AccSchedulerLocalizer {
        public static string GetString(AccSchedulerStringId id) {
            switch (id) {
                case AccSchedulerStringId.BackButtonCaption: return "Back";
                case AccSchedulerStringId.ForwardButtonCaption: return "Forward";
                case AccSchedulerStringId.AppiontmentIsBeingEdited: return "Appointment is being edited";
                default: return id.ToString();
            }
        }
    }
}
