using System;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Haupt Klasse für Benachrichtigungen.
    /// </summary>
    public partial class Notification
    {
        /// <summary>
        /// ID des Datensatz.
        /// </summary>
        [DataMember]
        public int NotificationId { get; set; }

        /// <summary>
        /// Priorität der Benachrichtigung.
        /// </summary>
        [DataMember]
        public NotificationPriorities Priority { get; set; }
        /// <summary>
        /// Type der Benachrichtigung.
        /// </summary>
        [DataMember]
        public NotificationTypes Type { get; set; }
        /// <summary>
        /// Betreff der Benachrichtigung.
        /// </summary>
        [DataMember]
        public string Subject { get; set; }
        /// <summary>
        /// Botschaft der Benachrichtigung.
        /// </summary>
        [DataMember]
        public string Message { get; set; }

        /// <summary>
        /// Empfänger der Benachrichtigung.
        /// </summary>
        [DataMember]
        public string Username { get; set; }
        /// <summary>
        /// Empfänger User der Benachrichtigung.
        /// </summary>
        [DataMember]
        public User User { get; set; }
        /// <summary>
        /// Absender der Benachrichtigung.
        /// </summary>
        [DataMember]
        public string UsernameSender { get; set; }
        /// <summary>
        /// Absender User der Benachrichtigung.
        /// </summary>
        [DataMember]
        public User UserSender { get; set; }
        /// <summary>
        /// Benachrichtigung wurde gelesen.
        /// </summary>
        [DataMember]
        public bool IsRead { get; set; }
        /// <summary>
        /// Datetime wann die Benachrichtigung gelesen worden ist.
        /// </summary>
        [DataMember]
        public DateTime? DateRead { get; set; }
        /// <summary>
        /// Datetime wann der Benachrichtigung erstellt worden ist.
        /// </summary>
        [DataMember]
        public DateTime DateCreated { get; set; }


    }
}
