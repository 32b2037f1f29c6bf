using System.Runtime.Serialization;
using System.ComponentModel;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel belravelPhase
    /// </summary>
    [DataContract(IsReference = true)]
    public class belravelPhaseMetaGetData
    {
        ///<summary>
        ///get/set the Collection belravelPhase 
        ///</summary>
        [DataMember]
        public BindingList<belravelPhase> soBelravelPhase { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Document 
        ///</summary>
        [DataMember]
        public DocumentMetaGetData Document { get; set; }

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
        /// Document, UserCreated and UserModified stay null until set. ProductMetaGetData refers to
        /// this type through its Phase property.
        /// </summary>
        public belravelPhaseMetaGetData()
        {
            // The list is empty on new, but not after deserialization.
            soBelravelPhase = new BindingList<belravelPhase>();
        }
    }
}
