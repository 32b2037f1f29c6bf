namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(IsReference=true)]
    public class CalculationDiscount
    {
        [DataMember]
        public int CalculationDiscountId { get; set; }

        [DataMember]
        public Calculation Calculation { get; set; }

        [DataMember]
        public int CalculationId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public CalculationDiscountTypes Type { get; set; }

        [DataMember]
        public DiscountActions Action { get; set; }

        [DataMember]
        public DiscountMethods Method { get; set; }

        [DataMember]
        public CalculationDiscountBases Base { get; set; }

        [DataMember]
        public double ValueAmount { get; set; }

        [DataMember]
        public double ValuePercentage { get; set; }

        [DataMember]
        public int OrderNo { get; set; }

        [DataMember]
        public bool IsProtected { get; set; }

        [DataMember]
        public string UsernameCreated { get; set; }

        [DataMember]
        public User UserCreated { get; set; }

        [DataMember]
        public DateTime? DateCreated { get; set; }

        [DataMember]
        public ObjectContext Context
        {
            get;
            set;
        }

        public CalculationDiscount()
        {
            this.Context = new ObjectContext();
        }
    }
}
