/*
 * Defines the serializable data for an assignment transaction and for the assignments it holds. A
 * transaction records the requester and requested group, the approver, approval and deadline
 * dates, a status, and lists of classifications, assignments and files. Each Assignment points
 * back to its transaction both by TransactionId and by the Transaction object, so the two form a
 * reference cycle. IsReference = true on both contracts lets DataContractSerializer write each
 * object once and keep that cycle intact.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// IsReference makes the serializer keep object identity, so one transaction shared by several
    /// assignments is written once.
    /// </summary>
    [DataContract(IsReference = true)]
    public class AssignmentTransaction
    {
        #region "Properties"
        [DataMember]
        public int TransactionId { get; set; }

        [DataMember]
        public string UsernameRequested { get; set; }

        [DataMember]
        public User UserRequested { get; set; }

        [DataMember]
        public int GroupIdRequested { get; set; }

        [DataMember]
        public Group GroupRequested { get; set; }

        [DataMember]
        public DateTime DateRequested { get; set; }

        [DataMember]
        public string MessageTarget { get; set; }

        [DataMember]
        public string MessageApprover { get; set; }

        [DataMember]
        public string UsernameApproving { get; set; }

        [DataMember]
        public User UserApproving { get; set; }

        /// <summary>
        /// Null until the transaction has been approved.
        /// </summary>
        [DataMember]
        public DateTime? DateApproved { get; set; }

        [DataMember]
        public string ApprovalComment { get; set; }

        /// <summary>
        /// Null means no deadline has been set.
        /// </summary>
        [DataMember]
        public DateTime? DateDeadline { get; set; }

        [DataMember]
        public BindingList<AssignmentClassifications> Classifications { get; set; }

        [DataMember]
        public BindingList<Assignment> Assignments { get; set; }

        [DataMember]
        public AssignmentTransactionStatuses Status { get; set; }

        #endregion
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public BindingList<File> Files { get; set; }

        [DataMember]
        public ObjectContext Context { get; set; }

        #region "Constructors"
        /// <summary>
        /// Creates empty lists and a fresh ObjectContext, so callers can add items at once without
        /// null checks.
        /// </summary>
        public AssignmentTransaction()
        {
            this.Context = new ObjectContext();
            Classifications = new BindingList<AssignmentClassifications>();
            Assignments = new BindingList<Assignment>();
            Files = new BindingList<File>();
        }
        #endregion
    }

    [DataContract(IsReference = true)]
    [KnownType(typeof(AssignmentProductAssignmentName))]
    [KnownType(typeof(AssignmentCalculation))]
    [KnownType(typeof(AssignmentDocument))]
    public partial class Assignment
    {
        #region "Properties/Variables"




        [DataMember]
        public string TargetObjectDescription { get; set; }

        [DataMember]
        public int TargetObjectID { get; set; }

        [DataMember]
        public AssignableObjectTypes TargetObjectType { get; set; }




        /// <summary>
        /// Holds the key of the owning transaction, while Transaction below holds the object
        /// itself.
        /// </summary>
        [DataMember]
        public int TransactionId { get; set; }

        [DataMember]
        public AssignmentTransaction Transaction { get; set; }

        #endregion


        #region Constructors
        #endregion
    }



}
