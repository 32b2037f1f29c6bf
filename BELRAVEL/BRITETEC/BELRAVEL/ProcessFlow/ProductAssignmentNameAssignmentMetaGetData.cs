using System.Runtime.Serialization;
using System.ComponentModel;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel ProductAssignmentNameAssignmentMetaGetData
    /// </summary>
    [DataContract(IsReference = true)]
    public class ProductAssignmentNameAssignmentMetaGetData
    {
        ///<summary>
        ///get/set the Collection ProductAssignmentNameAssignment 
        ///</summary>
        [DataMember]
        public BindingList<ProductAssignmentNameAssignment> soProductAssignmentNameAssignment { get; set; }

        ///<summary>
        ///get/set the Navigation-Property ProductAssignmentName 
        ///</summary>
        [DataMember]
        public ProductAssignmentNameMetaGetData ProductAssignmentName { get; set; }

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
        public AssignmentProductAssignmentNameMetaGetData Assignment { get; set; }


        /// <summary>
        /// ProductAssignmentName points to ProductAssignmentNameMetaGetData, whose Assignments
        /// property points back to this type. IsReference = true lets that cycle serialize instead
        /// of failing on endless recursion.
        /// </summary>
        public ProductAssignmentNameAssignmentMetaGetData()
        {
            // The list is empty for new instances. Deserialized ones may hold null.
            soProductAssignmentNameAssignment = new BindingList<ProductAssignmentNameAssignment>();
        }
    }
}
