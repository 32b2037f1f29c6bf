using System;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Haupt Klasse für Gremien.
    /// </summary>
    public partial class Worklist
    {
        /// <summary>
        /// ID des Gremium.
        /// </summary>
        [DataMember]
        public int WorklistId { get; set; }

        /// <summary>
        /// ID der Zuordnung.
        /// </summary>
        [DataMember]
        public int AssignmentId { get; set; }
        /// <summary>
        /// Handler der Zuordnung.
        /// </summary>
        [DataMember]
        public Assignment Assignment { get; set; }

        /// <summary>
        /// Datum wann der Gremium erstellt wurde.
        /// </summary>
        [DataMember]
        public DateTime DateCreated { get; set; }
        /// <summary>
        /// Datetime wann der Gremium bearbeitet worden ist.
        /// </summary>
        [DataMember]
        public DateTime? DateModified { get; set; }

         /// <summary>
        /// Kürzel des Kontakt.
        /// </summary>
        [DataMember]
        public string UsernameModified { get; set; }
        /// <summary>
        /// Kontakt.
        /// </summary>
        [DataMember]
        public User UserModified { get; set; }

        /// <summary>
        /// Kürzel des Kontakt (wenn zugeordneter Kontakt Benutzer war).
        /// </summary>
        [DataMember]
        public string TargetUsername { get; set; }
        /// <summary>
        /// Kontakt (wenn zugeordneter Kontakt Benutzer war).
        /// </summary>
        [DataMember]
        public User TargetUser { get; set; }
        /// <summary>
        /// ID des Kontakt (wenn zugeordneter Kontakt Gruppe war).
        /// </summary>
        [DataMember]
        public int TargetGroupId { get; set; }
        /// <summary>
        /// Kontakt (wenn zugeordneter Kontakt Gruppe war).
        /// </summary>
        [DataMember]
        public Group TargetGroup { get; set; }
        /// <summary>
        /// Aktueller Status vom Gremium.
        /// </summary>
        [DataMember]
        public WorklistStatuses Status { get; set; }

        /// <summary>
        /// Detail WorkRequest Daten.
        /// </summary>
        [DataMember]
        public WorklistWorkRequest WorkRequest { get; set; }

        /// <summary>
        /// Updatemessage
        /// </summary>
        [DataMember]
        public string _UpdateDeclineMessage { get; set; }


        

        /// <summary>
        /// Initialisierung.
        /// </summary>
        public Worklist() {
            // Gives every Worklist built in code a non-null Context, including WorklistCalculation
            // and WorklistDocument through their implicit base call. Deserialized instances do not
            // pass through here. The Assignment property of those subclasses casts the stored base
            // Assignment with 'as', so it reads null when the stored object is of another type.
            Context = new ObjectContext();
        }

        
    }
}
