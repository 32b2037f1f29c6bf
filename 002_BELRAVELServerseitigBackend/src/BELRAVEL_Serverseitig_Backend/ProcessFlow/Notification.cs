namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// Eine Benachrichtigung für einen Benutzer.
    /// Diese werden in der Datenbank gespeichert um sie abrufen zu können und ggfls. da einsehen zu können.
    /// </summary>
    [DataContract(IsReference = true)]
    public class Notification
    {
        [DataMember]
        public int NotificationId { get; set; }

        [DataMember]
        public NotificationPriorities Priority { get; set; }

        [DataMember]
        public NotificationTypes Type { get; set; }

        [DataMember]
        public string Subject { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public User User { get; set; }

        [DataMember]
        public string UsernameSender { get; set; }

        [DataMember]
        public User UserSender { get; set; }

        [DataMember]
        public bool IsRead { get; set; }

        [DataMember]
        public DateTime? DateRead { get; set; }

        [DataMember]
        public DateTime DateCreated { get; set; }

        [DataMember]
        public ObjectContext Context
        {
            get;
            set;
        }

        [DataMember]
        public BindingList<File> Files { get; set; }
        
        public Notification()
        {
            this.Context = new ObjectContext();
            this.Files = new BindingList<File>();
        }
    }
}
