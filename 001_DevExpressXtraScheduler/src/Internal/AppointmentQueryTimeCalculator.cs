/*
 * Works out the time range to query for an appointment from its type. A normal appointment uses
 * its own start and end. Any occurrence kind recomputes the occurrence at its recurrence index
 * from the pattern. A pattern spans from its recurrence start to the end of its sequence, widened
 * by recurrence exceptions lying outside. Any other type yields null for both bounds.
 */
using DevExpress.Utils.Serializing;
using System;
using DevExpress.XtraScheduler.Internal.Implementations;
namespace DevExpress.XtraScheduler.Internal {
	internal static class AppointmentQueryTimeCalculator {
		public static void CalcQueryTime(AppointmentItem appointment, out DateTime? queryStart, out DateTime? queryEnd) {
			switch (appointment.Type) {
				case AppointmentType.Normal:
					queryStart = appointment.Start;
					queryEnd = appointment.End;
					break;
				case AppointmentType.Occurrence:
				case AppointmentType.ChangedOccurrence:
				case AppointmentType.DeletedOccurrence:
					OccurrenceCalculator calculator = OccurrenceCalculator.CreateInstance(appointment.RecurrenceInfo);
					Appointment occurrence = calculator.CalcOccurrenceByIndex(appointment.RecurrenceIndex, appointment.RecurrencePattern);
					queryStart = occurrence.Start;
					queryEnd = occurrence.End;
					break;
				case AppointmentType.Pattern:
					queryStart = CalcRecurrenceStart(appointment);
					queryEnd = CalcRecurrenceEnd(appointment);
					break;
				default:
					queryStart = null;
					queryEnd = null;
					break;
			}
		}

		static DateTime CalcRecurrenceStart(AppointmentItem appointment) {
			DateTime start = appointment.RecurrenceInfo.Start;
			// An exception moved earlier than the recurrence start pulls the query start back to
			// it, so the exception stays inside the queried range.
			appointment.RecurrenceChain.RecurrenceExceptions.ForEach(e => {
				if (e.Start < start)
					start = e.Start;
			});
			return start;
		}

		static DateTime CalcRecurrenceEnd(AppointmentItem appointment) {
			OccurrenceCalculator calculator = OccurrenceCalculator.CreateInstance(appointment.RecurrenceInfo);
			DateTime end = calculator.CalcSequenceInterval(appointment).End;
			// The same widening at the far end: an exception ending after the sequence end extends
			// the query end to its own end.
			appointment.RecurrenceChain.RecurrenceExceptions.ForEach(e => {
				if (e.End > end)
					end = e.End;
			});
			return end;
		}
	}
}
