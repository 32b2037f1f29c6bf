/*
 * Defines serializable data-contract containers that group untyped records for an assignment
 * transaction and link assignment data to a document or a product assignment name. IsReference =
 * true keeps object identity, so shared references survive a round trip.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow {

    [DataContract(IsReference = true)]
    public class AssignmentTransactionMetaSetData {

        [DataMember]
        public List<object> dbAssignmentTransaction { get; set; }

        [DataMember]
        public FileAssignmentTransactionMetaSetData Files { get; set; }

        public AssignmentTransactionMetaSetData() {
            // The list starts empty so records can be added without a null check. Files stays null
            // until a caller sets it.
            this.dbAssignmentTransaction = new List<object>();
        }
    }


    [DataContract(IsReference = true)]
    public class AssignmentDocumentMetaSetData : AssignmentMetaSetData {

        [DataMember]
        public DocumentMetaSetData Document { get; set; }
    }

    [DataContract(IsReference = true)]
    public class AssignmentProductAssignmentNameMetaSetData : AssignmentMetaSetData {

        [DataMember]
        public ProductAssignmentNameMetaSetData ProductAssignmentName { get; set; }
    }

}
