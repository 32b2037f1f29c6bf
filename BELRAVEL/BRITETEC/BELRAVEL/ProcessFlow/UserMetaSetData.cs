/*
 * Defines two serializable containers, one of untyped user records and one of untyped group
 * records. Each constructor starts its list empty, so callers can add items without creating the
 * list first.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow {
    [DataContract(IsReference = true)]
    public class UserMetaSetData {

        [DataMember]
        public List<object> dbUser { get; set; }

        public UserMetaSetData() {
            this.dbUser = new List<object>();
        }

    }

    [DataContract(IsReference = true)]
    public class GroupMetaSetData {

        [DataMember]
        public List<object> dbGroup { get; set; }

        public GroupMetaSetData() {
            this.dbGroup = new List<object>();
        }

    }
}
