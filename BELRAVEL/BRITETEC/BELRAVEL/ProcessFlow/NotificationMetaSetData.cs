/*
 * Adds an optional, serializable file container to the notification data.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow {
    [DataContract(IsReference = true)]
    public partial class NotificationMetaSetData {


        [DataMember]
        public FileMetaSetData Files { get; set; }

    }
}
