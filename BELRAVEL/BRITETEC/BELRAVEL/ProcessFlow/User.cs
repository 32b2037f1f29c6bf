using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Detail Klasse für Kontaktpersonen vom Arbeitsauftrag.
    /// </summary>
    [DataContract(IsReference = true)]
    public class User
    {
        /// <summary>
        /// Kürzel des Benutzers.
        /// </summary>
        [DataMember]
        public string Username { get; set; }
        /// <summary>
        /// Type of User.
        /// </summary>
        [DataMember]
        public UserType Type { get; set; }

        /// <summary>
        /// ID of Group.
        /// </summary>
        [DataMember]
        public int GroupId { get; set; }
        /// <summary>
        /// Handler of Group.
        /// </summary>
        [DataMember]
        public Group Group { get; set; }

        /// <summary>
        /// User Notifications.
        /// </summary>
        [DataMember]
        public List<int> NotificationIds { get; set; }
        /// <summary>
        /// User Notifications.
        /// </summary>
        [DataMember]
        public BindingList<Notification> Notifications { get; set; }

        /// <summary>
        /// Wennn true dann ist der Benutzer vom Benutzer Manager und von LDAP nicht mehr verfügbar.
        /// Achtung, bitte darauf achten, dass der Benutzer vom Workflow und von Gremien entfernt und Workflows mit dem Status neu dieses Benutzers abgesegnet bzw. gelöscht werden.
        /// </summary>
        [DataMember]
        public bool IsDeleted { get; set; }
        /// <summary>
        /// Firstname of User.
        /// </summary>
        [DataMember]
        public string Firstname { get; set; }
        /// <summary>
        /// Lastname of User
        /// </summary>
        [DataMember]
        public string Lastname { get; set; }
        /// <summary>
        /// Displayname of User.
        /// </summary>
        [DataMember]
        public string Displayname { get; set; }
        /// <summary>
        /// Phone number of User.
        /// </summary>
        [DataMember]
        public string Phone { get; set; }
        /// <summary>
        /// Email of User.
        /// </summary>
        [DataMember]
        public string Email { get; set; }
        /// <summary>
        /// Iso Country Code (AT DE EN FR).
        /// </summary>
        [DataMember]
        public string LanguageIso { get; set; }
        /// <summary>
        /// DateTime of User creation.
        /// </summary>
        [DataMember]
        public DateTime DateCreated { get; set; }
        /// <summary>
        /// DateTime of latest user update.
        /// </summary>
        [DataMember]
        public DateTime DateUpdated { get; set; }
        /// <summary>
        /// Variable used for action via Winservice.
        /// </summary>
        [DataMember]
        public string TypeRessource { get; set; }
        /// <summary>
        /// Bool für ob User versuchen soll email zu schicken.
        /// </summary>
        [DataMember]
        public bool NotifyByEmail { get; set; }

        /// <summary>
        /// Status des Datensatz.
        /// </summary>
        [DataMember]
        public ObjectContext Context { get; set; }

        /// <summary>
        /// Initialisierung.
        /// </summary>
        public User() {
            // Only Context is created here. NotificationIds and Notifications stay null, so
            // callers must create the lists before adding to them. DateCreated and DateUpdated
            // stay DateTime.MinValue, and IsDeleted and NotifyByEmail stay false.
            // DataContractSerializer skips this constructor, so a deserialized user gets its
            // Context and lists only from the payload.
            Context = new ObjectContext();
        }
    }
}
