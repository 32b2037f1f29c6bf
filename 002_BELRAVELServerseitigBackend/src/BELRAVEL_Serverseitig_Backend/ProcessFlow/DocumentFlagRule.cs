namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    using System.Data;
    using System.Runtime.Serialization;

    [DataContract(IsReference=true)]
    public class DocumentFlagRule
    {
        [DataMember]
        public int RuleID { get; set; }

        [DataMember]
        public DocumentFlagRuleFields Field { get; set; }

        [DataMember]
        public DocumentFlag Flag { get; set; }

        [DataMember]
        public int FlagId { get; set; }

        [DataMember]
        public string FilterCondition { get; set; }

        [DataMember]
        public int OrderNo { get; set; }

        [DataMember]
        public ObjectContext Context
        {
            get;
            set;
        }

        public DocumentFlagRule()
        {
            this.Context = new ObjectContext();
        }
    
        public DocumentFlagRule GetClone()
        {
            return new DocumentFlagRule()
            {
                RuleID = this.RuleID,
                Field = this.Field,
                Flag = this.Flag,
                FlagId = this.FlagId,
                FilterCondition = this.FilterCondition,
                OrderNo = this.OrderNo,
                Context = new ObjectContext() { State = this.Context.State }
            };
        }
    }
}
