using System.Runtime.Serialization;
using System.ComponentModel;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel belravelContact
    /// </summary>
    [DataContract(IsReference = true)]
    public class belravelContactMetaGetData
    {
        ///<summary>
        ///get/set the Collection belravelContact 
        ///</summary>
        [DataMember]
        public BindingList<belravelContact> soAddressContact { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Address 
        ///</summary>
        [DataMember]
        public belravelAddressMetaGetData Address { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Communications 
        ///</summary>
        [DataMember]
        public belravelCommunicationMetaGetData Communications { get; set; }

        ///<summary>
        ///get/set the Navigation-Property PrintingContact 
        ///</summary>
        [DataMember]
        public belravelPrintingContactMetaGetData PrintingContact { get; set; }


        /// <summary>
        /// Address and PrintingContact point to types that refer back to this one. IsReference =
        /// true keeps both cycles serializable.
        /// </summary>
        public belravelContactMetaGetData()
        {
            // The wire name follows the property, soAddressContact, so renaming it changes the
            // contract. The list is empty on new only.
            soAddressContact = new BindingList<belravelContact>();
        }
    }
}
