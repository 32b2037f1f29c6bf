using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Detail Klasse für angehängte Dateien vom Arbeitsauftrag.
    /// </summary>
    public partial class FileDocument : File
    {
        /// <summary>
        /// ID des Arbeitsauftrag.
        /// </summary>
        [DataMember]
        public int DocumentId { get; set; }
        /// <summary>
        /// Handler des Arbeitsauftrags.
        /// </summary>
        [DataMember]
        public Document Document { get; set; }

        /// <summary>
        /// Kategorien vom Dokument.
        /// </summary>
        [DataMember]
        public BindingList<Product> Products { get; set; } // CATEGORY
        /// <summary>
        /// Liste der Kategorien vom Dokument.
        /// </summary>
        [DataMember]
        public List<int> ProductIds { get; set; } // CATEGORY-ID-LISTE
    }
}
