using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Haupt Klasse für Gremien.
    /// </summary>
    [DataContract(IsReference = true)]
    public class WorklistProductAssignmentName : Worklist
    {
        /// <summary>
        /// Key des Produktzuordnungsnamen.
        /// </summary>
        [DataMember]
        public int ProductAssignmentNameId { get; set; }
        /// <summary>
        /// Handler des Produktzuordnungsnamen.
        /// </summary>
        [DataMember]
        public ProductAssignmentName ProductAssignmentName { get; set; }

        /// <summary>
        /// Handler des Gremium.
        /// </summary>
        [DataMember]
        public AssignmentProductAssignmentName Assignment { get; set; }
    }
}
