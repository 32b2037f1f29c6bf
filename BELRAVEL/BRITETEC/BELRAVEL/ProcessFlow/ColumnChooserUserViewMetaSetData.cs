/*
 * Carries untyped column chooser user-view records for serialization, together with a
 * ClearUserView flag. The constructor starts with an empty list and the flag off.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow {
    [DataContract(IsReference = true)]
    public class ColumnChooserUserViewMetaSetData {
        [DataMember]
        public List<object> dbColumnChooserUserView { get; set; }
        [DataMember]
        public bool ClearUserView { get; set; }

        public ColumnChooserUserViewMetaSetData() {
            this.dbColumnChooserUserView = new List<object>();
            this.ClearUserView = false;
        }
    }
}
