namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    [DataContract(IsReference=true)]
    public class Workflow
    {
        [DataMember]
        public int WorkflowId { get; set; }

        [DataMember]
        public List<int> DocumentIds { get; set; }

        [DataMember]
        public BindingList<Document> Documents { get; set; }

        /// <summary>
        /// z.B. von QK an Einkauf raus geht ein Dokument, wer dort das noch bearbeiten muss (z.B. Einkauf) der muss angepasste Daten angeben.
        /// 
        /// Das ist also immer das eine Dokument, welches i.R. alle Dokumente gemeinsam haben.
        /// </summary>
        [DataMember]
        public int ActualDocumentId { get; set; }

        [DataMember]
        public Document ActualDocument { get; set; }

        [DataMember]
        public bool Archived { get; set; }

        [DataMember]
        public DateTime DateModified { get; set; }

        [DataMember]
        public string UsernameModified { get; set; }

        [DataMember]
        public User UserModified { get; set; }

        [DataMember]
        public DateTime DateCreated { get; set; }

        [DataMember]
        public string UsernameCreated { get; set; }

        [DataMember]
        public User UserCreated { get; set; }

        [DataMember]
        public ObjectContext Context
        {
            get;
            set;
        }

        public Workflow()
        {
            Context = new ObjectContext();
            Documents = new BindingList<Document>();
        }
    }
}
