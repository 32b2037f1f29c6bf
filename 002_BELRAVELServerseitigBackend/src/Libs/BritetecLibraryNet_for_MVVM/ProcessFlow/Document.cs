using System;
using System.Collections.Generic;

using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    [DataContract(IsReference = true)]
    public class Document
    {
        #region "Properties/Variables"

        [DataMember]
        public int DocumentId { get; set; }

        [DataMember]
        public int WorkflowId { get; set; }

        [DataMember]
        public Workflow Workflow { get; set; }

        [DataMember]
        public string RevisionComment { get; set; }

        [DataMember]
        public string RevisionName { get; set; }

        [DataMember]
        public int RevisionNumber { get; set; }

        [DataMember]
        public string UsernameCreated { get; set; }

        [DataMember]
        public string UsernameModified { get; set; }

        [DataMember]
        public User UserCreated { get; set; }

        [DataMember]
        public User UserModified { get; set; }

        [DataMember]
        public List<int> AssignmentIds { get; set; }

        [DataMember]
        public BindingList<DocumentAssignment> Assignments { get; set; }

        [DataMember]
        public BindingList<AssignmentDocument> AssignmentHistory { get; set; }

        [DataMember]
        public List<int> CalculationIds { get; set; }

        [DataMember]
        public BindingList<Calculation> Calculations { get; set; }

        [DataMember]
        public int? LockId { get; set; }

        [DataMember]
        public DocumentLock Lock { get; set; }

        [DataMember]
        public List<int> LockHistoryIds { get; set; }

        [DataMember]
        public BindingList<DocumentLock> LockHistory { get; set; }

        [DataMember]
        public string UsernameLocked { get; set; }

        [DataMember]
        public User UserLocked { get; set; }

        [DataMember]
        public DateTime? DateLocked { get; set; }

        [DataMember]
        public string CreationHash { get; set; }

        [DataMember]
        public string ProjectNumber { get; set; }

        [DataMember]
        public string ProjectName { get; set; }

        [DataMember]
        public string ProjectNote { get; set; }

        [DataMember]
        public DateTime? ValidUntil { get; set; }

        [DataMember]
        public DateTime DateCreated { get; set; }

        [DataMember]
        public DateTime? DateModified { get; set; }

        [DataMember]
        public string Currency { get; set; }

        [DataMember]
        public decimal? VAT { get; set; }

        [DataMember]
        public List<int> PhaseIds { get; set; }

        [DataMember]
        public BindingList<belravelPhase> Phases { get; set; }

        [DataMember]
        public List<int> AddressIds { get; set; }

        [DataMember]
        public BindingList<belravelAddress> Addresses { get; set; }

        [DataMember]
        public List<int> HistoryEntryIds { get; set; }

        [DataMember]
        public BindingList<belravelHistoryEntry> HistoryEntries { get; set; }

        [DataMember]
        public BindingList<belravelText> HeaderTexts { get; set; }

        [DataMember]
        public BindingList<DocumentFlag> Flags { get; set; }

        [DataMember]
        public BindingList<Torrilix.Utilities.BRITETEC.File> Files { get; set; }

        #endregion

        [DataMember]
        public ObjectContext Context { get; set; }

        #region Constructors
        public Document()
        {
            Context = new ObjectContext();
            AssignmentIds = new List<int>();
            Assignments = new BindingList<DocumentAssignment>();
            Calculations = new BindingList<Calculation>();
            CalculationIds = new List<int>();
            LockHistoryIds = new List<int>();
            LockHistory = new BindingList<DocumentLock>();
            AddressIds = new List<int>();
            Addresses = new BindingList<belravelAddress>();
            PhaseIds = new List<int>();
            Phases = new BindingList<belravelPhase>();
            HistoryEntryIds = new List<int>();
            HistoryEntries = new BindingList<belravelHistoryEntry>();
            HeaderTexts = new BindingList<belravelText>();
            Files = new BindingList<Torrilix.Utilities.BRITETEC.File>();
        }
        #endregion
    }
}
