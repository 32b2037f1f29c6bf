/*
 * Holds the document side of a flag: the owning document and its id, plus a context. GetClone
 * copies the flag into a new instance, cloning each of its rules one by one.
 */
namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    [DataContract(IsReference=true)]
    public partial class DocumentFlag
    {




        [DataMember]
        public Document Document { get; set; }

        [DataMember]
        public int DocumentId { get; set; }







        [DataMember]
        public ObjectContext Context
        {
            get;
            set;
        }

    
        /// <summary>
        /// Fields are copied one by one. Document and UserCreated stay shared references, so the
        /// clone points at the same objects as the original.
        /// </summary>
        public DocumentFlag GetClone()
        {
            DocumentFlag flag = new DocumentFlag();
            flag.FlagId = this.FlagId;
            flag.Name = this.Name;
            flag.Note = this.Note;
            flag.OrderNo = this.OrderNo;
            flag.Document = this.Document;
            flag.DocumentId = this.DocumentId;
            flag.StopAssignmentIfRuleApply = this.StopAssignmentIfRuleApply;
            flag.DateCreated = this.DateCreated;
            flag.UsernameCreated = this.UsernameCreated;
            flag.UserCreated = this.UserCreated;
            // Only the state value is copied into the clone's context. The two context objects
            // themselves are not shared.
            flag.Context.State = this.Context.State;

            flag.Rules = new BindingList<DocumentFlagRule>();
            flag.RuleIds = new List<int>();
            // Rules must not be null, or the loop throws. RuleIds is filled in the same order as
            // Rules, from the cloned rules' ids.
            foreach (DocumentFlagRule rule in this.Rules)
            {
                DocumentFlagRule r = rule.GetClone();
                flag.Rules.Add(r);
                flag.RuleIds.Add(r.RuleID);
            }

            return flag ;
        }
    }
}
