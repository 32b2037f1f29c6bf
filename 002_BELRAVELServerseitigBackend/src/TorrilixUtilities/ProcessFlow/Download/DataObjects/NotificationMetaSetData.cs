using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow {
    [DataContract(IsReference = true)]
    public class NotificationMetaSetData {

        [DataMember]
        public List<object> dbNotification { get; set; }

        [DataMember]
        public FileMetaSetData Files { get; set; }

        public NotificationMetaSetData() {
            this.dbNotification = new List<object>();
        }
    }
}
