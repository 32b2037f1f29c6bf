using System.Runtime.Serialization;
using System.ComponentModel;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel NotificationMetaGetData
    /// </summary>
    public partial class NotificationMetaGetData
    {
        ///<summary>
        ///get/set the Collection Notification 
        ///</summary>
        [DataMember]
        public BindingList<Notification> soNotification { get; set; }

        ///<summary>
        ///get/set the Navigation-Property User 
        ///</summary>
        [DataMember]
        public UserMetaGetData User { get; set; }

        ///<summary>
        ///get/set the Navigation-Property UserSender 
        ///</summary>
        [DataMember]
        public UserMetaGetData UserSender { get; set; }


        /// <summary>
        /// Only soNotification is created here. User and UserSender stay null until assigned, and
        /// the empty list lets callers add notifications without a null check.
        /// </summary>
        public NotificationMetaGetData()
        {
            soNotification = new BindingList<Notification>();
        }
    }
}
