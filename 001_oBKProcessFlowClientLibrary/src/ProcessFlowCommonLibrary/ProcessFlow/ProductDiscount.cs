using System;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    [DataContract(IsReference = true)]
    public class ProductDiscount
    {
        [DataMember]
        public int ProductDiscountId { get; set; }
        [DataMember]
        public int ProductId { get; set; }
        [DataMember]
        public Product Product { get; set; }
        [DataMember]
        public string BelravelInternalId { get; set; }
        [DataMember]
        public int CalculationId { get; set; }
        [DataMember]
        public Calculation Calculation { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public ProductDiscountTypes Type { get; set; }
        [DataMember]
        public DiscountActions Action { get; set; }
        [DataMember]
        public DiscountMethods Method { get; set; }
        [DataMember]
        public ProductDiscountBases Base { get; set; }
        [DataMember]
        public decimal ValueAmount { get; set; }
        [DataMember]
        public decimal ValuePercentage { get; set; }
        [DataMember]
        public bool IsProtected { get; set; }
        [DataMember]
        public int OrderNo { get; set; }
        [DataMember]
        public string UsernameCreated { get; set; }
        [DataMember]
        public User UserCreated { get; set; }
        [DataMember]
        public DateTime? DateCreated { get; set; }
        [DataMember]
        public ObjectContext Context { get; set; }
        
        public ProductDiscount()
        {
            Context = new ObjectContext();
        }
    }
}
