/*
 * Holds untyped contact records plus a back reference to their address container. The record list
 * is created empty on construction.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow {
  [DataContract(IsReference = true)]
  public class belravelContactMetaSetData {

    [DataMember]
    public List<object> dbBelravelContact { get; set; }

    [DataMember]
    public belravelAddressMetaSetData Address { get; set; }

    public belravelContactMetaSetData() {
      this.dbBelravelContact = new List<object>();
    }

  }

}
