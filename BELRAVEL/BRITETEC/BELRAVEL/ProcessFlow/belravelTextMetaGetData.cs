using System.Runtime.Serialization;
using System.ComponentModel;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel belravelText
    /// </summary>
    [DataContract(IsReference = true)]
    public class belravelTextMetaGetData
    {
        ///<summary>
        ///get/set the Collection belravelText 
        ///</summary>
        [DataMember]
        public BindingList<belravelText> soBelravelText { get; set; }


        /// <summary>
        /// Only the collection is held. There are no navigation properties.
        /// </summary>
        public belravelTextMetaGetData()
        {
            // The list is empty on new. Deserialization skips this line.
            soBelravelText = new BindingList<belravelText>();
        }
    }
}
