using System.Runtime.Serialization;
using System.ComponentModel;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel DocumentAssignmentMetaGetData
    /// </summary>
    [DataContract(IsReference = true)]
    public class DocumentAssignmentMetaGetData
    {
        ///<summary>
        ///get/set the Collection DocumentAssignment 
        ///</summary>
        [DataMember]
        public BindingList<DocumentAssignment> soDocumentAssignment { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Document 
        ///</summary>
        [DataMember]
        public DocumentMetaGetData Document { get; set; }

        ///<summary>
        ///get/set the Navigation-Property User 
        ///</summary>
        [DataMember]
        public UserMetaGetData User { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Group 
        ///</summary>
        [DataMember]
        public GroupMetaGetData Group { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Assignment 
        ///</summary>
        [DataMember]
        public AssignmentDocumentMetaGetData Assignment { get; set; }


        /// <summary>
        /// Document, User, Group and Assignment are left null. The shape matches
        /// CalculationAssignmentMetaGetData, with Document in place of Calculation.
        /// </summary>
        public DocumentAssignmentMetaGetData()
        {
            // DataContractSerializer skips constructors, so this empty list is guaranteed only for
            // instances made with new.
            soDocumentAssignment = new BindingList<DocumentAssignment>();
        }
    }
}
