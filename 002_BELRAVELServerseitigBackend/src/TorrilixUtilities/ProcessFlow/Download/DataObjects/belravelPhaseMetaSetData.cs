using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow {
  [DataContract(IsReference = true)]
  public class belravelPhaseMetaSetData {

    [DataMember]
    public List<object> dbscePhase { get; set; }

    [DataMember]
    public DocumentMetaSetData Document { get; set; }

    public belravelPhaseMetaSetData() {
      this.dbscePhase = new List<object>();
    }

  }

}
