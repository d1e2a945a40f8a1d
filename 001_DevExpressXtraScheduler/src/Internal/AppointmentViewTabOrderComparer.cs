/*
 * Orders appointment views for tabbing with a chain of tie-breakers. It compares start date, then
 * multi-day before single-day, then start time of day, then the later end first, then row handle.
 * As a last resort it compares the recurrence patterns. Each step runs only when all earlier steps
 * tie.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraScheduler.Drawing;
using System.Collections;

namespace DevExpress.XtraScheduler.Internal
{
	#region AppointmentViewTabOrderComparer
	internal class AppointmentViewTabOrderComparer : IComparer<IAppointmentView>
	{
		#region Fields
		const int datesEqual = 0;
		#endregion
		#region IComparer<Appointment> Members
		public int Compare(IAppointmentView x, IAppointmentView y)
		{
			Appointment xapt = x.Appointment;
			Appointment yapt = y.Appointment;
			int compareResult = Comparer.Default.Compare(xapt.Start.Date, yapt.Start.Date);
			if (compareResult != datesEqual)
				return compareResult;
			// Reversed as y minus x so that multi-day appointments sort first: if x is longer than
			// a day and y is not, 0 - 1 = -1 and x comes first.
			compareResult = SeveralDaysAppointmentCore(yapt) - SeveralDaysAppointmentCore(xapt);
			if (compareResult != datesEqual)
				return compareResult;
			compareResult = Comparer.Default.Compare(xapt.Start.TimeOfDay, yapt.Start.TimeOfDay);
			if (compareResult != datesEqual)
				return compareResult;
			// Negated so that, with equal starts, the appointment that ends later comes first.
			compareResult = -Comparer.Default.Compare(xapt.End, yapt.End);
			if (compareResult != datesEqual)
				return compareResult;
			// The handles are compared only if at least one is IComparable; otherwise
			// compareResult stays 0 from the previous step and the comparison falls through.
			if (xapt.RowHandle is IComparable || yapt.RowHandle is IComparable)
				compareResult = Comparer.Default.Compare(xapt.RowHandle, yapt.RowHandle);
			if (compareResult != datesEqual) 
				return compareResult;
			xapt = xapt.RecurrencePattern;
			yapt = yapt.RecurrencePattern;
			// An appointment without a pattern sorts after one with a pattern (returns 1), and two
			// appointments without patterns are equal.
			if (xapt == null)
			{
				if (yapt != null)
					return 1;
				else
					return 0;
			}
			else
			{
				if (yapt == null)
					return -1;
				return Comparer.Default.Compare(xapt.RowHandle, yapt.RowHandle);
			}
		}
		#endregion
		protected internal virtual int SeveralDaysAppointmentCore(Appointment apt)
		{
			if (apt.LongerThanADay)
				return 1;
			else
				return 0;
		}
	}
	#endregion
}
