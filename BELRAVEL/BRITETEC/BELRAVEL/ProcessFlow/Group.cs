using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow
{
    /// <summary>
    /// Haupt Klasse für Gruppen.
    /// </summary>
    public partial class Group
    {
        /// <summary>
        /// ID des Gruppe.
        /// </summary>
        [DataMember]
        public int GroupId { get; set; }

        /// <summary>
        /// Groupname from ActiveDirectory.
        /// </summary>
        [DataMember]
        public string ActiveDirectoryName { get; set; }

        /// <summary>
        /// Name der Gruppe.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Beschreibung der Gruppe.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Benutzer der Gruppe.
        /// </summary>
        [DataMember]
        public List<string> UserNames { get; set; }
        /// <summary>
        /// Benutzer der Gruppe.
        /// </summary>
        [DataMember]
        public BindingList<User> User { get; set; }


    }
}
