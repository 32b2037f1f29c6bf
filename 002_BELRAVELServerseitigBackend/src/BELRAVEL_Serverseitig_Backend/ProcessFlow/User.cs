namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    [DataContract(IsReference = true)]
    public class User
    {
        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public UserType Type { get; set; }

        [DataMember]
        public int GroupId { get; set; }

        [DataMember]
        public Group Group { get; set; }

        [DataMember]
        public List<int> NotificationIds { get; set; }
       
        [DataMember]
        public BindingList<Notification> Notifications { get; set; }

        [DataMember]
        public bool IsDeleted { get; set; }

        [DataMember]
        public string Firstname { get; set; }

        [DataMember]
        public string Lastname { get; set; }

        [DataMember]
        public string Displayname { get; set; }

        [DataMember]
        public string Phone { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string LanguageIso { get; set; }

        /// <summary>
        /// Datum und Uhrzeit der Benutzeranlage.
        /// </summary>
        [DataMember]
        public DateTime DateCreated { get; set; }

        /// <summary>
        /// Datum und Uhrzeit des Zeitpunkts, an dem dieser Datensatz gespeichert wurde.
        /// </summary>
        [DataMember]
        public DateTime DateUpdated { get; set; }

        [DataMember]
        public string TypeRessource { get; set; }


        [DataMember]
        public bool NotifyByEmail { get; set; }

        [DataMember]
        public ObjectContext Context
        {
            get;
            set;
        }

        public User()
        {
            Context = new ObjectContext();
        }
    }
}
