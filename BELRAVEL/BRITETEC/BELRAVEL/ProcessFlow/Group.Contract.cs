/*
 * Extends the group contract with a context and a list of local language strings.
 */
namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    [DataContract(IsReference=true)]
    public partial class Group
    {






        [DataMember]
        public ObjectContext Context
        {
            get;
            set;
        }

        [DataMember]
        public List<string> LocalLanguages { get; set; }

        /// <summary>
        /// Both members start non-null: a new context and an empty language list.
        /// </summary>
        public Group()
        {
            this.Context = new ObjectContext();
            this.LocalLanguages = new List<string>();
        }
    }
}
