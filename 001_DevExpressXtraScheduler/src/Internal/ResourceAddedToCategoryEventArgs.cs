/*
 * Event arguments carrying one resource, set once in the constructor and exposed through a
 * read-only property.
 */
using System;
using DevExpress.XtraScheduler.Native;
namespace DevExpress.XtraScheduler.Internal {
	#region ResourceAddedToCategoryEventArgs
	class ResourceAddedToCategoryEventArgs : EventArgs {
		#region Fields
		readonly Resource resource;
		#endregion
		public ResourceAddedToCategoryEventArgs(Resource resource) {
			this.resource = resource;
		}
		public Resource Resource { get { return resource; } }
	}
	#endregion
}
