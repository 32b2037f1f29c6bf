using System.Runtime.Serialization;
using System.ComponentModel;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel belravelAddress
    /// </summary>
    [DataContract(IsReference = true)]
    public class belravelAddressMetaGetData
    {
        ///<summary>
        ///get/set the Collection belravelAddress 
        ///</summary>
        [DataMember]
        public BindingList<belravelAddress> soAddress { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Document 
        ///</summary>
        [DataMember]
        public DocumentMetaGetData Document { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Contacts 
        ///</summary>
        [DataMember]
        public belravelContactMetaGetData Contacts { get; set; }


        /// <summary>
        /// Contacts points to belravelContactMetaGetData, whose Address points back here.
        /// IsReference = true lets that cycle serialize.
        /// </summary>
        public belravelAddressMetaGetData()
        {
            // The wire name follows the property, soAddress, so renaming it changes the contract.
            // The list is empty on new only.
            soAddress = new BindingList<belravelAddress>();
        }
    }
}
