using System;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Detail Klasse für angehängte Dateien von der Datei.
    /// </summary>
    public partial class File
    {
        /// <summary>
        /// ID der Datei.
        /// </summary>
        [DataMember]
        public int FileId { get; set; }
        /// <summary>
        /// Dateiname samt Extension.
        /// </summary>
        [DataMember]
        public string Filename { get; set; }
        /// <summary>
        /// Zur Filterung der verschiedenen Dateitypen (Calculation, Letter, Report, Document, ...).
        /// </summary>
        [DataMember]
        public FileTypes Filetype { get; set; }
        /// <summary>
        /// Eindeutige Quelle der Datei (DMS, Editable, Proposal).
        /// </summary>
        [DataMember]
        public FileSources Sourcetype { get; set; }
        /// <summary>
        /// Inhalt der Datei in binärer Form.
        /// </summary>
        [DataMember]
        public byte[] Content { get; set; }
        /// <summary>
        /// Kommentar zur angehängten Datei.
        /// </summary>
        [DataMember]
        public string Comment { get; set; }

        /// <summary>
        /// Kürzel des Kontakt.
        /// </summary>
        [DataMember]
        public string UsernameCreated { get; set; }
        /// <summary>
        /// Handler des Kontakt.
        /// </summary>
        [DataMember]
        public User UserCreated { get; set; }

        /// <summary>
        /// Datum wann die Datei erstellt wurde.
        /// </summary>
        [DataMember]
        public DateTime DateCreated { get; set; }


        /// <summary>
        /// Initialisierung.
        /// </summary>
        public File()
        {
            // FileDocument and FileAssignmentTransaction have empty constructors and get Context
            // from here. DataContractSerializer skips constructors, so a deserialized File has a
            // null Context if the payload has none.
            Context = new ObjectContext();
        }
    }
}
