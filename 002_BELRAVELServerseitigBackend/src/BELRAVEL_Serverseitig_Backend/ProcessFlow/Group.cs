namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    [DataContract(IsReference=true)]
    public class Group
    {
        [DataMember]
        public int GroupId { get; set; }

        [DataMember]
        public string ActiveDirectoryName { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public List<string> UserNames { get; set; }

        [DataMember]
        public BindingList<User> User { get; set; }

        [DataMember]
        public ObjectContext Context
        {
            get;
            set;
        }

        [DataMember]
        public List<string> LocalLanguages { get; set; }

        public Group()
        {
            this.Context = new ObjectContext();
            this.LocalLanguages = new List<string>();
        }
    }
}
