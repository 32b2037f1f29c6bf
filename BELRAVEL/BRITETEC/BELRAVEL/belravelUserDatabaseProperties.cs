/*
 * Describes a user-database property by namespace, name and value type, and exposes one predefined
 * property for the internal database version.
 */
using System;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL {
    public class belravelUserDatabaseProperty {
        /// <summary>
        /// Without an explicit type the property is typed as string.
        /// </summary>
        public belravelUserDatabaseProperty(string Namespace, string Name) {
            this.Name = Name;
            this.Namespace = Namespace;
            this.Type = typeof(string);
        }
        public belravelUserDatabaseProperty(string Namespace, string Name, Type Type) {
            this.Name = Name;
            this.Namespace = Namespace;
            this.Type = Type;
        }

        public string Name { get; set; }
        public string Namespace { get; set; }
        public Type Type { get; set; }
    }

    public static class belravelUserDatabasePropertiesInternal {
        /// <summary>
        /// A single shared instance, typed as double, returned on every access.
        /// </summary>
        private static belravelUserDatabaseProperty _DatabaseVersion = new belravelUserDatabaseProperty("Internal", "DatabaseVersion", typeof(double));
        public static belravelUserDatabaseProperty DatabaseVersion { get { return _DatabaseVersion; } }
    }
}
