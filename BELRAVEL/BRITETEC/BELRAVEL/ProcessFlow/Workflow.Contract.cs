namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    [DataContract(IsReference=true)]
    public partial class Workflow
    {



        /// <summary>
        /// z.B. von QK an Einkauf raus geht ein Dokument, wer dort das noch bearbeiten muss (z.B. Einkauf) der muss angepasste Daten angeben.
        /// 
        /// Das ist also immer das eine Dokument, welches i.R. alle Dokumente gemeinsam haben.
        /// </summary>
        [DataMember]
        public int ActualDocumentId { get; set; }


        [DataMember]
        public bool Archived { get; set; }







        [DataMember]
        public ObjectContext Context
        {
            get;
            set;
        }

        /// <summary>
        /// Documents starts empty, but DocumentIds is left null. Deserialization skips this
        /// constructor, so a received workflow gets both only from the payload.
        /// </summary>
        public Workflow()
        {
            Context = new ObjectContext();
            Documents = new BindingList<Document>();
        }
    }
}
