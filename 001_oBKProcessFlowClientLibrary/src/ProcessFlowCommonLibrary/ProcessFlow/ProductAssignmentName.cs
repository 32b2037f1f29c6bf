using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    [DataContract(IsReference = true)]
    public class ProductAssignmentName
    {
        [DataMember]
        public int ProductAssignmentNameId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public int DocumentId { get; set; }
        [DataMember]
        public Document Document { get; set; }
        [DataMember]
        public int? LockId { get; set; }
        [DataMember]
        public ProductAssignmentNameLock Lock { get; set; }
        [DataMember]
        public List<int> LockHistoryIds { get; set; }
        [DataMember]
        public BindingList<ProductAssignmentNameLock> LockHistory { get; set; }
        [DataMember]
        public string UsernameLocked { get; set; }
       [DataMember]
        public User UserLocked { get; set; }
        [DataMember]
        public DateTime? DateLocked { get; set; }
        [DataMember]
        public DateTime DateCreated { get; set; }
        [DataMember]
        public string UsernameCreated { get; set; }
        [DataMember]
        public User UserCreated { get; set; }
        [DataMember]
        public BindingList<ProductAssignmentNameAssignment> Assignments { get; set; }
        [DataMember]
        public List<int> AssignmentIds { get; set; }
        [DataMember]
        public ObjectContext Context { get; set; }

        public ProductAssignmentName()
        {
            Context = new ObjectContext();
        }
    }
}
