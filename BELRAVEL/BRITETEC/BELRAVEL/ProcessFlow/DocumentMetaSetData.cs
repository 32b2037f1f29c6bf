/*
 * Builds a serializable tree of document data. A document holds optional child containers for
 * phases, addresses, history entries and files, and each Add method installs a child and points
 * its Document property back at this instance. Flags hold their own rule container, whose Flag
 * property points back at the flag set. Because every class uses IsReference = true, these
 * parent-child cycles are written as references instead of recursing during serialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow {
    [DataContract(IsReference = true)]
    public partial class DocumentMetaSetData {



        [DataMember]
        public belravelAddressMetaSetData Addresses { get; set; }



        [DataMember]
        public DocumentFlagMetaSetData Flags { get; set; }

        [DataMember]
        public FileDocumentMetaSetData Files { get; set; }




        /// <summary>
        /// The parameterless overload passes null, so a new, empty container is created and
        /// attached.
        /// </summary>
        public belravelPhaseMetaSetData AddPhases() {
            return AddPhases(null);
        }

        /// <summary>
        /// Replaces any existing Phases container rather than merging into it. After the call,
        /// Phases.Document is this document, even if the instance passed in was linked to another
        /// document.
        /// </summary>
        public belravelPhaseMetaSetData AddPhases(belravelPhaseMetaSetData phaseMetaSetData) {
            if (phaseMetaSetData == null)
                phaseMetaSetData = new belravelPhaseMetaSetData();
            this.Phases = phaseMetaSetData;

            this.Phases.Document = this;
            return this.Phases;
        }

        public belravelAddressMetaSetData AddAddresses() {
            return AddAddresses(null);
        }

        /// <summary>
        /// Follows the same pattern as AddPhases: null yields a fresh container, and the back
        /// reference is set before the stored object is returned.
        /// </summary>
        public belravelAddressMetaSetData AddAddresses(belravelAddressMetaSetData addressMetaSetData) {
            if (addressMetaSetData == null)
                addressMetaSetData = new belravelAddressMetaSetData();
            this.Addresses = addressMetaSetData;

            this.Addresses.Document = this;
            return this.Addresses;
        }

        public belravelHistoryEntryMetaSetData AddHistoryEntries() {
            return AddHistoryEntries(null);
        }

        /// <summary>
        /// Overwrites HistoryEntries. Callers that keep the returned object can keep filling it,
        /// because it is the same instance now held by this document.
        /// </summary>
        public belravelHistoryEntryMetaSetData AddHistoryEntries(belravelHistoryEntryMetaSetData historyEntriesMetaSetData) {
            if (historyEntriesMetaSetData == null)
                historyEntriesMetaSetData = new belravelHistoryEntryMetaSetData();
            this.HistoryEntries = historyEntriesMetaSetData;

            this.HistoryEntries.Document = this;
            return this.HistoryEntries;
        }

        public FileDocumentMetaSetData AddFiles() {
            return AddFiles(null);
        }

        /// <summary>
        /// Attaches the file set and sets its Document link, so the file container can reach its
        /// owner after deserialization.
        /// </summary>
        public FileDocumentMetaSetData AddFiles(FileDocumentMetaSetData fileDocumentMetaSetData) {
            if (fileDocumentMetaSetData == null)
                fileDocumentMetaSetData = new FileDocumentMetaSetData();
            Files = fileDocumentMetaSetData;

            Files.Document = this;
            return Files;
        }


    }

    [DataContract(IsReference = true)]
    public class DocumentFlagMetaSetData {

        [DataMember]
        public List<object> dbDocumentFlag { get; set; }

        [DataMember]
        public DocumentFlagRuleMetaSetData Rules { get; set; }

        [DataMember]
        public DocumentMetaSetData Document { get; set; }

        /// <summary>
        /// The flag list starts empty. Rules and Document stay null until they are assigned.
        /// </summary>
        public DocumentFlagMetaSetData() {
            this.dbDocumentFlag = new List<object>();
        }

    }

    [DataContract(IsReference = true)]
    public class DocumentFlagRuleMetaSetData {

        [DataMember]
        public List<object> dbDocumentFlagRule { get; set; }

        [DataMember]
        public DocumentFlagMetaSetData Flag { get; set; }

        public DocumentFlagRuleMetaSetData() {
            this.dbDocumentFlagRule = new List<object>();
        }

    }
}
