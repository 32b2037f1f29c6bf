using System.Runtime.Serialization;
using System.ComponentModel;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel CalculationFlagMetaGetData
    /// </summary>
    [DataContract(IsReference = true)]
    public class CalculationFlagMetaGetData
    {
        ///<summary>
        ///get/set the Collection CalculationFlag 
        ///</summary>
        [DataMember]
        public BindingList<CalculationFlag> soCalculationFlag { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Calculation 
        ///</summary>
        [DataMember]
        public CalculationMetaGetData Calculation { get; set; }

        ///<summary>
        ///get/set the Navigation-Property UserCreated 
        ///</summary>
        [DataMember]
        public UserMetaGetData UserCreated { get; set; }


        /// <summary>
        /// Navigation properties start null. Callers set the ones they need.
        /// </summary>
        public CalculationFlagMetaGetData()
        {
            // This list is empty, not null, for instances built with new. Deserialized instances
            // bypass this line and may hold null.
            soCalculationFlag = new BindingList<CalculationFlag>();
        }
    }
}
