using System.Runtime.Serialization;
using System.ComponentModel;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel WorkflowMetaGetData
    /// </summary>
    [DataContract(IsReference = true)]
    public class WorkflowMetaGetData
    {
        ///<summary>
        ///get/set the Collection Workflow 
        ///</summary>
        [DataMember]
        public BindingList<Workflow> soWorkflow { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Documents 
        ///</summary>
        [DataMember]
        public DocumentMetaGetData Documents { get; set; }

        ///<summary>
        ///get/set the Navigation-Property ActualDocument 
        ///</summary>
        [DataMember]
        public DocumentMetaGetData ActualDocument { get; set; }

        ///<summary>
        ///get/set the Navigation-Property UserCreated 
        ///</summary>
        [DataMember]
        public UserMetaGetData UserCreated { get; set; }

        ///<summary>
        ///get/set the Navigation-Property UserModified 
        ///</summary>
        [DataMember]
        public UserMetaGetData UserModified { get; set; }


        /// <summary>
        /// Documents and ActualDocument share a type, as do UserCreated and UserModified. One
        /// instance assigned to both is serialized as a single object.
        /// </summary>
        public WorkflowMetaGetData()
        {
            // The list is empty only for objects built with new.
            soWorkflow = new BindingList<Workflow>();
        }
    }
}
