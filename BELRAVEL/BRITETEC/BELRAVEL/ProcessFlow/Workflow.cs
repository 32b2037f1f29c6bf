using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Bereich für Workflow Daten Container.
    /// </summary>
    public partial class Workflow
    {
        /// <summary>
        /// ID des Workflows.
        /// </summary>
        [DataMember]
        public int WorkflowId { get; set; }
        
        /// <summary>
        /// Liste der IDs der Arbeitsaufträge.
        /// </summary>
        [DataMember]
        public List<int> DocumentIds { get; set; }
        /// <summary>
        /// Arbeitsaufträge des Workflows.
        /// </summary>
        [DataMember]
        public BindingList<Document> Documents { get; set; }

        /// <summary>
        /// Handler des letzten Arbeitsauftrages.
        /// </summary>
        [DataMember]
        public Document ActualDocument { get; set; }

        /// <summary>
        /// DateTime of latest update.
        /// </summary>
        [DataMember]
        public DateTime DateModified { get; set; }

        /// <summary>
        /// Kürzel des Kontakt.
        /// </summary>
        [DataMember]
        public string UsernameModified { get; set; }
        /// <summary>
        /// Kontakt.
        /// </summary>
        [DataMember]
        public User UserModified { get; set; }

        /// <summary>
        /// Datum wann der Workflow erstellt wurde.
        /// </summary>
        [DataMember]
        public DateTime DateCreated { get; set; }

        /// <summary>
        /// Kürzel des Kontakt.
        /// </summary>
        [DataMember]
        public string UsernameCreated { get; set; }
        /// <summary>
        /// Kontakt.
        /// </summary>
        [DataMember]
        public User UserCreated { get; set; }


    }
}
