/*
 * Holds a serializable list of untyped column chooser default records. The constructor creates the
 * list empty, so it is not null after construction.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow {
    [DataContract(IsReference = true)]
    public class ColumnChooserDefaultsMetaSetData {

        [DataMember]
        public List<object> dbColumnChooserDefaults { get; set; }

        public ColumnChooserDefaultsMetaSetData() {
            this.dbColumnChooserDefaults = new List<object>();
        }

    }
}
