/*
 * Defines how a flag rule is copied.
 */
namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    using System.Data;
    using System.Runtime.Serialization;

    [DataContract(IsReference=true)]
    public partial class DocumentFlagRule
    {







    
        /// <summary>
        /// Flag remains shared with the original. The clone gets a fresh ObjectContext holding the
        /// same State.
        /// </summary>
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
