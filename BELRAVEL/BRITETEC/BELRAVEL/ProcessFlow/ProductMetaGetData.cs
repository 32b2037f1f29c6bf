using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel ProductMetaGetData
    /// </summary>
    [DataContract(IsReference = true)]
    public class ProductMetaGetData
    {
        ///<summary>
        ///get/set the Collection Product 
        ///</summary>
        [DataMember]
        public BindingList<Product> soProduct { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Document 
        ///</summary>
        [DataMember]
        public DocumentMetaGetData Document { get; set; }

        ///<summary>
        ///get/set the CreateProductDependencies-Property 
        ///</summary>
        [DataMember]
        public Boolean CreateProductDependencies { get; set; }

        ///<summary>
        ///get/set the LocalId-Property 
        ///</summary>
        [DataMember]
        public Boolean GetLocalId { get; set; }

        ///<summary>
        ///get/set the GetLockedFlag-Property 
        ///</summary>
        [DataMember]
        public Boolean GetLockedFlag { get; set; }

        ///<summary>
        ///get/set the Navigation-Property DocumentFlags 
        ///</summary>
        [DataMember]
        public DocumentFlagMetaGetData DocumentFlags { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Files 
        ///</summary>
        [DataMember]
        public FileMetaGetData Files { get; set; }

        ///<summary>
        ///get/set the Navigation-Property ImageFile 
        ///</summary>
        [DataMember]
        public FileMetaGetData ImageFile { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Phase 
        ///</summary>
        [DataMember]
        public belravelPhaseMetaGetData Phase { get; set; }

        ///<summary>
        ///get/set the Navigation-Property AssignmentName 
        ///</summary>
        [DataMember]
        public ProductAssignmentNameMetaGetData AssignmentName { get; set; }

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

        ///<summary>
        ///get/set the Navigation-Property ProductTexts 
        ///</summary>
        [DataMember]
        public ProductTextMetaGetData ProductTexts { get; set; }


        /// <summary>
        /// CreateProductDependencies, GetLocalId and GetLockedFlag start false, and all navigation
        /// properties start null. Files and ImageFile share a type, as do UserCreated and
        /// UserModified, so a caller can assign one instance to both. IsReference = true then
        /// writes that instance once.
        /// </summary>
        public ProductMetaGetData()
        {
            // DataContractSerializer does not run this constructor. On deserialization the flags
            // and the list come from the payload, and the list is null if it was absent.
            soProduct = new BindingList<Product>();
        }
    }
}
