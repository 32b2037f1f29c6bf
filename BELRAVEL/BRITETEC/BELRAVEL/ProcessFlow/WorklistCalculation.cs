using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Haupt Klasse für Gremien.
    /// </summary>
    [DataContract(IsReference = true)]
    public class WorklistCalculation : Worklist
    {
        /// <summary>
        /// Key der Berechnung.
        /// </summary>
        [DataMember]
        public int CalculationId { get; set; }
        /// <summary>
        /// Handler der Berechnung.
        /// </summary>
        [DataMember]
        public Calculation Calculation { get; set; }

        /// <summary>
        /// Handler des Gremium.
        /// </summary>
        [DataMember]
        public new AssignmentCalculation Assignment { get { return base.Assignment as AssignmentCalculation; } set { base.Assignment = value; } }
    }
}
