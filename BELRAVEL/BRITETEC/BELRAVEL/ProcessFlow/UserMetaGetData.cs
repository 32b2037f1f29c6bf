using System.Runtime.Serialization;
using System.ComponentModel;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel UserMetaGetData
    /// </summary>
    [DataContract(IsReference = true)]
    public class UserMetaGetData
    {
        ///<summary>
        ///get/set the Collection User 
        ///</summary>
        [DataMember]
        public BindingList<User> soUser { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Group 
        ///</summary>
        [DataMember]
        public GroupMetaGetData Group { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Notifications 
        ///</summary>
        [DataMember]
        public NotificationMetaGetData Notifications { get; set; }


        /// <summary>
        /// Group and Notifications start null.
        /// </summary>
        public UserMetaGetData()
        {
            // The list is empty for new instances. Deserialized instances keep the sent value,
            // which may be null.
            soUser = new BindingList<User>();
        }
    }
}
