/*
 * Works out which cells of a scheduler view each time region covers. The base class expands a
 * region into concrete intervals, which may be recurring occurrences. It keeps those that overlap
 * the cell container's interval, clips and rounds each one, and maps it to first and last cell
 * indices. Subclasses per view change how intervals are generated and how they are rounded. Month
 * and Year views can split them at weekends, Week snaps to whole cells, Timeline snaps to visible
 * scale units, and Day aligns to the time scale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.Native;
using DevExpress.Utils.Extensions;

namespace DevExpress.XtraScheduler.Internal
{
	internal abstract class TimeRegionCalculatorBase
	{
		protected TimeRegionCalculatorBase(SchedulerViewCellContainer cellContainer, TimeZoneHelper timeZoneHelper)
		{
			this.CellContainer = cellContainer;
			this.TimeZoneHelper = timeZoneHelper;
		}
		protected SchedulerViewCellContainer CellContainer { get; private set; }
		protected virtual TimeInterval CellContainerInterval { get { return CellContainer.Interval; } }
		protected TimeZoneHelper TimeZoneHelper { get; private set; }
		/// <summary>
		/// Appends results to timeRegionInfos without clearing it. A region is skipped if it lists
		/// resources and the container has a real resource that is not among them, so a region with
		/// no resource ids applies to every container.
		/// </summary>
		public void CalculateTo(IList<TimeRegion> timeRegions, List<TimeRegionViewInfo> timeRegionInfos)
		{
			foreach (TimeRegion timeRegion in timeRegions)
			{
				if (timeRegion.ResourceIds.Count > 0 && (CellContainer.Resource.Id != EmptyResourceId.Id) && !timeRegion.ResourceIds.Contains(CellContainer.Resource.Id))
					continue;
				var intervalsToLayout = CalculateIntervals(timeRegion);
				foreach (TimeInterval actualTimeInterval in intervalsToLayout)
				{
					// Intervals that only touch the container at a boundary are skipped, for
					// example a region ending at 9:00 next to a container starting at 9:00.
					if (!CellContainerInterval.IntersectsWithExcludingBounds(actualTimeInterval))
					{
						continue;
					}
					var timeRegionInfo = new TimeRegionViewInfo(timeRegion);
					// ColorIndex 1 marks editable regions and 0 marks read-only ones.
					timeRegionInfo.ColorIndex = timeRegion.Editable ? 1 : 0;
					if (Layout(actualTimeInterval, timeRegionInfo))
						timeRegionInfos.Add(timeRegionInfo);
				}
			}
		}
		protected virtual IEnumerable<TimeInterval> CalculateIntervals(TimeRegion timeRegion)
		{
			return TimeRegionIntervalsCalculator.Calculate(timeRegion, CellContainerInterval, TimeZoneHelper);
		}
		protected abstract TimeInterval RoundInterval(TimeInterval actualInterval);
		/// <summary>
		/// Clips the interval to the container, rounds it with the subclass rule, and finds the
		/// first and last cells by binary search. It fails when the rounded part is empty or either
		/// cell is not found (negative index), and in that case the caller does not add the info.
		/// </summary>
		protected virtual bool Layout(TimeInterval timeRegionInterval, TimeRegionViewInfo timeRegionInfo)
		{
			TimeInterval outPart = CellContainerInterval.Intersect(timeRegionInterval);
			outPart = RoundInterval(outPart);
			if (TimeInterval.IsEmpty(outPart))
				return false;
			timeRegionInfo.FirstCellIndex = CellContainer.Cells.BinarySearchStartDate(outPart.Start);
			timeRegionInfo.LastCellIndex = CellContainer.Cells.BinarySearchEndDate(outPart.End);
			timeRegionInfo.Interval = outPart;
			return (timeRegionInfo.FirstCellIndex >= 0 && timeRegionInfo.LastCellIndex >= 0);
		}
	}
	internal class MonthViewTimeRegionCalculator : TimeRegionCalculatorBase
	{
		public MonthViewTimeRegionCalculator(SchedulerViewCellContainer cellContainer, TimeZoneHelper timeZoneHelper)
			: base(cellContainer, timeZoneHelper)
		{
		}
		public bool CompressWeekEnd { get; set; }
		protected override IEnumerable<TimeInterval> CalculateIntervals(TimeRegion timeRegion)
		{
			return TimeRegionIntervalsCalculator.Calculate(timeRegion, CellContainerInterval, TimeZoneHelper, CompressWeekEnd);
		}
		/// <summary>
		/// Widens the interval outward to whole-day boundaries of the day scale.
		/// </summary>
		protected override TimeInterval RoundInterval(TimeInterval interval)
		{
			TimeScale timeScale = new TimeScaleDay();
			return new TimeInterval(timeScale.Floor(interval.Start), timeScale.Ceil(interval.End));
		}
	}
	class WeekViewTimeRegionCalculator : TimeRegionCalculatorBase
	{
		public WeekViewTimeRegionCalculator(SchedulerViewCellContainer cellContainer, TimeZoneHelper timeZoneHelper)
			: base(cellContainer, timeZoneHelper)
		{
		}
		/// <summary>
		/// Replaces the region's occurrences with the intervals of the cells they overlap. A cell
		/// is added once even when several occurrences overlap it, because of the break.
		/// </summary>
		protected override IEnumerable<TimeInterval> CalculateIntervals(TimeRegion timeRegion)
		{
			var intervalsResult = new List<TimeInterval>();
			var regionIntervals = TimeRegionIntervalsCalculator.Calculate(timeRegion, CellContainerInterval, TimeZoneHelper).ToList();
			foreach (var item in CellContainer.Cells)
			{
				foreach (var regionInterval in regionIntervals)
				{
					if (regionInterval.IntersectsWithExcludingBounds(item.Interval))
					{
						intervalsResult.Add(item.Interval);
						break;
					}
				}
			}
			return intervalsResult;
		}
		protected override TimeInterval RoundInterval(TimeInterval interval)
		{
			TimeScale timeScale = new TimeScaleDay();
			return new TimeInterval(timeScale.Floor(interval.Start), timeScale.Ceil(interval.End));
		}
	}
	class YearViewTimeRegionCalculator : MonthViewTimeRegionCalculator
	{
		/// <summary>
		/// When out-of-scope days are hidden, the clip interval is the month that contains the
		/// middle of the container's interval, with the end moved one day past GetEndOfMonth.
		/// </summary>
		public YearViewTimeRegionCalculator(YearHorizontalMonthViewInfo cellContainer, TimeZoneHelper timeZoneHelper)
			: base(cellContainer, timeZoneHelper)
		{
			if (cellContainer.CanShowOutOfScopeDays)
				Interval = cellContainer.Interval;
			else
			{
				DateTime current = DateTimeHelper.CalcMiddleOfInterval(cellContainer.Interval);
				Interval = new TimeInterval(DateTimeHelper.GetBeginOfMonth(current), DateTimeHelper.GetEndOfMonth(current).AddDays(1));
			}
		}
		TimeInterval Interval { get; set; }

		/// <summary>
		/// Intersects each weekend-split piece with the clip interval from the constructor and
		/// drops the pieces that become zero-length.
		/// </summary>
		protected override IEnumerable<TimeInterval> CalculateIntervals(TimeRegion timeRegion)
		{
			return TimeRegionIntervalsCalculator.Calculate(timeRegion, CellContainerInterval, TimeZoneHelper, CompressWeekEnd)
				.Select(x => x.Intersect(Interval))
				.Where(x => x.Duration.Ticks > 0);
		}
	}
	class TimelineViewTimeRegionCalculator : TimeRegionCalculatorBase
	{
		public TimelineViewTimeRegionCalculator(SchedulerViewCellContainer cellContainer, TimeZoneHelper timeZoneHelper)
			: base(cellContainer, timeZoneHelper)
		{
		}
		public TimeScale TimeScale { get; set; }
		protected override IEnumerable<TimeInterval> CalculateIntervals(TimeRegion timeRegion)
		{
			return TimeRegionIntervalsCalculator.Calculate(timeRegion, CellContainerInterval, TimeZoneHelper);
		}
		/// <summary>
		/// Floors the start and ceils the end to scale units. While the tick just inside the start
		/// is not visible, the start jumps to the next unit boundary, and the end walks back the
		/// same way. If they cross, the result is TimeInterval.Empty, so Layout rejects it.
		/// </summary>
		protected override TimeInterval RoundInterval(TimeInterval interval)
		{
			DateTime start = TimeScale.Floor(interval.Start);
			while (!TimeScale.IsDateVisible(start.AddTicks(1)))
				start = TimeScale.Ceil(start.AddTicks(1));
			DateTime end = TimeScale.Ceil(interval.End);
			while (!TimeScale.IsDateVisible(end.AddTicks(-1)))
				end = TimeScale.Floor(end.AddTicks(-1));
			if (start >= end)
				return TimeInterval.Empty;
			return new TimeInterval(start, end);
		}
	}
	internal class DayViewTimeRegionCalculator : TimeRegionCalculatorBase
	{
		public DayViewTimeRegionCalculator(SchedulerViewCellContainer cellContainer, TimeZoneHelper timeZoneHelper)
			: base(cellContainer, timeZoneHelper)
		{
		}
		public TimeSpan TimeScale { get; set; }
		public bool VisibleTimeSnapMode { get; set; }
		/// <summary>
		/// Casts the container, so this calculator requires a DayViewColumn and uses its actual
		/// interval instead of the plain Interval.
		/// </summary>
		protected override TimeInterval CellContainerInterval { get { return ((DayViewColumn)CellContainer).ActualInterval; } }
		/// <summary>
		/// Aligns the time-of-day part to the TimeScale step through the helper, then places it
		/// back on the start's date.
		/// </summary>
		protected override TimeInterval RoundInterval(TimeInterval actualInterval)
		{
			TimeOfDayInterval aligned_intervalTemp = DayViewCellsCalculatorHelper.CreateAlignedVisibleTime(actualInterval.ToTimeOfDayInterval(), TimeScale, false);
			actualInterval = aligned_intervalTemp.ToTimeInterval(actualInterval.Start.Date);
			return actualInterval;
		}
	}
	internal static class TimeRegionIntervalsCalculator
	{
		/// <summary>
		/// A non-recurring region yields its own single interval whatever the given interval is,
		/// and CalculateTo filters it afterwards. For a recurring region, occurrences whose start
		/// is in ExceptionDates are dropped, and each remaining one spans the region's duration.
		/// </summary>
		public static IEnumerable<TimeInterval> Calculate(TimeRegion region, TimeInterval interval, TimeZoneHelper tze)
		{
			TimeSpan duration = region.End - region.Start;
			if (region.Recurrence != null)
			{
				OccurrenceCalculator calculator = OccurrenceCalculator.CreateInstance(region.Recurrence, tze.ClientTimeZone);
				TimeInterval sequenceInterval = calculator.CalcSequenceInterval(region.Recurrence, duration);
				if (!interval.IntersectsWith(sequenceInterval))
					return new List<TimeInterval>();
				// Capped at the end of the sequence so occurrences are not generated past it; a new
				// interval, so the caller's stays as it was.
				interval = new TimeInterval(interval.Start, DateTimeHelper.Min(interval.End, sequenceInterval.End));
				return calculator.CalcOccurrences(interval, region.Recurrence, duration)
					.Except(region.ExceptionDates)
					.Select(x => new TimeInterval(x, duration));
			}
			else
				return new TimeInterval(region.Start, region.End).Yield();
		}
		/// <summary>
		/// With splitOnSunday false the occurrences are returned unchanged. With true, each
		/// occurrence is cut into consecutive pieces whose total is exactly the occurrence, because
		/// start advances by each piece's length.
		/// </summary>
		public static List<TimeInterval> Calculate(TimeRegion region, TimeInterval interval, TimeZoneHelper tze, bool splitOnSunday)
		{
			IEnumerable<TimeInterval> result = Calculate(region, interval, tze);
			if (!splitOnSunday)
				return result.ToList();
			List<TimeInterval> intervals = new List<TimeInterval>();
			foreach (TimeInterval regionOccurence in result)
			{
				DateTime start = regionOccurence.Start;
				while (start < regionOccurence.End)
				{
					DayOfWeek currentDayOfWeek = start.DayOfWeek;
					// Cuts each piece at Saturday: Monday gives at most 5 days (Mon through Fri),
					// and Friday, Saturday and Sunday become pieces of at most one day each, never
					// past the region's end. A Monday-to-next-Wednesday region therefore splits
					// into Mon-Fri, Fri, Sat, Sun, Mon-Wed.
					TimeSpan currentDuration = DateTimeHelper.Min(regionOccurence.End - start, TimeSpan.FromDays((int)DayOfWeek.Saturday - (int)currentDayOfWeek));
					if (start.DayOfWeek == DayOfWeek.Sunday || start.DayOfWeek == DayOfWeek.Saturday || start.DayOfWeek == DayOfWeek.Friday)
						currentDuration = DateTimeHelper.Min(regionOccurence.End - start, TimeSpan.FromDays(1));
					intervals.Add(new TimeInterval(start, currentDuration));
					start += currentDuration;
				}
			}
			return intervals;
		}
	}
}
