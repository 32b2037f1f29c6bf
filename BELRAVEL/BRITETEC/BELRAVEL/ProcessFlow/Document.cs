/*
 * Defines a serializable document carrying a revision number, creation hash, currency, optional
 * VAT and lists of assignment history, flags and files. Most related data is kept twice: as a list
 * of integer ids and as a BindingList of the linked objects, for example AssignmentIds beside
 * Assignments. The constructor gives each of these lists an empty instance, together with a new
 * ObjectContext.
 */
using System;
using System.Collections.Generic;

using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    [DataContract(IsReference = true)]
    public partial class Document
    {
        #region "Properties/Variables"






        [DataMember]
        public int RevisionNumber { get; set; }







        [DataMember]
        public BindingList<AssignmentDocument> AssignmentHistory { get; set; }










        [DataMember]
        public string CreationHash { get; set; }







        [DataMember]
        public string Currency { get; set; }

        /// <summary>
        /// Nullable, so a document can have no VAT value at all, which is not the same as zero.
        /// </summary>
        [DataMember]
        public decimal? VAT { get; set; }








        [DataMember]
        public BindingList<DocumentFlag> Flags { get; set; }

        [DataMember]
        public BindingList<File> Files { get; set; }

        #endregion


        #region Constructors
        /// <summary>
        /// Every id list and object list set here starts empty, so code may add entries without
        /// checking for null.
        /// </summary>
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
            Files = new BindingList<File>();
        }
        #endregion
    }
}
