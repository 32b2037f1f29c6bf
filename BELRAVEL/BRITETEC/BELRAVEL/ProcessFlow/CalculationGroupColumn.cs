using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Detail Klasse für die Spalten einer Gruppe in der Berechnung.
    /// </summary>
    [DataContract(IsReference = true)]
    public class CalculationGroupColumn
    {
        /// <summary>
        /// ID der Spalte.
        /// </summary>
        [DataMember]
        public int CalculationGroupColumnId { get; set; }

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
        /// Handler of the group. It and GroupId are set separately, and nothing here keeps the two
        /// in step.
        /// </summary>
        [DataMember]
        public Group Group { get; set; }
        /// <summary>
        /// ID der Gruppe.
        /// </summary>
        [DataMember]
        public int GroupId { get; set; }

        /// <summary>
        /// Feld der Spalte.
        /// </summary>
        [DataMember]
        public ColumnField Field { get; set; }

        /// <summary>
        /// Feldname der Spalte.
        /// </summary>
        [DataMember]
        public string Fieldname { get; set; }

        /// <summary>
        /// Sortiernummer der Spalte.
        /// </summary>
        [DataMember]
        public int OrderNo { get; set; }

        /// <summary>
        /// Status des Datensatz.
        /// </summary>
        [DataMember]
        public ObjectContext Context { get; set; }

        /// <summary>
        /// Initialisierung.
        /// </summary>
        public CalculationGroupColumn() {
            // Each new column starts as Unchanged. Field, Fieldname and OrderNo keep their
            // defaults until assigned, so two new columns both sort as 0.
            Context = new ObjectContext();
        }
    }
}
