namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(IsReference=true)]
    public class DocumentContact
    {
        [DataMember]
        public int DocumentContactId { get; set; }

        [DataMember]
        public int DocumentId { get; set; }

        [DataMember]
        public Document Document { get; set; }

        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public User User { get; set; }

        [DataMember]
        public string UsernameCreated { get; set; }

        [DataMember]
        public User UserCreated { get; set; }

        [DataMember]
        public bool Notify { get; set; }

        [DataMember]
        public DocumentContactTypes Type { get; set; }

        [DataMember]
        public DateTime DateCreated { get; set; }

        [DataMember]
        public ObjectContext Context { get; set; }

        public DocumentContact()
        {
            this.Context = new ObjectContext();
        }
    }
}
