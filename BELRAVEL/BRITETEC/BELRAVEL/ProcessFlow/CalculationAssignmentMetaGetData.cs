using System.Runtime.Serialization;
using System.ComponentModel;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Liefert die Metadaten für das ProcessFlowModel CalculationAssignmentMetaGetData
    /// </summary>
    [DataContract(IsReference = true)]
    public class CalculationAssignmentMetaGetData
    {
        ///<summary>
        ///get/set the Collection CalculationAssignment 
        ///</summary>
        [DataMember]
        public BindingList<CalculationAssignment> soCalculationAssignment { get; set; }

        ///<summary>
        ///get/set the Navigation-Property Calculation 
        ///</summary>
        [DataMember]
        public CalculationMetaGetData Calculation { get; set; }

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
        public AssignmentCalculationMetaGetData Assignment { get; set; }


        /// <summary>
        /// Only the collection is created here. Calculation, User, Group and Assignment stay null
        /// until a caller sets them.
        /// </summary>
        public CalculationAssignmentMetaGetData()
        {
            // Starting empty lets callers add items without a null check. DataContractSerializer
            // does not run this constructor, so a deserialized instance keeps what the payload
            // held, which is null if the member was absent.
            soCalculationAssignment = new BindingList<CalculationAssignment>();
        }
    }
}
