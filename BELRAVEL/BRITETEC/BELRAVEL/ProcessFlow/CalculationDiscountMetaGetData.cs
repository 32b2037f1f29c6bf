using System.Runtime.Serialization;
using System.ComponentModel;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel CalculationDiscountMetaGetData
    /// </summary>
    [DataContract(IsReference = true)]
    public class CalculationDiscountMetaGetData
    {
        ///<summary>
        ///get/set the Collection CalculationDiscount 
        ///</summary>
        [DataMember]
        public BindingList<CalculationDiscount> soCalculationDiscount { get; set; }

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
        /// Calculation and UserCreated are left null. Only the item list gets a value.
        /// </summary>
        public CalculationDiscountMetaGetData()
        {
            // DataContractSerializer skips constructors, so after deserialization this list is
            // non-null only if the payload carried it.
            soCalculationDiscount = new BindingList<CalculationDiscount>();
        }
    }
}
