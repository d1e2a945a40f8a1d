/*
 * Holds the layout entries for a set of appointments, optionally tied to a time interval, a
 * resource and a resource category that are fixed at construction. It also carries a settable
 * MaxPosition and a per-instance ManualResetEventSlim that starts unsignaled. Two constructors use
 * the hashtable uniqueness provider, and Replace overwrites an entry in place.
 */
using System.Collections.Generic;
using DevExpress.XtraScheduler.Internal;
using DevExpress.Utils.Serializing;
using DevExpress.Utils.Drawing;
using System.Drawing.Drawing2D;
using DevExpress.Utils;
using DevExpress.Drawing.Text;
using System.Windows.Forms;
using System.Threading;

namespace DevExpress.XtraScheduler.Internal
{
    #region AppointmentLayoutInfoCollection
    public class AppointmentLayoutInfoCollection : DXCollection<IAppointmentLayoutInfo> {
        public ManualResetEventSlim Signal { get; } = new ManualResetEventSlim();

        #region Constructors
        /// <summary>
        /// Interval, Resource and ResourceCategory are assigned only here, so the other two
        /// constructors leave them at their default values.
        /// </summary>
        public AppointmentLayoutInfoCollection(TimeInterval interval, Resource resource, ResourceCategory resourceCategory)
            : base(DXCollectionUniquenessProviderType.ContainsHashtable)
        {
            Interval = interval;
            Resource = resource;
            ResourceCategory = resourceCategory;
        }
        public AppointmentLayoutInfoCollection() : base(DXCollectionUniquenessProviderType.ContainsHashtable)
        {
        }
        /// <summary>
        /// Fills the collection from an existing sequence through the base constructor, without the
        /// ContainsHashtable uniqueness option the other constructors pass.
        /// </summary>
        public AppointmentLayoutInfoCollection(IEnumerable<IAppointmentLayoutInfo> collection) : base(collection)
        {
        }
        #endregion

        #region Properties
        public Resource Resource { get; }
        public ResourceCategory ResourceCategory { get; }
        public TimeInterval Interval { get; }
        internal int MaxPosition { get; set; }
        #endregion
        
        /// <summary>
        /// Puts value at index through the base SetItem, rather than removing one entry and
        /// inserting another.
        /// </summary>
        internal void Replace(int index, IAppointmentLayoutInfo value)
        {
            SetItem(index, value);
        }
    }
    #endregion

}
