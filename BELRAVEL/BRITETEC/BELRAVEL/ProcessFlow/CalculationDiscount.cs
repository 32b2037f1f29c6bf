using System;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Detail Klasse für die Rabatte der Berechnung.
    /// </summary>
    [DataContract(IsReference = true)]
    public class CalculationDiscount
    {
        /// <summary>
        /// ID des Rabatt.
        /// </summary>
        [DataMember]
        public int CalculationDiscountId { get; set; }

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
        /// Display name of the discount. It is stored as given; this class neither checks nor trims
        /// it.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Typ des Rabatts.
        /// </summary>
        [DataMember]
        public CalculationDiscountTypes Type { get; set; }

        /// <summary>
        /// Aktion des Rabatts.
        /// </summary>
        [DataMember]
        public DiscountActions Action { get; set; }

        /// <summary>
        /// How the discount is applied. Any link between Method and the two value fields below lies
        /// outside this class.
        /// </summary>
        [DataMember]
        public DiscountMethods Method { get; set; }

        /// <summary>
        /// What the discount is calculated on.
        /// </summary>
        [DataMember]
        public CalculationDiscountBases Base { get; set; }

        /// <summary>
        /// Both an absolute amount and a percentage are kept. Nothing here picks one or stops both
        /// from being set.
        /// </summary>
        [DataMember]
        public double ValueAmount { get; set; }

        /// <summary>
        /// Percentage value, stored as given. There is no range check, so values below zero or
        /// above 100 pass through.
        /// </summary>
        [DataMember]
        public double ValuePercentage { get; set; }
          
        /// <summary>
        /// OrderNr von Rabatt.
        /// </summary>
        [DataMember]
        public int OrderNo { get; set; }
        /// <summary>
        /// Gibt an, ob der Rabatt oder der Zuschlag geschützt ist.
        /// </summary>
        [DataMember]
        public bool IsProtected { get; set; }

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
        /// Datum wann der Rabatt erstellt wurde.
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
        public CalculationDiscount() {
            // New instances start with a non-null Context in state Unchanged.
            // DataContractSerializer does not run constructors, so after deserialization Context
            // holds only what the payload carried.
            Context = new ObjectContext();
        }
    }
}
