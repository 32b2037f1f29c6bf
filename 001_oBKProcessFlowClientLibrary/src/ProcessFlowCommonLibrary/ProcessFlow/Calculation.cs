using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    [DataContract(IsReference = true)]
    public class Calculation
    {
        [DataMember]
        public int CalculationId { get; set; }
        [DataMember]
        public int DocumentId { get; set; }
        [DataMember]
        public Document Document { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public string Notes { get; set; }
        [DataMember]
        public DateTime? DateValidFrom { get; set; }
        [DataMember]
        public DateTime? DateValidTo { get; set; }
        [DataMember]
        public string CurrencyActual { get; set; }
        [DataMember]
        public string CurrencyReference { get; set; }
        [DataMember]
        public double? ExchangeRatePurchase { get; set; }
        [DataMember]
        public double? ExchangeRateSales { get; set; }
        [DataMember]
        public DateTime DateCreated { get; set; }
        [DataMember]
        public string UsernameCreated { get; set; }
        [DataMember]
        public User UserCreated { get; set; }
        [DataMember]
        public int? LockId { get; set; }
        [DataMember]
        public CalculationLock Lock { get; set; }
        [DataMember]
        public List<int> LockHistoryIds { get; set; }
        [DataMember]
        public BindingList<CalculationLock> LockHistory { get; set; }
        [DataMember]
        public List<int> DiscountIds { get; set; }
        [DataMember]
        public BindingList<CalculationDiscount> Discounts { get; set; }
        [DataMember]
        public List<int> FlagIds { get; set; }
        [DataMember]
        public BindingList<CalculationFlag> Flags { get; set; }
        [DataMember]
        public string UsernameLocked { get; set; }
        [DataMember]
        public User UserLocked { get; set; }
        [DataMember]
        public DateTime? DateLocked { get; set; }
        [DataMember]
        public BindingList<CalculationAssignment> Assignments { get; set; }
        [DataMember]
        public List<int> AssignmentIds { get; set; }
        [DataMember]
        public ObjectContext Context { get; set; }

        public Calculation()
        {
            Context = new ObjectContext();
            LockHistoryIds = new List<int>();
            LockHistory = new BindingList<CalculationLock>();
            DiscountIds = new List<int>();
            Discounts = new BindingList<CalculationDiscount>();
            FlagIds = new List<int>();
            Flags = new BindingList<CalculationFlag>();
            Assignments = new BindingList<CalculationAssignment>();
            AssignmentIds = new List<int>();
        }
        
    }
}
