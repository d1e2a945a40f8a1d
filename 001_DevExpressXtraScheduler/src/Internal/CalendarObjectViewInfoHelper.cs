/*
 * Extension methods that forward header visibility and calendar view settings to a view info. They
 * act only when it also implements IDateNavigatorObjectViewInfo.
 */
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraScheduler.Drawing.Internal;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraScheduler.Internal
{
	internal static class CalendarObjectViewInfoHelper
	{
		public static void SetShowHeader(this CalendarObjectViewInfo viewInfo, bool showHeader)
		{
			IDateNavigatorObjectViewInfo calendarViewInfo = viewInfo as IDateNavigatorObjectViewInfo;
			// A view info that lacks the interface, including null, is silently ignored.
			if (calendarViewInfo == null)
				return;
			calendarViewInfo.SetShowHeader(showHeader);
		}
		public static void SetView(this CalendarObjectViewInfo viewInfo, DateEditCalendarViewType view)
		{
			IDateNavigatorObjectViewInfo calendarViewInfo = viewInfo as IDateNavigatorObjectViewInfo;
			if (calendarViewInfo == null)
				return;
			calendarViewInfo.SetView(view);
		}
	}
}
