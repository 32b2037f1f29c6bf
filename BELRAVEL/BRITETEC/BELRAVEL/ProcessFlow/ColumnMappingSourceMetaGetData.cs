using System.Runtime.Serialization;
using System.ComponentModel;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel ColumnMappingSourceMetaGetData
    /// </summary>
    public partial class ColumnMappingSourceMetaGetData
    {
        ///<summary>
        ///get/set the Collection ColumnMappingSource 
        ///</summary>
        [DataMember]
        public BindingList<ColumnMappingSource> soColumnMappingSource { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Mapping 
        ///</summary>
        [DataMember]
        public ColumnMappingMetaGetData Mapping { get; set; }


        /// <summary>
        /// Only the list is created, and Mapping stays null. A deserialized instance skips this
        /// constructor and keeps null wherever the payload has nothing.
        /// </summary>
        public ColumnMappingSourceMetaGetData()
        {
            soColumnMappingSource = new BindingList<ColumnMappingSource>();
        }
    }
}
