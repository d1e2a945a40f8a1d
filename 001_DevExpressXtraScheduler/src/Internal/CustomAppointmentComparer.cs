/*
 * Sorts appointment layout infos by delegating every comparison to the CustomAppointmentSort event
 * of the supplied layout owner.
 */
using System.Collections.Generic;
using System.Collections;

namespace DevExpress.XtraScheduler.Internal {
	#region CustomAppointmentComparer
	internal class CustomAppointmentComparer : IComparer<IAppointmentLayoutInfo> {
		readonly ISupportCustomAppointmentLayout customAppointmentLayout;
		/// <summary>
		/// One args object is reused for all comparisons: Compare stores both items, raises the
		/// event, and then returns whatever Result the handlers left in it.
		/// </summary>
		readonly CustomAppointmentSortEventArgs Default = new CustomAppointmentSortEventArgs(null, null);
		public CustomAppointmentComparer(ISupportCustomAppointmentLayout customAppointmentLayout) {
			this.customAppointmentLayout = customAppointmentLayout;
		}
		#region IComparer<Appointment> Members
		public int Compare(IAppointmentLayoutInfo viewInfo1, IAppointmentLayoutInfo viewInfo2) {
			Default.SetValues(viewInfo1, viewInfo2);
			customAppointmentLayout.RaiseCustomAppointmentSort(Default);
			return Default.Result;
		}
		#endregion
	}
	#endregion
}
