/*
 * Looks up color schemas by color and index, using the color's 32-bit ARGB value as the key. Add
 * is overridden only to hide it from property grids and code completion, and it still passes the
 * value to the base.
 */
using DevExpress.Utils;
using DevExpress.XtraScheduler.Native;
using System.ComponentModel;
using System.Drawing;
namespace DevExpress.XtraScheduler {
    public class SchedulerColorSchemaCollection : SchedulerColorSchemaCollectionBase<SchedulerColorSchema> {
        public SchedulerColorSchema GetSchema(Color color, int index) {
            int key = color.ToArgb();
            return base.GetSchema(key, index);
        }
        [Browsable(false), DXBrowsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override int Add(object value) {
            return base.Add(value);
        }
    }
}
