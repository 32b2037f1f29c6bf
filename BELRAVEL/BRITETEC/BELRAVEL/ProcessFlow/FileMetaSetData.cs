/*
 * Defines the file data container and two subclasses that tie a file set back to its owning
 * assignment transaction or document. The base constructor creates an empty record list and sets
 * WriteContent to true.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow {
    [DataContract(IsReference = true)]
    public partial class FileMetaSetData {


        [DataMember]
        public bool WriteContent { get; set; }

        public FileMetaSetData() {
            this.dbFile = new List<object>();
            this.WriteContent = true;
        }
    }

    [DataContract(IsReference = true)]
    public class FileAssignmentTransactionMetaSetData : FileMetaSetData {

        [DataMember]
        public AssignmentTransactionMetaSetData Transaction { get; set; }

    }

    [DataContract(IsReference = true)]
    public class FileDocumentMetaSetData : FileMetaSetData {

        [DataMember]
        public DocumentMetaSetData Document { get; set; }

    }
}
