using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow {
    [DataContract(IsReference = true)]
    public class ProductMetaSetData {
        [DataMember]
        public List<object> dbProduct { get; set; }
        [DataMember]
        public ProductCalculationMetaSetData ProductCalculations { get; set; }
        [DataMember]
        public ProductTextMetaSetData ProductTexts { get; set; }
        [DataMember]
        public DocumentFlagRelationMetaSetData DocumentFlagRelations { get; set; }
        [DataMember]
        public bool IncludeChildProducts { get; set; }

        public ProductMetaSetData() {
            this.dbProduct = new List<object>();
        }
    }

    [DataContract(IsReference = true)]
    public class DocumentFlagRelationMetaSetData {
        [DataMember]
        public List<object> dbRelationship { get; set; }

        public DocumentFlagRelationMetaSetData() {
            this.dbRelationship = new List<object>();
        }
    }

    [DataContract(IsReference = true)]
    public class ProductCalculationMetaSetData {
        [DataMember]
        public List<object> dbProductCalculation { get; set; }
        [DataMember]
        public bool ClearDiscounts { get; set; }
        [DataMember]
        public ProductDiscountMetaSetData Discounts { get; set; }
        [DataMember]
        public CalculationMetaSetData Calculation { get; private set; }
        [DataMember]
        public bool UseClientId { get; set; }
        [DataMember]
        public int DocumentIdForClientId { get; set; }

        public ProductCalculationMetaSetData() {
            this.dbProductCalculation = new List<object>();
            this.Calculation = new CalculationMetaSetData();
        }
    }

    [DataContract(IsReference = true)]
    public class ProductDiscountMetaSetData {
        [DataMember]
        public List<object> dbProductDiscount { get; set; }
        [DataMember]
        public CalculationMetaSetData Calculation { get; private set; }
        [DataMember]
        public bool UseClientId { get; set; }
        [DataMember]
        public int DocumentIdForClientId { get; set; }
        [DataMember]
        public bool CorrectOrderNo { get; set; }

        public ProductDiscountMetaSetData() {
            this.dbProductDiscount = new List<object>();
            this.Calculation = new CalculationMetaSetData();
        }
    }

    [DataContract(IsReference = true)]
    public class ProductAssignmentNameMetaSetData {
        [DataMember]
        public List<object> dbProductAssignmentName { get; set; }

        public ProductAssignmentNameMetaSetData() {
            this.dbProductAssignmentName = new List<object>();
        }
    }

    [DataContract(IsReference = true)]
    public class ProductTextMetaSetData {
        [DataMember]
        public List<object> dbProductText { get; set; }

        public ProductTextMetaSetData() {
            this.dbProductText = new List<object>();
        }
    }
}
