using System;
using System.Collections.Generic;

namespace Torrilix.Utilities.BRITETEC.BELRAVELCompatibility
{
    /// <summary>
    /// Legacy header holding a project and its addresses
    /// </summary>
    [Obsolete("Do not use! Just for compability with old projects")]
    public class BELRAVEL_Header
    {
        /// <summary>
        /// Project for which the Header is generated
        /// </summary>
        public Project Project { get; set; }

        /// <summary>
        /// List of addresses contained in the header.
        /// </summary>
        public List<Address> Addresses { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public BELRAVEL_Header()
        {
            // Both start non-null so GetXML can read the project and loop over the addresses
            // unchecked. An empty list writes no address nodes.
            Project = new Project();
            Addresses = new List<Address>();
        }
    }
}
