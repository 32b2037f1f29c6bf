using System.Runtime.Serialization;
using System.ComponentModel;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel ColumnFieldMetaGetData
    /// </summary>
    [DataContract(IsReference = true)]
    public class ColumnFieldMetaGetData
    {
        ///<summary>
        ///get/set the Collection ColumnField 
        ///</summary>
        [DataMember]
        public BindingList<ColumnField> soColumnField { get; set; }


        /// <summary>
        /// This class has no navigation properties. The collection is its only member.
        /// </summary>
        public ColumnFieldMetaGetData()
        {
            // The list is empty on new and is not reset on deserialization.
            soColumnField = new BindingList<ColumnField>();
        }
    }
}
