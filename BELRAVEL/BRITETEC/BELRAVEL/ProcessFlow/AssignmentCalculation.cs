using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Detail Zuordnung zwischen Berechnung und Gremium.
    /// </summary>
    [DataContract(IsReference = true)]
    public class AssignmentCalculation : Assignment
    {
        /// <summary>
        /// Handler der Berechnung.
        /// </summary>
        [DataMember]
        public Calculation Calculation { get; set; }
        /// <summary>
        /// ID der Berechnung.
        /// </summary>
        [DataMember]
        public int CalculationId { get; set; }
        /// <summary>
        /// Handler des Gremium.
        /// </summary>
        [DataMember]
        public WorklistCalculation Worklist { get; set; }
        /// <summary>
        /// ID vom Gremium.
        /// </summary>
        [DataMember]
        public int WorklistId { get; set; }
    }
}
