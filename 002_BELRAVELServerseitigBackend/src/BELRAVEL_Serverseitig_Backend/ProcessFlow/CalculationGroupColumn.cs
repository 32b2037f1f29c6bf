namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    using System.Runtime.Serialization;

    [DataContract(IsReference=true)]
    public class CalculationGroupColumn
    {
        [DataMember]
        public int CalculationGroupColumnId { get; set; }

        [DataMember]
        public Calculation Calculation { get; set; }

        [DataMember]
        public int CalculationId { get; set; }

        [DataMember]
        public Group Group { get; set; }

        [DataMember]
        public int GroupId { get; set; }

        [DataMember]
        public string Fieldname { get; set; }

        [DataMember]
        public int OrderNo { get; set; }

        [DataMember]
        public ObjectContext Context
        {
            get;
            set;
        }

        public CalculationGroupColumn()
        {
            this.Context = new ObjectContext();
        }
    }
}
