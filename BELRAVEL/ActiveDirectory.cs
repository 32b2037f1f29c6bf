using System;
using System.Collections.Generic;
using System.DirectoryServices;

namespace Torrilix.Utilities
{
    /// <summary>
    /// Zugriff auf das Firmenverzeichnis (Active Directory oder ein anderer LDAP-Server).
    /// </summary>
    /// <remarks>
    /// Welches Verzeichnis gefragt wird, bestimmt die Umgebungsvariable BELRAVEL_LDAP_PATH
    /// (ein LDAP-Pfad, z.B. "LDAP://server:389/dc=firma,dc=local"). Ist sie nicht gesetzt
    /// oder leer, wird wie unter Windows die aktuelle Domäne gefragt.
    /// </remarks>
    public static class ActiveDirectory
    {
        /// <summary>
        /// Sucht den Benutzer im Verzeichnis (sAMAccountName, sonst uid) und liefert die
        /// angeforderten Attribute unter ihrem Namen. Ein Attribut, das der Benutzer nicht hat,
        /// wird mit "" geliefert; bei mehrwertigen Attributen der erste Wert.
        /// </summary>
        /// <param name="username">Anmeldename des Benutzers</param>
        /// <param name="propertyNames">LDAP-Attribute, z.B. givenName, sn, initials, mail, telephoneNumber</param>
        /// <exception cref="KeyNotFoundException">Benutzer nicht im Verzeichnis</exception>
        public static Dictionary<string, string> GetUserProperties(string username, List<string> propertyNames)
        {
            // Read on every call and not cached, so a value set later in the process applies to
            // the next lookup.
            string path = Environment.GetEnvironmentVariable("BELRAVEL_LDAP_PATH");
            // Sonderzeichen des Filters (RFC 4515) im Namen maskieren
            string filterName = username.Replace("\\", "\\5c").Replace("*", "\\2a").Replace("(", "\\28").Replace(")", "\\29").Replace("\0", "\\00");

            // sAMAccountName für Active Directory, uid für andere LDAP-Server (inetOrgPerson)
            using (DirectoryEntry root = string.IsNullOrEmpty(path) ? new DirectoryEntry() : new DirectoryEntry(path))
            using (DirectorySearcher searcher = new DirectorySearcher(root, "(|(sAMAccountName=" + filterName + ")(uid=" + filterName + "))", propertyNames.ToArray()))
            {
                // If more than one entry matches either attribute, only the first is used.
                SearchResult result = searcher.FindOne();
                if (result == null)
                {
                    throw new KeyNotFoundException("Benutzer '" + username + "' nicht im Verzeichnis gefunden");
                }

                // Keys are the requested names as given, so a name listed twice just writes the
                // same key twice.
                Dictionary<string, string> properties = new Dictionary<string, string>();
                foreach (string propertyName in propertyNames)
                {
                    // Fehlt das Attribut, liefert Mono null statt einer leeren Liste
                    ResultPropertyValueCollection values = result.Properties.Contains(propertyName) ? result.Properties[propertyName] : null;
                    properties[propertyName] = values != null && values.Count > 0 ? values[0].ToString() : "";
                }
                return properties;
            }
        }
    }
}
