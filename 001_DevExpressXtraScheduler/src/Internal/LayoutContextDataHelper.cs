/*
 * Fetches appointments for a layout context. The client interval is converted to server time
 * through the control's TimeZoneHelper. A resource-match filter and the context's comparer are
 * built, and the query goes to whichever storage type the control holds. The two GetAppointments
 * overloads share these steps. The first filters by the visibleResources it receives and forwards
 * its token; the second filters by the view's VisibleResources and passes CancellationToken.None.
 * ClearOccurrenceCache forwards to the storage; the other virtual members do nothing here.
 */
using DevExpress.Utils;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native;
using System.Collections.Generic;
using System.Threading;
namespace DevExpress.XtraScheduler.Internal {
	#region LayoutContextDataHelper
	public class LayoutContextDataHelper {
		LayoutContextBase layoutContext;
		public LayoutContextDataHelper(LayoutContextBase layoutContext) {
			this.layoutContext = layoutContext;
		}
		protected LayoutContextBase LayoutContext { get { return layoutContext; } }
		public virtual IEnumerable<Appointment> GetAppointments(TimeInterval clientInterval, ResourceBaseCollection visibleResources, CancellationToken token) {
			// With no storage, an empty collection is returned instead of null, so callers can
			// always enumerate the result.
			if (LayoutContext.Control.DataStorage == null)
				return new AppointmentBaseCollection(DXCollectionUniquenessProviderType.None);
			AppointmentResourcesMatchFilter aptResourceMatchFilter = LayoutContext.Control.InnerControl.CreateAppointmentResourcesMatchFilter(visibleResources);
			// Storage queries run in server time, so the client interval is converted first.
			TimeInterval serverInterval = LayoutContext.Control.TimeZoneHelper.FromClientTime(clientInterval);
			AppointmentBaseComparer comparer = LayoutContext.CreateAppointmentComparer();
			SchedulerStorage schedulerStorage = LayoutContext.Control.DataStorage as SchedulerStorage;
			// SchedulerStorage is tested first. Its query takes no token, so cancellation reaches
			// only a SchedulerDataStorage.
			if (schedulerStorage != null)
				return schedulerStorage.GetAppointmentsForLayoutContext(serverInterval, LayoutContext.Control, aptResourceMatchFilter, comparer);
			else {
				SchedulerDataStorage schedulerDataStorage = LayoutContext.Control.DataStorage as SchedulerDataStorage;
				if (schedulerDataStorage != null)
					return schedulerDataStorage.GetAppointmentsForLayoutContext(serverInterval, LayoutContext.Control, aptResourceMatchFilter, comparer, token);
				// Any other storage type yields an empty collection.
				return new AppointmentBaseCollection(DXCollectionUniquenessProviderType.None);
			}
		}
		public virtual IEnumerable<Appointment> GetAppointments(TimeInterval clientInterval, HashSet<IntervalResource> intervalResources) {
			if (LayoutContext.Control.DataStorage == null) return new AppointmentBaseCollection(DXCollectionUniquenessProviderType.None);
			AppointmentResourcesMatchFilter aptResourceMatchFilter = LayoutContext.Control.InnerControl.CreateAppointmentResourcesMatchFilter(LayoutContext.View.VisibleResources);
			TimeInterval serverInterval = LayoutContext.Control.TimeZoneHelper.FromClientTime(clientInterval);
			AppointmentBaseComparer comparer = LayoutContext.CreateAppointmentComparer();
			SchedulerStorage schedulerStorage = LayoutContext.Control.DataStorage as SchedulerStorage;
			if (schedulerStorage != null)
				return schedulerStorage.GetAppointmentsForLayoutContext(serverInterval, LayoutContext.Control, aptResourceMatchFilter, comparer);
			else {
				SchedulerDataStorage schedulerDataStorage = LayoutContext.Control.DataStorage as SchedulerDataStorage;
				// This overload has no token parameter, so its queries cannot be cancelled.
				if (schedulerDataStorage != null)
					return schedulerDataStorage.GetAppointmentsForLayoutContext(serverInterval, LayoutContext.Control, aptResourceMatchFilter, comparer, CancellationToken.None);
				return new AppointmentBaseCollection(DXCollectionUniquenessProviderType.None);
			}
		}
		/// <summary>
		/// Does nothing in this class; subclasses can override it.
		/// </summary>
		public virtual void SynchronizeStorageAppointments() {
		}
		public virtual void DisposeAppointments(AppointmentBaseCollection appointments) {
		}
		public virtual void CancelAppointmentQuery(TimeInterval interval) {
		}
		public virtual void ClearOccurrenceCache() {
			// A null storage, or one that does not implement IInternalSchedulerStorage, leaves
			// nothing to clear.
			IInternalSchedulerStorage internalStorage = LayoutContext.Control.DataStorage as IInternalSchedulerStorage;
			if (internalStorage == null) return;
			internalStorage.ClearOccurrenceCache();
		}
	}
	#endregion
}
