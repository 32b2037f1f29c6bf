using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    [DataContract(IsReference = true)]
    public class ProductCalculation
    {
        [DataMember]
        public int ProductId { get; set; }
        [DataMember]
        public string BelravelInternalId { get; set; }
        [DataMember]
        public Product Product { get; set; }
        [DataMember]
        public int CalculationId { get; set; }
        [DataMember]
        public Calculation Calculation { get; set; }
        [DataMember]
        public List<ProductDiscount> Discounts { get; set; }
        [DataMember]
        public decimal PurchaseGrossPrice { get; set; }
        [DataMember]
        public decimal PurchaseNetPrice { get; set; }
        [DataMember]
        public decimal PositionGrossPrice { get; set; }
        [DataMember]
        public decimal PositionNetPrice { get; set; }
        [DataMember]
        public decimal ValueOfGoods { get; set; }
        [DataMember]
        public decimal Vat { get; set; }
        [DataMember]
        public decimal VatPercentage { get; set; }
        [DataMember]
        public decimal TotalValue { get; set; }
        [DataMember]
        public string CurrencyIso { get; set; }
        [DataMember]
        public DateTime? DatePricelistLoading { get; set; }
        [DataMember]
        public bool IsModified { get; set; }
        [DataMember]
        public int PricingQuantity { get; set; }
        [DataMember]
        public DateTime DateCreated { get; set; }
        [DataMember]
        public string UsernameCreated { get; set; }
        [DataMember]
        public User UserCreated { get; set; }
        [DataMember]
        public DateTime DateModified { get; set; }
        [DataMember]
        public string UsernameModified { get; set; }
        [DataMember]
        public User UserModified { get; set; }
        [DataMember]
        public ObjectContext Context { get; set; }

        public ProductCalculation()
        {
            Context = new ObjectContext();
            Discounts = new List<ProductDiscount>();
        }
    }
}
