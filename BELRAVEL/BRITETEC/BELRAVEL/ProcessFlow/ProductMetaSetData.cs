/*
 * Adds serializable options to product, product calculation and product discount data, and defines
 * a container of untyped document flag relationship records. The product calculation constructor
 * prepares an empty record list and a new calculation object, so both exist before a caller fills
 * them.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow {
    [DataContract(IsReference = true)]
    public partial class ProductMetaSetData {
        [DataMember]
        public DocumentFlagRelationMetaSetData DocumentFlagRelations { get; set; }
        [DataMember]
        public bool IncludeChildProducts { get; set; }

    }

    [DataContract(IsReference = true)]
    public class DocumentFlagRelationMetaSetData {
        [DataMember]
        public List<object> dbRelationship { get; set; }

        public DocumentFlagRelationMetaSetData() {
            // The relationship list starts empty so records can be appended directly.
            this.dbRelationship = new List<object>();
        }
    }

    [DataContract(IsReference = true)]
    public partial class ProductCalculationMetaSetData {
        [DataMember]
        public bool ClearDiscounts { get; set; }
        [DataMember]
        public bool UseClientId { get; set; }
        [DataMember]
        public int DocumentIdForClientId { get; set; }

        /// <summary>
        /// ClearDiscounts, UseClientId and DocumentIdForClientId are not set here. They keep their
        /// defaults of false, false and 0 until a caller sets them.
        /// </summary>
        public ProductCalculationMetaSetData() {
            this.dbProductCalculation = new List<object>();
            this.Calculation = new CalculationMetaSetData();
        }
    }

    [DataContract(IsReference = true)]
    public partial class ProductDiscountMetaSetData {
        [DataMember]
        public bool UseClientId { get; set; }
        [DataMember]
        public int DocumentIdForClientId { get; set; }
        [DataMember]
        public bool CorrectOrderNo { get; set; }

    }


}
