/*
 * Builds the view info for the scheduler's date navigation bar from the bar's options and the
 * painter's colors: captions, button flags and a top strip of the given bounds. The constructor
 * caches the culture's long-date, month-day and year-month patterns with the day of week stripped.
 * CalculateCaption picks one of these to format the visible interval. After CalculateLayout,
 * ExcludeBoundsFromClientBounds removes the bar's full height, bottom line included, from the area
 * left for the view.
 */
using System;
using System.Drawing;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.Internal;
using DevExpress.XtraScheduler.Localization;
using DevExpress.XtraScheduler.Native;
using DevExpress.XtraScheduler.Accessibility;
using DevExpress.XtraScheduler.Drawing.NativePainters;
namespace DevExpress.XtraScheduler.Internal {
	public class DateNavigationBarLayoutCalculator {
		public DateNavigationBarLayoutCalculator(ISchedulerDateNavigationBar bar) {
			DateNavigationBar = bar;
			// The patterns are read once here, so a later change to the preferred culture takes
			// effect only in a new calculator.
			LongDateFormat = DateTimeFormatHelper.StripDayOfWeek(DateTimeFormatHelper.PreferredDateTimeCulture.DateTimeFormat.LongDatePattern);
			MonthDayFormat = DateTimeFormatHelper.StripDayOfWeek(DateTimeFormatHelper.PreferredDateTimeCulture.DateTimeFormat.MonthDayPattern);
			YearMonthFormat = DateTimeFormatHelper.StripDayOfWeek(DateTimeFormatHelper.PreferredDateTimeCulture.DateTimeFormat.YearMonthPattern);
		}
		public ISchedulerDateNavigationBar DateNavigationBar { get; private set; }
		string LongDateFormat { get; set; }
		string MonthDayFormat { get; set; }
		string YearMonthFormat { get; set; }
		public DateNavigationBarViewInfo CalculateLayout(Rectangle bounds, TimeInterval interval, DateNavigationBarPainter painter, SchedulerViewBase schedulerView) {
			DateNavigationBarViewInfo viewInfo = new DateNavigationBarViewInfo();
			// A hidden bar gets a fresh view info with none of the fields below filled in.
			if (!DateNavigationBar.Visible) return viewInfo;
			viewInfo.BackColor = painter.BackColor;
			viewInfo.ForeColor = painter.ForeColor;
			viewInfo.Caption = CalculateCaption(interval, schedulerView);
			// The accessible caption is appended to the localized back and forward prefixes,
			// giving "prefix, caption".
			string buttonCaption = DateNavigationBar.CalculateAccessibleButtonCaption();
			viewInfo.TodayButtonCaption = SchedulerLocalizer.GetString(SchedulerStringId.TodayButtonCaption);
			viewInfo.BackButtonCaption = CalculateFullButtonCaption(AccSchedulerLocalizer.GetString(AccSchedulerStringId.BackButtonCaption), buttonCaption);
			viewInfo.ForwardButtonCaption = CalculateFullButtonCaption(AccSchedulerLocalizer.GetString(AccSchedulerStringId.ForwardButtonCaption), buttonCaption);
			Rectangle clientBounds = bounds;
			Size proposedSize = DateNavigationBar.CalcBestSize();
			viewInfo.ContentBounds = RectUtils.GetTopSideRect(clientBounds, proposedSize.Height);
			viewInfo.Bounds = viewInfo.ContentBounds;
			if (painter.ShowBottomLine)
				viewInfo.Bounds = RectUtils.ExpandToBottom(viewInfo.Bounds, painter.ScaleDPI.ScaleVertical(1));
			viewInfo.ShowLineOnTimeRuler = painter.ShowBottomLineOnTimeRuler && schedulerView is DayView;
			viewInfo.CalendarButtonOptions = DateNavigationBar.CalendarButton;
			viewInfo.ShowTodayButton = DateNavigationBar.ShowTodayButton;
			viewInfo.ShowNavigationButtons = DateNavigationBar.ShowNavigationButtons;
			viewInfo.ShowViewSelectorButton = DateNavigationBar.ShowViewSelectorButton;
			viewInfo.Visible = DateNavigationBar.Visible;
			return viewInfo;
		}
		string CalculateCaption(TimeInterval interval, SchedulerViewBase schedulerView) {
			DateTime start = interval.Start;
			// The interval end is exclusive, so one tick is taken off. A range that ends at
			// midnight then reports the previous day as its last day. A zero-length interval keeps
			// its end unchanged.
			DateTime end = interval.End > start ? interval.End.AddTicks(-1) : interval.End;
			TimeInterval currentViewInterval = new TimeInterval(start, end);
			// A single day trimmed by one tick lasts one day minus a tick, which passes this test.
			// Such a range shows only the start in long-date form.
			if (currentViewInterval.Duration < TimeSpan.FromDays(1).Add(TimeSpan.FromTicks(1)))
				return start.ToString(LongDateFormat, DateTimeFormatHelper.PreferredDateTimeCulture);
			// For a month view of 28 to 42 days, the caption is month and year only. This happens
			// when the whole month of start plus 15 days lies inside the range and end minus six
			// days falls in that month. Example: a 35-day view starting two days before a month
			// begins has its middle on the 14th. End minus six days is also in that month, so the
			// month caption is used.
			if (schedulerView is MonthView && currentViewInterval.Duration >= TimeSpan.FromDays(28) && currentViewInterval.Duration <= TimeSpan.FromDays(42)) {
				DateTime middle = start.AddDays(15);
				if (currentViewInterval.Contains(DateTimeHelper.GetBeginOfMonth(middle)) && currentViewInterval.Contains(DateTimeHelper.GetEndOfMonth(middle)))
					if (middle.Month == end.AddDays(-6).Month)
						return string.Format("{0}", middle.ToString(YearMonthFormat, DateTimeFormatHelper.PreferredDateTimeCulture));
			}
			// Captions for other cases: two dates in the same year and month are joined, a month
			// change within one year gives month-day then long date, and a year change gives two
			// long dates.
			if (start.Year == end.Year) {
				if (start.Month == end.Month) {
					// "MM" after the start of the pattern picks the "day - long end date" form.
					// Otherwise the form is "start month-day - end day, year".
					if (LongDateFormat.IndexOf("MM") > 0)
						return string.Format("{0} - {1}", start.Day, end.ToString(LongDateFormat, DateTimeFormatHelper.PreferredDateTimeCulture));
					else
						return string.Format("{0} - {1}, {2}", start.ToString(MonthDayFormat, DateTimeFormatHelper.PreferredDateTimeCulture),
							end.Day, end.Year);
				}
				else
					return string.Format("{0} - {1}", start.ToString(MonthDayFormat, DateTimeFormatHelper.PreferredDateTimeCulture),
						end.ToString(LongDateFormat, DateTimeFormatHelper.PreferredDateTimeCulture));
			}
			else
				return string.Format("{0} - {1}", start.ToString(LongDateFormat, DateTimeFormatHelper.PreferredDateTimeCulture),
					end.ToString(LongDateFormat, DateTimeFormatHelper.PreferredDateTimeCulture));
		}
		string CalculateFullButtonCaption(string buttonPrefix, string caption) {
			return string.Format("{0}, {1}", buttonPrefix, caption);
		}
		/// <summary>
		/// A hidden bar leaves the client bounds unchanged. Otherwise the cut uses Bounds, so the
		/// bottom line is excluded as well.
		/// </summary>
		internal Rectangle ExcludeBoundsFromClientBounds(Rectangle clientBounds, DateNavigationBarViewInfo viewInfo) {
			if (!DateNavigationBar.Visible) return clientBounds;
			return RectUtils.CutFromTop(clientBounds, viewInfo.Bounds.Height);
		}
	}
}
