using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow {
    [DataContract(IsReference = true)]
    public class WorkflowMetaSetData {

        [DataMember]
        public List<object> dbWorkflow { get; set; }

        [DataMember]
        public DocumentMetaSetData ActualDocument { get; set; }

        public WorkflowMetaSetData() {
            this.dbWorkflow = new List<object>();
        }

    }
}
