/*
 * Holds a legacy contact person and that person's communication entries, which are written under
 * hdrCom elements.
 */
using System;
using System.Collections.Generic;

namespace Torrilix.Utilities.BRITETEC.BELRAVELCompatibility
{
  [Obsolete("Do not use! Just for compability with old projects")]
  public class Contact
    {
        public string Type { get; set; }

        public string Title { get; set; }

        public string Firstname { get; set; }

        public string Lastname { get; set; }

        public List<Communication> Communications { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public Contact()
        {
            // Starts empty, so a contact with no entries writes no hdrCom nodes.
            Communications = new List<Communication>();
        }
    }
}
