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
    public partial class Notification
    {












        [DataMember]
        public ObjectContext Context
        {
            get;
            set;
        }

        [DataMember]
        public BindingList<File> Files { get; set; }
        
        /// <summary>
        /// Context and Files start non-null here. DataContractSerializer does not run this
        /// constructor, so a received instance gets them only from the payload.
        /// </summary>
        public Notification()
        {
            this.Context = new ObjectContext();
            this.Files = new BindingList<File>();
        }
    }
}
