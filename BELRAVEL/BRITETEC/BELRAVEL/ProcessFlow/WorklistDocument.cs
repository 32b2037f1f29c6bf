using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Haupt Klasse für Gremien.
    /// </summary>
    [DataContract(IsReference = true)]
    public class WorklistDocument:Worklist
    {
        /// <summary>
        /// ID des Arbeitsauftrag.
        /// </summary>
        [DataMember]
        public int DocumentId { get; set; }
        /// <summary>
        /// Handler des Arbeitsauftrag.
        /// </summary>
        [DataMember]
        public Document Document { get; set; }

        /// <summary>
        /// Handler des Gremium.
        /// </summary>
        [DataMember]
        public new AssignmentDocument Assignment { get { return base.Assignment as AssignmentDocument; } set { base.Assignment = value; } }
    }
}
