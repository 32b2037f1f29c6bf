using System;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Detail Klasse für die Markierung der Berechnung.
    /// </summary>
    [DataContract(IsReference = true)]
    public class CalculationFlag
    {
        /// <summary>
        /// ID des CalculationFlag.
        /// </summary>
        [DataMember]
        public int CalculationFlagId { get; set; }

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
        /// Sortiernummer von der Markierung.
        /// </summary>
        [DataMember]
        public int OrderNo { get; set; }

        /// <summary>
        /// Name von der Markierung.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Notiz von der Markierung,
        /// </summary>
        [DataMember]
        public string Note { get; set; }

        /// <summary>
        /// Kürzel des Kontakt.
        /// </summary>
        [DataMember]
        public string UsernameCreated { get; set; }
        /// <summary>
        /// Handler des Kontakt.
        /// </summary>
        [DataMember]
        public User UserCreated { get; set; }

        /// <summary>
        /// Datum wann der Markierung erstellt worden war.
        /// </summary>
        [DataMember]
        public DateTime? DateCreated { get; set; }

        /// <summary>
        /// Status des Datensatz.
        /// </summary>
        [DataMember]
        public ObjectContext Context { get; set; }

        /// <summary>
        /// Initialisierung.
        /// </summary>
        public CalculationFlag() {
            // Only Context is set here. Name and Note stay null, OrderNo stays 0 and DateCreated
            // stays null until assigned. A deserialized instance skips this constructor, so its
            // Context comes only from the payload.
            Context = new ObjectContext();
        }
    }
}
