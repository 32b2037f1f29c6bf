namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(IsReference=true)]
    public class CalculationFlag
    {
        [DataMember]
        public int CalculationFlagId { get; set; }

        [DataMember]
        public Calculation Calculation { get; set; }

        [DataMember]
        public int CalculationId { get; set; }

        [DataMember]
        public int OrderNo { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Note { get; set; }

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

        public CalculationFlag()
        {
            this.Context = new ObjectContext();
        }
    }
}
