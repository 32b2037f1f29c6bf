using System.Runtime.Serialization;
using System.ComponentModel;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel ColumnChooserProfileFieldMetaGetData
    /// </summary>
    [DataContract(IsReference = true)]
    public class ColumnChooserProfileFieldMetaGetData
    {
        ///<summary>
        ///get/set the Collection ColumnChooserProfileField 
        ///</summary>
        [DataMember]
        public BindingList<ColumnChooserProfileField> soColumnChooserProfileField { get; set; }

        ///<summary>
        ///get/set the Navigation-Property ProfileSource 
        ///</summary>
        [DataMember]
        public ColumnChooserProfileSourceMetaGetData ProfileSource { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Field 
        ///</summary>
        [DataMember]
        public ColumnFieldMetaGetData Field { get; set; }


        /// <summary>
        /// ProfileSource and Field start null.
        /// </summary>
        public ColumnChooserProfileFieldMetaGetData()
        {
            // The empty list exists only for objects made with new. DataContractSerializer creates
            // instances without calling constructors, so check for null after deserialization.
            soColumnChooserProfileField = new BindingList<ColumnChooserProfileField>();
        }
    }
}
