/*
 * Supplies the comparers used to order appointments during layout. When
 * GetExternalAppointmentComparer returns a comparer, it takes precedence and is wrapped for both
 * the general case and the week-view case. Otherwise the comparers are built over the
 * AppointmentDataStorage passed to the constructor. AppointmentItemTimeIntervalComparer compares
 * handles by each item's position in that storage's Items list.
 */
using System.Collections.Generic;
using DevExpress.XtraScheduler.Internal.Implementations;
using DevExpress.XtraScheduler.Native;
namespace DevExpress.XtraScheduler.Internal {
	class AppointmentItemComparerProvider : AppointmentComparerProvider {
		readonly AppointmentDataStorage storage;
		public AppointmentItemComparerProvider(System.IServiceProvider provider, AppointmentDataStorage aptStorage) : base(provider) {
			this.storage = aptStorage;
		}
		public static AppointmentBaseComparer CreateDefaultAppointmentComparer(AppointmentDataStorage storage) {
			return new AppointmentItemTimeIntervalComparer(storage);
		}
		/// <summary>
		/// An external comparer, when present, replaces the storage-based comparer. The week-view
		/// method below follows the same rule.
		/// </summary>
		public override AppointmentBaseComparer CreateAppointmentComparer() {
			IComparer<Appointment> aptComparer = GetExternalAppointmentComparer();
			if (aptComparer != null)
				return new ExternalAppointmentTimeIntervalComparer(aptComparer);
			return new AppointmentItemTimeIntervalComparer(storage);
		}
		public override AppointmentBaseComparer CreateWeekViewAppointmentComparer() {
			IComparer<Appointment> aptComparer = GetExternalAppointmentComparer();
			if (aptComparer != null)
				return new ExternalWeekViewAppointmentComparer(aptComparer);
			return new WeekViewAppointmentItemComparer(storage);
		}
	}
	class AppointmentItemTimeIntervalComparer : AppointmentTimeIntervalComparer {
		readonly AppointmentDataStorage storage;
		public AppointmentItemTimeIntervalComparer(AppointmentDataStorage storage) {
			this.storage = storage;
		}
		protected internal override int CompareAppointmentHandles(Appointment aptX, Appointment aptY) {
			// An explicit cast throws for an appointment of another type but lets null through.
			// The null test below therefore sends null arguments to the base comparison.
			AppointmentItem appointmentItemX = (AppointmentItem)aptX;
			AppointmentItem appointmentItemY = (AppointmentItem)aptY;
			if (appointmentItemX != null && appointmentItemY != null) {
				// Both positions come from the same storage list, so the order follows how the
				// items sit in storage.Items.
				int indexX = storage.Items.IndexOf(appointmentItemX);
				int indexY = storage.Items.IndexOf(appointmentItemY);
				return CompareHandlersAsInt(indexX, indexY);
			}
			return base.CompareAppointmentHandles(aptX, aptY);
		}
	}
}
