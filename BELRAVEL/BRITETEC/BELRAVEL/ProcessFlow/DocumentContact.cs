using System;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Detail Klasse für Kontaktpersonen vom Arbeitsauftrag.
    /// </summary>
    [DataContract(IsReference = true)]
    public class DocumentContact
    {
        /// <summary>
        /// ID des DocumentContact.
        /// </summary>
        [DataMember]
        public int DocumentContactId { get; set; }

        /// <summary>
        /// ID des Arbeitsauftrag.
        /// </summary>
        [DataMember]
        public int DocumentId { get; set; }
        /// <summary>
        /// Handler des Arbeitsauftrags.
        /// </summary>
        [DataMember]
        public Document Document { get; set; }

        /// <summary>
        /// Kürzel des Kontakt.
        /// </summary>
        [DataMember]
        public string Username { get; set; }
        /// <summary>
        /// Handler des Kontakt.
        /// </summary>
        [DataMember]
        public User User { get; set; }

        /// <summary>
        /// Kürzel des Erstellers.
        /// </summary>
        [DataMember]
        public string UsernameCreated { get; set; }
        /// <summary>
        /// Handler des Erstellers.
        /// </summary>
        [DataMember]
        public User UserCreated { get; set; }

        /// <summary>
        /// Benutzer wird informiert.
        /// </summary>
        [DataMember]
        public bool Notify { get; set; }

        /// <summary>
        /// Typ der Zuordnung des Benutzers.
        /// </summary>
        [DataMember]
        public DocumentContactTypes Type { get; set; }

        /// <summary>
        /// Datum wann der Contact Datentyp erstellt wurde.
        /// </summary>
        [DataMember]
        public DateTime DateCreated { get; set; }

        /// <summary>
        /// Status des Datensatz.
        /// </summary>
        [DataMember]
        public ObjectContext Context { get; set; }

        /// <summary>
        /// Initialisierung.
        /// </summary>
        public DocumentContact() {
            // DateCreated is a non-nullable DateTime and is not set here, so it stays
            // DateTime.MinValue until assigned. Notify stays false. Deserialization skips this
            // constructor, so Context comes only from the payload.
            Context = new ObjectContext();
        }
    }
}
