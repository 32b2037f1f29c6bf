using System.Runtime.Serialization;
using System.ComponentModel;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel DocumentContactMetaGetData
    /// </summary>
    [DataContract(IsReference = true)]
    public class DocumentContactMetaGetData
    {
        ///<summary>
        ///get/set the Collection DocumentContact 
        ///</summary>
        [DataMember]
        public BindingList<DocumentContact> soDocumentContact { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Document 
        ///</summary>
        [DataMember]
        public DocumentMetaGetData Document { get; set; }

        ///<summary>
        ///get/set the Navigation-Property User 
        ///</summary>
        [DataMember]
        public UserMetaGetData User { get; set; }

        ///<summary>
        ///get/set the Navigation-Property UserCreated 
        ///</summary>
        [DataMember]
        public UserMetaGetData UserCreated { get; set; }


        /// <summary>
        /// User and UserCreated have the same type and may refer to one instance. With IsReference
        /// = true, that instance is written once and then referenced.
        /// </summary>
        public DocumentContactMetaGetData()
        {
            // The list is empty on new. Check it for null after deserialization.
            soDocumentContact = new BindingList<DocumentContact>();
        }
    }
}
