using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel DocumentMetaGetData
    /// </summary>
    public partial class DocumentMetaGetData
    {

        ///<summary>
        ///get/set the Collection Document 
        ///</summary>
        [DataMember]
        public BindingList<Document> soDocument { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Workflow 
        ///</summary>
        [DataMember]
        public WorkflowMetaGetData Workflow { get; set; }




        ///<summary>
        ///get/set the Navigation-Property Assignments 
        ///</summary>
        [DataMember]
        public DocumentAssignmentMetaGetData Assignments { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Calculations 
        ///</summary>
        [DataMember]
        public CalculationMetaGetData Calculations { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Lock 
        ///</summary>
        [DataMember]
        public DocumentLockMetaGetData Lock { get; set; }

        ///<summary>
        ///get/set the Navigation-Property LockHistory 
        ///</summary>
        [DataMember]
        public DocumentLockMetaGetData LockHistory { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Addresses 
        ///</summary>
        [DataMember]
        public belravelAddressMetaGetData Addresses { get; set; }



        /// <summary>
        /// Only soDocument is created, so Workflow, Assignments, Calculations, Lock, LockHistory
        /// and Addresses stay null until assigned.
        /// </summary>
        public DocumentMetaGetData()
        {
            // DataContractSerializer skips this constructor, so a payload without the list leaves
            // soDocument null.
            soDocument = new BindingList<Document>();
        }
    }
}
