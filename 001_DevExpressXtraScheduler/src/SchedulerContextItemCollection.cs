/*
 * Limits a scheduler context item collection's Add to the two scheduler button types and adds a
 * KeepInView flag to its options. The typed Add overloads route through a private AddItem to the
 * base Add, while the inherited Add(ContextItem) is hidden and stores nothing. The options class
 * reports KeepInView changes through OnOptionsChanged and copies the flag in Assign.
 */
using DevExpress.Utils;
using DevExpress.XtraScheduler.UI;
using System.ComponentModel;
namespace DevExpress.XtraScheduler {
    public class SchedulerContextItemCollection : ContextItemCollection {
        public SchedulerContextItemCollection() : this(null) {
        }
        public SchedulerContextItemCollection(DevExpress.Utils.IContextItemCollectionOwner owner)
            : base(owner) {
        }
        /// <summary>
        /// Hides the base overload: it stores nothing and returns 0, so items added through Add
        /// must be SchedulerContextButton or SchedulerCheckContextButton.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new int Add(DevExpress.Utils.ContextItem item) {
            return 0;
        }
        int AddItem(DevExpress.Utils.ContextItem item) {
            return base.Add(item);
        }
        public int Add(SchedulerContextButton item) {
            return AddItem(item);
        }
        public int Add(SchedulerCheckContextButton item) {
            return AddItem(item);
        }
    }
    public class SchedulerContextItemCollectionOptions : ContextItemCollectionOptions {
        bool keepInView = true;
        public SchedulerContextItemCollectionOptions(DevExpress.Utils.IContextItemCollectionOptionsOwner owner)
            : base(owner) {
        }
        public SchedulerContextItemCollectionOptions() {
        }
        [DefaultValue(true)]
        public bool KeepInView {
            get { return this.keepInView; }
            // Equal values return early, so OnOptionsChanged fires only on a real change and
            // receives the old and new value.
            set {
                if (this.KeepInView == value)
                    return;
                bool prevValue = this.KeepInView;
                this.keepInView = value;
                OnOptionsChanged("KeepInView", prevValue, this.KeepInView);
            }
        }
        /// <summary>
        /// Returns the derived type, so options created through this override carry KeepInView.
        /// </summary>
        protected override ContextItemCollectionOptions CreateOptions() {
            return new SchedulerContextItemCollectionOptions();
        }
        /// <summary>
        /// KeepInView is copied only from a source of this type, and is written to the field
        /// directly, so no change notification is raised for it.
        /// </summary>
        public override void Assign(ContextItemCollectionOptions options) {
            base.Assign(options);
            SchedulerContextItemCollectionOptions src = options as SchedulerContextItemCollectionOptions;
            if (src != null) {
                this.keepInView = src.KeepInView;
            }
        }
    }
}
