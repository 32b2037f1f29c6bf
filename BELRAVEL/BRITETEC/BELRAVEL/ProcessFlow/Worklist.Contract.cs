namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Der Datensatz zu einem Dokument, welches per Drag&amp;Drop, E-Mail oder SAP-Schnittstelle reinkommt. Der wird gebraucht um den Workflow
    /// i.d.R. für alle Workgroups zu initialisieren.
    /// Die Bearbeitung in den Workgroups und zurück geht nicht über dieses, sondern über FileAssignmentTransaction. Deswegen dann da auch
    /// 'nur' eine FileID für den TransactionStart und TransactionEnd notwendig und dann auch ausreichend ist.
    /// </summary>
    [DataContract(IsReference=true)]
    public partial class Worklist
    {

        [DataMember]
        public int TransactionId { get; set; }

        [DataMember]
        public AssignmentTransaction Transaction { get; set; }











        /// <summary>
        /// Der Kommentar, welcher der Workgruppenleiter an die QK gestellt hat bei Weitergabe an diese.
        /// Nimmt die erste Zuweisung mit WorkRequest == Approval. Das kommt also aus FileEmailAssignmentTransaction.ApprovalComment.
        /// </summary>
        [DataMember]
        [Obsolete] // Alles nur noch über DocumentSignificance!
        public string _ApprovalComment { get; set; }

        /// <summary>
        /// Serialized with the worklist. The Worklist constructor assigns a fresh ObjectContext,
        /// but the DataContractSerializer skips constructors. After deserialization, Context holds
        /// only what the message carried and may be null.
        /// </summary>
        [DataMember]
        public ObjectContext Context
        {
            get;
            set;
        }

    }
}
