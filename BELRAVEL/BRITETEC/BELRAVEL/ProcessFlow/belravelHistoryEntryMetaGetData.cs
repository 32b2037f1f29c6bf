using System.Runtime.Serialization;
using System.ComponentModel;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel belravelHistoryEntry
    /// </summary>
    [DataContract(IsReference = true)]
    public class belravelHistoryEntryMetaGetData
    {
        ///<summary>
        ///get/set the Collection belravelHistoryEntry 
        ///</summary>
        [DataMember]
        public BindingList<belravelHistoryEntry> soBelravelHistoryEntry { get; set; }

        ///<summary>
        ///get/set the Navigation-Property UserCreated 
        ///</summary>
        [DataMember]
        public UserMetaGetData UserCreated { get; set; }

        ///<summary>
        ///get/set the Navigation-Property UserModified 
        ///</summary>
        [DataMember]
        public UserMetaGetData UserModified { get; set; }


        /// <summary>
        /// UserCreated and UserModified share a type and start null.
        /// </summary>
        public belravelHistoryEntryMetaGetData()
        {
            // The list is empty on new. Deserialization does not call this constructor.
            soBelravelHistoryEntry = new BindingList<belravelHistoryEntry>();
        }
    }
}
