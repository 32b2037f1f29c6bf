namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;


    [DataContract(IsReference=true)]
    [KnownType(typeof(FileDocument))]
    [KnownType(typeof(FileAssignmentTransaction))]
    public class File
    {
        [DataMember]
        public int FileId { get; set; }

        [DataMember]
        public string Filename { get; set; }

        [DataMember]
        public string Hash { get; set; }

        [DataMember]
        public FileTypes Filetype { get; set; }

        [DataMember]
        public FileSources Sourcetype { get; set; }

        /// <summary>
        /// Der Inhalt der Datei.
        /// </summary>
        [DataMember]
        public byte[] Content { get; set; }

        [DataMember]
        public string Comment { get; set; }

        /// <summary>
        /// Der vollständige Dateiname/Pfad auf der Ebene, auf der der Benutzer im ausgewählten
        /// Ordner navigiert in Richtung WRM-File, also der Vollpfad inkl. 'xxx.000.zip' inkl. ggfls. einer Unterstruktur mit ihren Feldern.
        /// </summary>
        [DataMember]
        public string UserFullFilename { get; set; }

        [DataMember]
        public string UsernameCreated { get; set; }

        [DataMember]
        public User UserCreated { get; set; }

        [DataMember]
        public DateTime DateCreated { get; set; }

        [DataMember]
        public int Size { get; set; }

        [DataMember]
        public ObjectContext Context
        {
            get;
            set;
        }

        public File()
        {
            Context = new ObjectContext();
        }
    }

    [DataContract(IsReference=true)]
    public class FileDocument : File
    {
        [DataMember]
        public int DocumentId { get; set; }

        [DataMember]
        public Document Document { get; set; }

        [DataMember]
        public BindingList<Product> Products { get; set; }

        [DataMember]
        public List<int> ProductIds { get; set; }

        public FileDocument()
        { }
    }

    [DataContract(IsReference = true)]
    public class FileAssignmentTransaction : File
    {
        [DataMember]
        public int TransactionId { get; set; }

        [DataMember]
        public AssignmentTransaction Transaction { get; set; }

        public FileAssignmentTransaction()
        { }
    }
}
