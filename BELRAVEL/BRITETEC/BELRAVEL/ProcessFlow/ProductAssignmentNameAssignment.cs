using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Benutzer/Gruppen-Zuordnung.
    /// </summary>
    [DataContract(IsReference = true)]
    public class ProductAssignmentNameAssignment
    {
        /// <summary>
        /// ID der ProductAssignmentName-Zuordnung.
        /// </summary>
        [DataMember]
        public int ProductAssignmentNameAssignmentId { get; set; }

        /// <summary>
        /// ID des Produktzuordnungsnamen.
        /// </summary>
        [DataMember]
        public int ProductAssignmentNameId { get; set; }
        /// <summary>
        /// Handler des Produktzuordnungsnamen.
        /// </summary>
        [DataMember]
        public ProductAssignmentName ProductAssignmentName { get; set; }

        /// <summary>
        /// Rechte des Benutzer oder der Gruppe.
        /// </summary>
        [DataMember]
        public AssignmentRights Right { get; set; }

        /// <summary>
        /// Kürzel des Kontakt, wenn Kontakt ein Benutzer ist.
        /// </summary>
        [DataMember]
        public string Username { get; set; }
        /// <summary>
        /// Handler des Kontakt Benutzer.
        /// </summary>
        [DataMember]
        public User User { get; set; }

        /// <summary>
        /// ID des Kontakt, wenn Kontakt eine Gruppe ist.
        /// </summary>
        [DataMember]
        public int GroupId { get; set; }
        /// <summary>
        /// Handler des Kontakt Gruppe.
        /// </summary>
        [DataMember]
        public Group Group { get; set; }

        /// <summary>
        /// Handler des Gremium.
        /// </summary>
        [DataMember]
        public AssignmentProductAssignmentName Assignment { get; set; }

        /// <summary>
        /// Status des Datensatz.
        /// </summary>
        [DataMember]
        public ObjectContext Context { get; set; }

        /// <summary>
        /// Initialisierung.
        /// </summary>
        public ProductAssignmentNameAssignment() {
            // Only Context is initialised. Username stays null and GroupId stays 0, so a new
            // instance names neither a user nor a group until one is set. Deserialization bypasses
            // this constructor, so Context then depends on the payload.
            Context = new ObjectContext();
        }
    }
}
