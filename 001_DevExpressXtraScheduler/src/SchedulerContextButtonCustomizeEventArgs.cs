/*
 * Event data pairing a ContextItem with an ObjectInfoArgs; both are set in the constructor and
 * read-only afterwards.
 */
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using System;
namespace DevExpress.XtraScheduler {
    public class SchedulerContextButtonCustomizeEventArgs : EventArgs {
        public SchedulerContextButtonCustomizeEventArgs(ContextItem item, ObjectInfoArgs objectInfo) {
            this.Item = item;
            this.ObjectInfo = objectInfo;
        }
        public ContextItem Item { get; }
        public ObjectInfoArgs ObjectInfo { get; }
    }
}
