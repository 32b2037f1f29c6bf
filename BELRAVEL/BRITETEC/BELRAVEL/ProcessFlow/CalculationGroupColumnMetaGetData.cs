using System.Runtime.Serialization;
using System.ComponentModel;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel CalculationGroupColumnMetaGetData
    /// </summary>
    [DataContract(IsReference = true)]
    public class CalculationGroupColumnMetaGetData
    {
        ///<summary>
        ///get/set the Collection CalculationGroupColumn 
        ///</summary>
        [DataMember]
        public BindingList<CalculationGroupColumn> soCalculationGroupColumn { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Calculation 
        ///</summary>
        [DataMember]
        public CalculationMetaGetData Calculation { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Group 
        ///</summary>
        [DataMember]
        public GroupMetaGetData Group { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Field 
        ///</summary>
        [DataMember]
        public ColumnFieldMetaGetData Field { get; set; }


        /// <summary>
        /// Calculation, Group and Field are not created here, so each stays null unless assigned.
        /// </summary>
        public CalculationGroupColumnMetaGetData()
        {
            // A BindingList raises ListChanged on every add or remove, so bound views follow this
            // list. Deserialization does not run this constructor.
            soCalculationGroupColumn = new BindingList<CalculationGroupColumn>();
        }
    }
}
