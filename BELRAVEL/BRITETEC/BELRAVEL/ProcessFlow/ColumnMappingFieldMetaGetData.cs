using System.Runtime.Serialization;
using System.ComponentModel;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel ColumnMappingFieldMetaGetData
    /// </summary>
    [DataContract(IsReference = true)]
    public class ColumnMappingFieldMetaGetData
    {
        ///<summary>
        ///get/set the Collection ColumnMappingField 
        ///</summary>
        [DataMember]
        public BindingList<ColumnMappingField> soColumnMappingField { get; set; }

        ///<summary>
        ///get/set the Navigation-Property SourceMappingSource 
        ///</summary>
        [DataMember]
        public ColumnMappingSourceMetaGetData SourceMappingSource { get; set; }

        ///<summary>
        ///get/set the Navigation-Property SourceField 
        ///</summary>
        [DataMember]
        public ColumnFieldMetaGetData SourceField { get; set; }

        ///<summary>
        ///get/set the Navigation-Property DestinationMappingSource 
        ///</summary>
        [DataMember]
        public ColumnMappingSourceMetaGetData DestinationMappingSource { get; set; }

        ///<summary>
        ///get/set the Navigation-Property DestinationField 
        ///</summary>
        [DataMember]
        public ColumnFieldMetaGetData DestinationField { get; set; }


        /// <summary>
        /// SourceMappingSource and DestinationMappingSource share one type, as do SourceField and
        /// DestinationField. IsReference = true lets both of a pair point at one instance and
        /// writes it once.
        /// </summary>
        public ColumnMappingFieldMetaGetData()
        {
            // The list is empty for new instances only. Deserialization leaves it as sent.
            soColumnMappingField = new BindingList<ColumnMappingField>();
        }
    }
}
