using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow {
    [DataContract(IsReference = true)]
    public class CalculationMetaSetData {

        [DataMember]
        public List<object> dbCalculation { get; set; }

        [DataMember]
        public DocumentMetaSetData Document { get; set; }

        [DataMember]
        public CalculationDiscountMetaSetData Discounts { get; set; }

        [DataMember]
        public bool CheckIn { get; set; }

        public CalculationMetaSetData() {
            this.dbCalculation = new List<object>();
        }        

    }

    [DataContract(IsReference = true)]
    public class CalculationDiscountMetaSetData {

        [DataMember]
        public List<object> dbCalculationDiscount { get; set; }

        [DataMember]
        public CalculationMetaSetData Calculation { get; set; }

        public CalculationDiscountMetaSetData() {
            this.dbCalculationDiscount = new List<object>();
        }

    }
}
