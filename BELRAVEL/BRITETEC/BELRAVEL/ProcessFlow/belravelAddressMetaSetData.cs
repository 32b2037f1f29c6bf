/*
 * Holds untyped address records with a back reference to the owning document and an optional
 * contact container. DocumentMetaSetData.AddAddresses fills in Document, and the record list
 * starts empty.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow {
  [DataContract(IsReference = true)]
  public class belravelAddressMetaSetData {

    [DataMember]
    public List<object> dbBelravelAddress { get; set; }

    [DataMember]
    public DocumentMetaSetData Document { get; set; }

    [DataMember]
    public belravelContactMetaSetData Contacts { get; set; }

    public belravelAddressMetaSetData() {
      this.dbBelravelAddress = new List<object>();
    }

  }

}
