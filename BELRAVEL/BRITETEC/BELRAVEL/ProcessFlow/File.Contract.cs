namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;


    [DataContract(IsReference=true)]
    [KnownType(typeof(FileDocument))]
    [KnownType(typeof(FileAssignmentTransaction))]
    public partial class File
    {


        [DataMember]
        public string Hash { get; set; }





        /// <summary>
        /// Der vollständige Dateiname/Pfad auf der Ebene, auf der der Benutzer im ausgewählten
        /// Ordner navigiert in Richtung WRM-File, also der Vollpfad inkl. 'xxx.000.zip' inkl. ggfls. einer Unterstruktur mit ihren Feldern.
        /// </summary>
        [DataMember]
        public string UserFullFilename { get; set; }




        /// <summary>
        /// An int, so values above int.MaxValue (2,147,483,647) cannot be held.
        /// </summary>
        [DataMember]
        public int Size { get; set; }

        [DataMember]
        public ObjectContext Context
        {
            get;
            set;
        }

    }

    [DataContract(IsReference=true)]
    public partial class FileDocument : File
    {




        public FileDocument()
        { }
    }

    /// <summary>
    /// Serialized where a File is expected only because File lists it as a KnownType. A new
    /// subclass needs the same entry.
    /// </summary>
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
