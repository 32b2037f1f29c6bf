using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Detail Klasse für angehängte Dateien vom Gremium.
    /// </summary>
    [DataContract(IsReference = true)]
    public class FileAssignment : File
    {
        /// <summary>
        /// ID des Gremium.
        /// </summary>
        [DataMember]
        public int AssignmentId { get; set; }
        /// <summary>
        /// Handler des Gremium.
        /// </summary>
        [DataMember]
        public Assignment Assignment { get; set; }
    }
}
