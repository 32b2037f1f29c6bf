using System.Runtime.Serialization;
using System.ComponentModel;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel ColumnMappingMetaGetData
    /// </summary>
    [DataContract(IsReference = true)]
    public class ColumnMappingMetaGetData
    {
        ///<summary>
        ///get/set the Collection ColumnMapping 
        ///</summary>
        [DataMember]
        public BindingList<ColumnMapping> soColumnMapping { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Group 
        ///</summary>
        [DataMember]
        public GroupMetaGetData Group { get; set; }


        public ColumnMappingMetaGetData()
        {
            soColumnMapping = new BindingList<ColumnMapping>();
        }
    }
}
