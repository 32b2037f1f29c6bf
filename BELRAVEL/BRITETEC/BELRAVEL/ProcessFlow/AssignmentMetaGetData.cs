using System;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel AssignmentMetaGetData
    /// </summary>
    public partial class AssignmentMetaGetData
    {
        ///<summary>
        ///get/set the Collection Assignment 
        ///</summary>
        [DataMember]
        public BindingList<Assignment> soAssignment { get; set; }

        ///<summary>
        ///get/set the Navigation-Property SourceGroup 
        ///</summary>
        [DataMember]
        public GroupMetaGetData SourceGroup { get; set; }

        ///<summary>
        ///get/set the Navigation-Property TargetGroup 
        ///</summary>
        [DataMember]
        public GroupMetaGetData TargetGroup { get; set; }

        ///<summary>
        ///get/set the Navigation-Property TargetUser 
        ///</summary>
        [DataMember]
        public UserMetaGetData TargetUser { get; set; }

        ///<summary>
        ///get/set the Navigation-Property UserRequested 
        ///</summary>
        [DataMember]
        public UserMetaGetData UserRequested { get; set; }

        ///<summary>
        ///get/set the Navigation-Property UserApproving 
        ///</summary>
        [DataMember]
        public UserMetaGetData UserApproving { get; set; }

        ///<summary>
        ///get/set the Navigation-Property UserDeclined 
        ///</summary>
        [DataMember]
        public UserMetaGetData UserDeclined { get; set; }

        ///<summary>
        ///get/set the Navigation-Property UserAccepted 
        ///</summary>
        [DataMember]
        public UserMetaGetData UserAccepted { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Files 
        ///</summary>
        [DataMember]
        public FileMetaGetData Files { get; set; }

        ///<summary>
        ///get/set the get referenced main object
        ///</summary>
        [DataMember]
        public Boolean LoadReferencedMainObject { get; set; }
        /// <summary>
        /// Creates only the Assignment list, so callers can add to soAssignment without a null
        /// check. Every navigation property stays null, and LoadReferencedMainObject starts false.
        /// </summary>
        public AssignmentMetaGetData()
        {
            soAssignment = new BindingList<Assignment>();
        }

        /// <summary>
        /// set the new Properties from a incomming AssignmentMetaGetData Instance
        /// </summary>
        /// <param name="NewAssign">Referenz auf AssignmentMetaGetData für die neuen Properties</param>
        public void SetProperties(AssignmentMetaGetData NewAssign)
        {
            // NewAssign must not be null, since this first access throws otherwise. Only
            // references are copied, so both instances then share the same list and navigation
            // objects. A null list in NewAssign also replaces the one made by the constructor.
            this.soAssignment = NewAssign.soAssignment;
            this.SourceGroup = NewAssign.SourceGroup;
            this.TargetGroup = NewAssign.TargetGroup;
            this.TargetUser = NewAssign.TargetUser;
            this.UserRequested = NewAssign.UserRequested;
            this.UserApproving = NewAssign.UserApproving;
            this.UserDeclined = NewAssign.UserDeclined;
            this.UserAccepted = NewAssign.UserAccepted;
            this.Files = NewAssign.Files;
            this.Transaction = NewAssign.Transaction;
            this.LoadReferencedMainObject = NewAssign.LoadReferencedMainObject;
        }
    }



}
