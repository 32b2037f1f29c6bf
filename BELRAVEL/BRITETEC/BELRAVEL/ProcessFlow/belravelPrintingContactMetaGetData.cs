using System.Runtime.Serialization;
using System.ComponentModel;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel belravelPrintingContact
    /// </summary>
    [DataContract(IsReference = true)]
    public class belravelPrintingContactMetaGetData
    {
        ///<summary>
        ///get/set the Collection belravelPrintingContact 
        ///</summary>
        [DataMember]
        public BindingList<belravelPrintingContact> soBelravelPrintingContact { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Contact 
        ///</summary>
        [DataMember]
        public belravelContactMetaGetData Contact { get; set; }


        /// <summary>
        /// Contact refers to belravelContactMetaGetData, which points back here through
        /// PrintingContact.
        /// </summary>
        public belravelPrintingContactMetaGetData()
        {
            // The list is empty only for instances made with new.
            soBelravelPrintingContact = new BindingList<belravelPrintingContact>();
        }
    }
}
