using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow {
  [DataContract(IsReference = true)]
  public class belravelHistoryEntryMetaSetData {

    [DataMember]
    public List<object> dbsceHistoryEntry { get; set; }

    [DataMember]
    public DocumentMetaSetData Document { get; set; }

    [DataMember]
    public CalculationMetaSetData Calculation { get; set; }

    public belravelHistoryEntryMetaSetData() {
      this.dbsceHistoryEntry = new List<object>();
    }

  }

}
