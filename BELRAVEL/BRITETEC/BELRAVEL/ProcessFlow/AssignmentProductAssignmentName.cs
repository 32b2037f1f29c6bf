using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Detail Zuordnung zwischen Produktzuordnungsname und Gremium.
    /// </summary>
    [DataContract(IsReference = true)]
    public class AssignmentProductAssignmentName : Assignment
    {
        /// <summary>
        /// Handler des Produktzuordnungsnamen.
        /// </summary>
        [DataMember]
        public ProductAssignmentName ProductAssignmentName { get; set; }
        /// <summary>
        /// ID des Produktzuordnungsnamen.
        /// </summary>
        [DataMember]
        public int ProductAssignmentNameId { get; set; }
        /// <summary>
        /// Handler des Gremium.
        /// </summary>
        [DataMember]
        public WorklistProductAssignmentName Worklist { get; set; }
        /// <summary>
        /// ID vom Gremium.
        /// </summary>
        [DataMember]
        public int WorklistId { get; set; }
    }
}
