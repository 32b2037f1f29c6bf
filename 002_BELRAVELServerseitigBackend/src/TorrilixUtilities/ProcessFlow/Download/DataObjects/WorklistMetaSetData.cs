using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow {
    [DataContract(IsReference = true)]
    public class WorklistMetaSetData {

        [DataMember]
        public List<object> dbWorklist { get; set; }

        public WorklistMetaSetData() {
            this.dbWorklist = new List<object>();
        }

    }
}
