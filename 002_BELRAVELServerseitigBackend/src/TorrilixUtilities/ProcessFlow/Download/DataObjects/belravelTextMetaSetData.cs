using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow {
  [DataContract(IsReference = true)]
  public class belravelTextMetaSetData {

    [DataMember]
    public List<object> dbsceText { get; set; }

    [DataMember]
    public DocumentMetaSetData Document { get; set; }

    public belravelTextMetaSetData() {
      this.dbsceText = new List<object>();
    }

  }

}
