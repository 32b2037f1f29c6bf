/*
 * Manages a per-user SQLite file under the application data folder that holds configuration
 * values, addresses with their contacts and communications, and vendor-to-address-type
 * assignments. The constructor creates the file if needed, opens the one connection that every
 * method shares, turns on foreign keys, finds the schema version, migrates it through
 * UpdateToActualVersion and then imports legacy addresses. Configuration rows are strings keyed by
 * variable and namespace, and typed access converts them through invariant-culture text. Addresses
 * are written in one transaction together with their contacts and communications. They are read
 * back in three batched queries (addresses, then contacts by address ID, then communications by
 * contact ID), which are joined in memory through dictionaries.
 */
using System;
using System.Data;
using Devart.Data.SQLite;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    /// <summary>
    /// Datenbankklasse, um mit der sqlite.db3-Datenbank für Konfigurationen und Adressen zu kommunizieren.
    /// </summary>
    public class belravelUserDatabase
    {        
        /// <summary>
        /// Datenbankverbindung.
        /// </summary>
        private SQLiteConnection dbConnection;
        /// <summary>
        /// Datenbankpfad.
        /// </summary>
        private string DatabasePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\torrilix\\BELRAVEL\\database.db3";        

        #region Öffentliche Methoden

        /// <summary>
        /// Konstruktor - erstellt die Datenbank, falls nicht vorhanden, und führt ein Datenbankupdate durch.
        /// </summary>
        public belravelUserDatabase()
        {
            // erstell datenbank-datei falls nicht vorhanden
            if (!File.Exists(DatabasePath))
                SQLiteConnection.CreateFile(DatabasePath);

            // erstelle datenbankverbindung
            SQLiteConnectionStringBuilder cs = new SQLiteConnectionStringBuilder();
            // The connection string carries only Data Source, so every other connection setting
            // keeps the library default; it points at the file that was found or just created
            // above.
            cs.Add("Data Source",DatabasePath);
            // This is the single connection shared by every method of the class; methods call Open
            // on it again instead of creating their own.
            dbConnection = new SQLiteConnection(cs.ConnectionString);            

            // öffne datenbankverbindung
            dbConnection.Open();

            // datenbankstruktur-updates                        
            SQLiteCommand cmd = new SQLiteCommand("PRAGMA foreign_keys = ON",dbConnection);
            cmd.ExecuteNonQuery();

            // ermittle aktuelle datenbankversion
            double actualDBVersion;
            // The version is found in two steps because the version row lives inside the
            // Configuration table itself; checking sqlite_master first avoids querying a table
            // that does not exist yet in a fresh file.
            SQLiteCommand versioncmd = new SQLiteCommand("SELECT Count(name) FROM sqlite_master WHERE type='table' and name='Configuration'",dbConnection);
            // The cast to long matches the boxed integer that COUNT returns here; the value is 0
            // or 1 because table names are unique.
            long tableresult = (long)versioncmd.ExecuteScalar();

            // prüfe ob Konfiguration-Tabelle vorhanden
            if (tableresult == 0)
            {
                // version 1 erstellt configuration table
                actualDBVersion = 0;
            }
            else
            {
                // lese datenbankversion aus datenbank
                string result = GetConfig("DatabaseVersion", "Internal");
                // GetConfig returns an empty string when no row exists, so a Configuration table
                // without a DatabaseVersion row counts as version 1. Otherwise text such as "1.1"
                // is parsed with the invariant culture, the same way UpdateToActualVersion writes
                // it, so the decimal point is read correctly even where the current culture uses a
                // comma.
                if (!result.Equals(System.String.Empty))
                    actualDBVersion = Convert.ToDouble(result, CultureInfo.InvariantCulture);
                else
                    actualDBVersion = 1;
            }

            // update auf aktuelle version
            UpdateToActualVersion(actualDBVersion);

            // lese legacy-adressen
            if (belravelOldHeaderDatabase.Exists())
            {
                // The import runs only after migration, because CreateAddresses writes the Type
                // column of ContactCommunications and the PrintTitle column of Contacts. The old
                // store is deleted only when the whole import committed; after a failed import
                // Exists stays true, so the import runs again on the next construction.
                if (CreateAddresses(belravelOldHeaderDatabase.ReadAddresses()))
                    belravelOldHeaderDatabase.Delete();                
            }
        }

        /// <summary>
        /// Destruktor - trennt die Datenbankverbindung.
        /// </summary>
        ~belravelUserDatabase()
        {
            // The null check covers a finalizer running on an instance whose constructor threw
            // before dbConnection was assigned.
            if (dbConnection != null)
                dbConnection.Close();
        }

        /// <summary>
        /// Trennt die Datenbankverbindung.
        /// </summary>
        public void Disconnect()
        {
            // Closes the shared connection. Methods that begin with dbConnection.Open reopen it,
            // while GetAllAddresses and GetAllAddressesOrderedByModification go straight to
            // GetAddressList, which does not call Open.
            dbConnection.Close();
        }
        #endregion

        #region Configuration

        /// <summary>
        /// Liest einen Inhalt einer bestimmten Variable im angegebenen Namensraum ein.
        /// </summary>
        /// <param name="Variable">Der Wert der variablen Spalte.</param>
        /// <param name="Namespace">Der Wert der Namensraum-Spalte.</param>
        /// <returns>Gibt den Wert der Value-Spalte zurück.</returns>
        public string GetConfig(string Variable, string Namespace)
        {
            // Opening here lets a configuration lookup run after Disconnect has closed the shared
            // connection.
            dbConnection.Open();

            // suche variable
            SQLiteCommand cmd = new SQLiteCommand("SELECT Value FROM Configuration WHERE Variable=:Variable AND Namespace=:Namespace",dbConnection);
            // Variable and Namespace together form the primary key of Configuration, so both must
            // match exactly and at most one Value comes back.
            cmd.Parameters.AddWithValue("Variable", Variable);
            // ExecuteScalar yields null when no row matches, and Convert.ToString turns null or
            // DBNull into an empty string, so a caller cannot tell a missing variable from one
            // stored as empty or NULL.
            cmd.Parameters.AddWithValue("Namespace", Namespace);

            // gebe Wert zurück
            return Convert.ToString(cmd.ExecuteScalar());
        }

        /// <summary>
        /// Liest eine Konfigurationsvariable aus der Datenbank aus.
        /// </summary>
        /// <param name="Property">belravelUserDatabaseProperty-Struktur mit zu lesender Variable.</param>
        /// <returns>Wert der Variable.</returns>
        public object GetConfig(belravelUserDatabaseProperty Property)
        {
            // The property supplies name, namespace and target type. The raw string goes through
            // ConvertToCodeType, so a missing or unparsable double property comes back as null
            // instead of throwing.
            string result = GetConfig(Property.Name,Property.Namespace);            
            return ConvertToCodeType(Property.Type,result);
        }

        /// <summary>
        /// Konvertiert einen Datenbankstring in den jeweiligen, angeforderten Typ.
        /// </summary>
        /// <param name="Type">Datentyp zur Konvertierung.</param>
        /// <param name="Object">Datenbankstring.</param>
        /// <returns>Konvertiertes Objekt in gewünschtem Datentyp.</returns>
        private string ConvertToDatabaseType(Type Type, object Object)
        {
            // This is the write-side counterpart of ConvertToCodeType: each supported type becomes
            // the text stored in the Value column. Any failed cast returns null, which
            // SetConfig(Property, Value) treats as a failed conversion.
            try
            {
                // zeichenfolge
                if (Type == typeof(System.String))
                {
                    // Any non-string Object throws InvalidCastException here, and the catch below
                    // turns it into null; a null Object passes through as null.
                    return (string)Object;
                }

                // double
                if (Type == typeof(double))
                {

                    // Unboxing needs exactly a boxed double. A boxed int 3 throws and ends as
                    // null, while 2.5 becomes "2.5" in every culture, which ConvertToCodeType
                    // parses back with the same invariant culture.
                    return Convert.ToString((double)Object,CultureInfo.InvariantCulture);
                }

                // ansonsten String
                else
                    return (string)Object;
            } catch
            {
                // null is the failure signal. The string branches also give null for a null
                // Object, which is why SetConfig checks the original value before treating null as
                // an error.
                return null;
            }
        }

        /// <summary>
        /// Konvertiert einen Datenbankstring in den jeweiligen, angeforderten Typ in Programmiersprachlogik.
        /// </summary>
        /// <param name="Type">Datentyp zur Konvertierung.</param>
        /// <param name="Object">Datenbankstring.</param>
        /// <returns></returns>
        private object ConvertToCodeType(Type Type, string Object)
        {
            // Reverses ConvertToDatabaseType for values read by GetConfig(Property); any type
            // other than string and double gets the raw string back unchanged.
            try
            {
                // zeichenfolge
                if (Type == typeof(System.String))
                {
                    return Object;
                }

                // double
                if (Type == typeof(double))
                {                    
                    // Parsing uses the invariant culture to match the writer, so "2.5" gives 2.5.
                    // An empty string, which GetConfig returns for a missing variable, or any
                    // non-numeric text throws FormatException and reaches the catch.
                    return Convert.ToDouble(Object, CultureInfo.InvariantCulture);
                }

                // ansonsten String
                else
                    return Object;
            } catch
            {
                // Because every parse failure becomes null, callers of GetConfig(Property) must
                // expect null for a double property that is unset or holds bad text.
                return null;
            }
        }

        /// <summary>
        /// Liest einen Inhalt einer bestimmten Variable im globalen Namensraum ein.
        /// </summary>
        /// <param name="Variable">Der Wert der Variable-Spalte.</param>
        /// <returns>Gibt den Wert der Value-Spalte zurück.</returns>
        public string GetConfig(string Variable)
        {
            // This shortcut reads only the "Global" namespace; variables stored under other
            // namespaces need the two-argument overload.
            return GetConfig(Variable,"Global");            
        }

        /// <summary>
        /// Speichert einen Inhalt einer bestimmten Variable im angegebenen Namensraum speichern.
        /// </summary>
        /// <param name="Variable">Der Wert der Variable-Spalte.</param>
        /// <param name="Namespace">Der Wert der Namensraum-Spalte.</param>
        /// <param name="Value">Der zu setzende Wert.</param>
        /// <param name="DefaultValue">Der Default-Wert.</param>
        /// <param name="Description">Die Beschreibung.</param>
        /// <returns></returns>
        public bool SetConfig(string Variable, string Namespace, string Value, string DefaultValue, string Description)
        {
            // Opening first lets the transaction start even after Disconnect.
            dbConnection.Open();

            // The UPDATE and the possible INSERT run in one transaction, so the row is written as
            // a single unit.
            SQLiteTransaction dbTransaction = dbConnection.BeginTransaction();

            // versuche zu ändern
            SQLiteCommand cmd = new SQLiteCommand("UPDATE Configuration SET Value=:value, DefaultValue=:defaultvalue, Description=:description WHERE Variable=:variable AND Namespace=:namespace",dbTransaction);
            // Parameters are matched by their names in the SQL, so the INSERT below reuses these
            // same five bound values after only the command text changes.
            cmd.Parameters.AddWithValue("value", Value);
            cmd.Parameters.AddWithValue("defaultvalue", DefaultValue);
            cmd.Parameters.AddWithValue("description", Description);
            cmd.Parameters.AddWithValue("variable", Variable);
            cmd.Parameters.AddWithValue("namespace", Namespace);
            // This is an upsert in two steps: ExecuteNonQuery returns the number of changed rows,
            // and 0 means no row with this Variable and Namespace exists yet. For example, the
            // first SetConfig of DatabaseVersion "1.0" on a new file inserts, and the later "1.1"
            // call updates that row.
            if (cmd.ExecuteNonQuery() == 0)
            {
                // erstelle neuen eintrag
                cmd.CommandText = "INSERT INTO Configuration (Variable,Namespace,Value,DefaultValue,Description) VALUES (:variable,:namespace,:value,:defaultvalue,:description)";
                // The insert cannot hit an existing key here, because the update has just found no
                // row with it.
                cmd.ExecuteNonQuery();
            }

            // If either statement throws, the exception leaves the method before this commit and
            // reaches the caller.
            dbTransaction.Commit();            

            // The result is true whenever the method returns normally; failures show up as
            // exceptions, never as false.
            return true;
        }

        /// <summary>
        /// Schreibt eine Konfigurationsvariable in die Datenbank.
        /// </summary>
        /// <param name="Property">Zu setzende Variable</param>
        /// <param name="Value">Wert der Variable</param>
        /// <returns>Erfolgreich oder nicht erfolgreich.</returns>
        public bool SetConfig(belravelUserDatabaseProperty Property, object Value)
        {
            // Turns the typed value into its stored text; for a double property Value must be a
            // boxed double, so 2.5 becomes "2.5".
            string value = ConvertToDatabaseType(Property.Type, Value);
            // A null result from a non-null input means the conversion threw, for example an int
            // passed for a double property, and nothing is written. A null input passes through
            // and stores NULL in Value.
            if (value == null && Value != null)
                return false;
            // This uses the three-argument overload, so an existing row keeps its DefaultValue and
            // Description, and a new row gets NULL for both.
            return SetConfig(Property.Name, Property.Namespace, value);
        }

        /// <summary>
        /// Setzt eine Konfiguration auf ihren Standardwert zurück.
        /// </summary>
        /// <param name="Variable">Der Name der Variable, die zurückgesetzt wird.</param>
        /// <param name="Namespace">Der Name des Namespaces.</param>
        /// <returns>Ob erfolgreich oder nicht.</returns>
        public bool ResetConfig(string Variable, string Namespace)
        {
            // Opening first lets the reset run after Disconnect; this single statement needs no
            // transaction.
            dbConnection.Open();

            // Copies the row's own DefaultValue column into Value. Rows created by the
            // three-argument SetConfig have NULL there, so resetting them sets Value to NULL.
            SQLiteCommand cmd = new SQLiteCommand("UPDATE Configuration SET Value=DefaultValue WHERE Variable=:variable AND Namespace=:namespace",dbConnection);
            cmd.Parameters.AddWithValue("variable", Variable);
            cmd.Parameters.AddWithValue("namespace", Namespace);

            // keine änderung 
            if (cmd.ExecuteNonQuery() == 0)
                return false;
            
            // Reaching this line means exactly one row changed, since Variable and Namespace form
            // the primary key; false above means the variable does not exist in that namespace.
            return true;
        }        

        /// <summary>
        /// Speichert einen Inhalt einer bestimmten Variable im angegebenen Namensraum speichern.
        /// </summary>
        /// <param name="Variable">Der zu setzende Wert der Variable-Spalte.</param>
        /// <param name="Namespace">Der Wert der Namensraum-Spalte.</param>
        /// <param name="Value">Der Variablenwert.</param>
        public bool SetConfig(string Variable, string Namespace, string Value)
        {
            // Same update-then-insert sequence as the five-argument overload, but only Value is
            // touched, so the default and description of an existing row are kept.
            dbConnection.Open();

            // The transaction makes the update and the possible insert one unit.
            SQLiteTransaction dbTransaction = dbConnection.BeginTransaction();

            // versuche zu ändern
            SQLiteCommand cmd = new SQLiteCommand("UPDATE Configuration SET Value=:value WHERE Variable=:variable AND Namespace=:namespace",dbTransaction);
            cmd.Parameters.AddWithValue("value", Value);            
            cmd.Parameters.AddWithValue("variable", Variable);
            cmd.Parameters.AddWithValue("namespace", Namespace);

            // Zero changed rows means the variable is new in this namespace; the INSERT reuses the
            // value, variable and namespace parameters already bound above.
            if (cmd.ExecuteNonQuery() == 0)
            {                
                // erstelle neuen eintrag
                cmd.CommandText = "INSERT INTO Configuration (Variable,Namespace,Value) VALUES (:variable,:namespace,:value)";
                cmd.ExecuteNonQuery();
            }
            // Commit is reached only if neither statement threw; the method then always reports
            // true.
            dbTransaction.Commit();                       
            return true;
        }
        #endregion

        #region Addresses        
        /// <summary>
        /// Gibt eine Addresse anhand einer Adressnummer und ihres Addressentyps zurück.
        /// </summary>
        /// <param name="AddressNumber">Adressnummer.</param>
        /// <param name="AddressType">Adresstyp.</param>
        /// <returns>belravelAddresse-struktur oder null.</returns>
        public belravelAddress GetAddress(string AddressNumber, belravelAddressTypes AddressType)
        {
            // Opening first lets the lookup run after Disconnect.
            dbConnection.Open();
            // Type is stored as the enum member name, so the filter binds Enum.GetName of the
            // value. If several addresses share number and type, LIMIT 1 returns one of them, and
            // no ORDER BY decides which.
            SQLiteCommand cmd = new SQLiteCommand("SELECT AddressID FROM Addresses WHERE AddressNumber=:number AND Type=:type LIMIT 1", dbConnection);
            cmd.Parameters.AddWithValue("number", AddressNumber);
            cmd.Parameters.AddWithValue("type", Enum.GetName(typeof(belravelAddressTypes), AddressType));            
            // ExecuteScalar returns null when nothing matches, and Convert.ToInt32(null) is 0.
            // AUTOINCREMENT IDs start at 1, so 0 is treated as not found.
            int addressid = Convert.ToInt32(cmd.ExecuteScalar());
            // A found ID is loaded in full, with contacts and communications, through
            // GetFullAddress.
            if (addressid > 0)
                return GetFullAddress(addressid);
            else
                return null;
        }

        /// <summary>
        /// Gibt eine Addresse anhand der Datenbank-ID zurück.
        /// </summary>
        /// <param name="DatabaseID">Datenbank-ID.</param>
        /// <returns>belravelAddresse-struktur oder null.</returns>
        public belravelAddress GetAddress(int DatabaseID)
        {
            // There is no existence check here; GetFullAddress returns null for an unknown ID
            // because its query yields an empty list.
            return GetFullAddress(DatabaseID);
        }        

        /// <summary>
        /// Gibt eine Standard-Adresse zurück, mit dem gewünschten Addresstypen zurück.
        /// </summary>
        /// <param name="AddressType">Addresstyp, der zurückgegeben wird.</param>
        /// <returns>belravelAddresse-struktur oder null.</returns>
        public belravelAddress GetDefaultAddress(belravelAddressTypes AddressType)
        {
            dbConnection.Open();
            // When several addresses of the type are flagged as default, ORDER BY ModifiedOn DESC
            // with LIMIT 1 returns the one modified last.
            SQLiteCommand cmd = new SQLiteCommand("SELECT AddressID FROM Addresses WHERE Type=:type AND IsDefault=1 ORDER BY ModifiedOn DESC LIMIT 1", dbConnection);            
            cmd.Parameters.AddWithValue("type", Enum.GetName(typeof(belravelAddressTypes), AddressType));
            // The same zero convention as in GetAddress applies: no matching default row gives 0
            // and therefore null.
            int addressid = Convert.ToInt32(cmd.ExecuteScalar());
            if (addressid > 0)
                return GetFullAddress(addressid);
            else
                return null;
        }

        /// <summary>
        /// Löscht eine Adresse anhand DatenbankID.
        /// </summary>
        /// <param name="AddressID">Datenbank-ID des zu löschenden Elements.</param>
        /// <returns>Erfolgreich oder nicht erfolgreich.</returns>
        public bool DeleteAddress(int AddressID)
        {
            // Any exception, including a failed Open, is turned into false.
            try
            {
                dbConnection.Open();
                // With foreign keys enabled in the constructor, the cascade also deletes the
                // address's contacts and, through them, their communications.
                SQLiteCommand cmd = new SQLiteCommand("DELETE FROM Addresses WHERE AddressID=:id", dbConnection);
                cmd.Parameters.AddWithValue("id", AddressID);
                cmd.ExecuteNonQuery();
                // true is returned even when no row had this ID, because the affected row count is
                // not checked.
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Löschen einer bestimmten Adresse.
        /// </summary>
        /// <param name="Address">Die zu löschende Adresse.</param>
        /// <returns>Erfolgreich oder nicht erfolgreich.</returns>
        public bool DeleteAddress(belravelAddress Address)
        {
            // nicht in der Datenbank
            if (Address.DatabaseID == 0)
                return false;

            // DatabaseID is 0 for an address object that was never inserted or read from the
            // database, and such objects are refused above before reaching the ID overload.
            return DeleteAddress(Address.DatabaseID);
        }

        /// <summary>
        /// Erstellt einen neuen Adresseeintrag.
        /// </summary>
        /// <param name="Address">Adresse, die hinzugefügt wird.</param>
        /// <returns>Ob erfolgreich oder nicht.</returns>
        public bool CreateAddress(belravelAddress Address)
        {
            // A single address goes through the batch path, so it gets the same transaction; on
            // success Address.DatabaseID holds the new row ID.
            List<belravelAddress> addresses = new List<belravelAddress>();
            addresses.Add(Address);
            return CreateAddresses(addresses);
        }

        /// <summary>
        /// Erstellt neue Adresseeinträge.
        /// </summary>
        /// <param name="Addresses">Liste der Adressen die erstellt werden sollen.</param>
        /// <returns>Ob erfolgreich oder nicht.</returns>
        public bool CreateAddresses(List<belravelAddress> Addresses)
        {
            dbConnection.Open();

            // One transaction covers every address, contact and communication in the list, so
            // either all of them are stored or, after the rollback in the catch, none.
            SQLiteTransaction dbTransaction = dbConnection.BeginTransaction();

            try
            {

                // The insert command and its parameter objects are built once, and only their
                // Value properties change per address, so each ExecuteNonQuery sends the current
                // address.
                SQLiteCommand cmd = new SQLiteCommand("INSERT INTO Addresses (`Type`,`AddressNumber`,`SpecialAddressNumbers`,`Title`,`Name1`,`Name2`,`Street`,`StreetNo`,`Zipcode`,`City`,`ZipcodePOBox`,`POBox`,`County`,`Country`,`CreatedOn`,`ModifiedOn`,`Source`,`IsDefault`) VALUES (:type,:number,:specialnumbers,:title,:name1,:name2,:street,:streetno,:zipcode,:city,:zipbox,:box,:county,:country,:created,:modified,:source,:isdefault)", dbTransaction);

                // Parameter names must match the colon names in the SQL above; binding is by name,
                // so the order of creation and Add does not matter.
                SQLiteParameter ptype = new SQLiteParameter("type");
                SQLiteParameter pnumber = new SQLiteParameter("number");
                SQLiteParameter pspecialnumbers = new SQLiteParameter("specialnumbers");
                SQLiteParameter ptitle = new SQLiteParameter("title");
                SQLiteParameter pname1 = new SQLiteParameter("name1");
                SQLiteParameter pname2 = new SQLiteParameter("name2");
                SQLiteParameter pstreet = new SQLiteParameter("street");
                SQLiteParameter pstreetno = new SQLiteParameter("streetno");
                SQLiteParameter pzipcode = new SQLiteParameter("zipcode");
                SQLiteParameter pcity = new SQLiteParameter("city");
                SQLiteParameter pzipbox = new SQLiteParameter("zipbox");
                SQLiteParameter pbox = new SQLiteParameter("box");
                SQLiteParameter pcounty = new SQLiteParameter("county");
                SQLiteParameter pcountry = new SQLiteParameter("country");
                SQLiteParameter pcreated = new SQLiteParameter("created");
                SQLiteParameter pmodified = new SQLiteParameter("modified");
                SQLiteParameter psource = new SQLiteParameter("source");
                SQLiteParameter pisdefault = new SQLiteParameter("isdefault");

                // Each parameter is added once; the loop below only reassigns Value instead of
                // adding new parameters for each address.
                cmd.Parameters.Add(ptype);
                cmd.Parameters.Add(pnumber);
                cmd.Parameters.Add(pspecialnumbers);
                cmd.Parameters.Add(ptitle);
                cmd.Parameters.Add(pname1);
                cmd.Parameters.Add(pname2);
                cmd.Parameters.Add(pstreet);
                cmd.Parameters.Add(pstreetno);
                cmd.Parameters.Add(pzipcode);
                cmd.Parameters.Add(pcity);
                cmd.Parameters.Add(pzipbox);
                cmd.Parameters.Add(pbox);
                cmd.Parameters.Add(pcounty);
                cmd.Parameters.Add(pcountry);
                cmd.Parameters.Add(pcreated);
                cmd.Parameters.Add(pmodified);
                cmd.Parameters.Add(psource);
                cmd.Parameters.Add(pisdefault);

                foreach (belravelAddress Address in Addresses)
                {
                    // iterate through address(es) and insert into database as new entry
                    ptype.Value = Enum.GetName(typeof(belravelAddressTypes), Address.Type);
                    pnumber.Value = Address.AddressNumber;

                    // special addresses
                    string poolnumbers = string.Empty;
                    // Special numbers are flattened into one text column as key|value lines joined
                    // by CRLF, so {"A":"10","B":"20"} becomes "A|10\r\nB|20". GetAddressList
                    // splits the text on CRLF and then on '|'.
                    foreach (KeyValuePair<string, string> keyValue in Address.SpecialAddressNumbers)
                    {
                        // The separator goes before every pair except the first, so there is no
                        // leading or trailing CRLF; an empty collection stores an empty string.
                        if (!poolnumbers.Equals(string.Empty))
                            poolnumbers += "\r\n";

                        // For the round trip to return the same pairs, a key must not contain '|'
                        // and neither part may contain CRLF, because the reader splits on both.
                        poolnumbers += keyValue.Key + "|" + keyValue.Value;
                    }

                    pspecialnumbers.Value = poolnumbers;
                    ptitle.Value = Address.Title;
                    pname1.Value = Address.Name1;
                    pname2.Value = Address.Name2;
                    pstreet.Value = Address.Street;
                    pstreetno.Value = Address.StreetNo;
                    // Property and column names differ: PostalCode goes to Zipcode, Location to
                    // City, CountyCode to County and CountryCode to Country; GetAddressList maps
                    // them back the same way.
                    pzipcode.Value = Address.PostalCode;
                    pcity.Value = Address.Location;
                    pzipbox.Value = Address.PostalCodePOBox;
                    pbox.Value = Address.POBox;
                    pcounty.Value = Address.CountyCode;
                    pcountry.Value = Address.CountryCode;
                    // CreatedOn and ModifiedOn are taken from the object as given; this method
                    // does not stamp the current time.
                    pcreated.Value = Address.CreatedOn;
                    pmodified.Value = Address.ModifiedOn;
                    psource.Value = Address.Source;
                    pisdefault.Value = Address.IsDefault;

                    cmd.ExecuteNonQuery();
                    // InsertID is the row ID of the insert just executed; it becomes the contacts'
                    // foreign key and is also written back to the caller's object.
                    long addressid = cmd.InsertID;
                    // The caller's address object receives its ID here. If a later step throws and
                    // the transaction rolls back, objects handled before that keep the ID they
                    // were given.
                    Address.DatabaseID = (int)addressid;

                    // A contact command with fresh parameter objects is built for each address and
                    // reused for all of that address's contacts; Contacts rows get no CreatedOn or
                    // ModifiedOn from it.
                    SQLiteCommand contactcmd = new SQLiteCommand("INSERT INTO Contacts (`AddressID`,`Type`,`Title`,`Firstname`,`Lastname`,`PrintTitle`) VALUES (:addressid,:type,:title,:firstname,:lastname,:printtitle)", dbTransaction);

                    SQLiteParameter paddressid = new SQLiteParameter("addressid");
                    SQLiteParameter pctype = new SQLiteParameter("type");
                    SQLiteParameter pctitle = new SQLiteParameter("title");
                    SQLiteParameter pfirstname = new SQLiteParameter("firstname");
                    SQLiteParameter plastname = new SQLiteParameter("lastname");
                    SQLiteParameter pprinttitle = new SQLiteParameter("printtitle");

                    contactcmd.Parameters.Add(paddressid);
                    contactcmd.Parameters.Add(pctype);
                    contactcmd.Parameters.Add(pctitle);
                    contactcmd.Parameters.Add(pfirstname);
                    contactcmd.Parameters.Add(plastname);
                    contactcmd.Parameters.Add(pprinttitle);

                    foreach (belravelContact contact in Address.Contacts)
                    {
                        // The same addressid is bound for every contact, tying all contacts of
                        // this address to the row just inserted.
                        paddressid.Value = addressid;
                        // The contact type is stored as its enum member name, which AddContacts
                        // parses back with Enum.Parse.
                        pctype.Value = Enum.GetName(typeof(belravelContactTypes), contact.Type);
                        pctitle.Value = contact.Title;
                        pfirstname.Value = contact.Firstname;
                        plastname.Value = contact.Lastname;
                        pprinttitle.Value = contact.PrintTitle;

                        contactcmd.ExecuteNonQuery();
                        // contactid links each communication below to the contact row just
                        // inserted.
                        long contactid = contactcmd.InsertID;
                        // The Type column written here exists only from schema version 1.1 on,
                        // which the constructor ensures before any insert can run.
                        SQLiteCommand communicationcmd = new SQLiteCommand("INSERT INTO ContactCommunications (`ContactID`,`Type`,`Value`) VALUES (:contactid,:type,:value)", dbTransaction);

                        SQLiteParameter pcontactid = new SQLiteParameter("contactid");
                        SQLiteParameter pctctype = new SQLiteParameter("type");
                        SQLiteParameter pcom = new SQLiteParameter("value");

                        communicationcmd.Parameters.Add(pcontactid);
                        communicationcmd.Parameters.Add(pctctype);
                        communicationcmd.Parameters.Add(pcom);

                        foreach (belravelCommunication communication in contact.Communications)
                        {
                            pcontactid.Value = contactid;
                            // The communication type is stored as the enum member name;
                            // AddContactCommunications parses it back.
                            pctctype.Value = Enum.GetName(typeof(belravelComTypes), communication.Type);
                            pcom.Value = communication.Value;

                            communicationcmd.ExecuteNonQuery();
                        }
                    }
                }
                // The commit happens only after every address, contact and communication of the
                // list has been inserted.
                dbTransaction.Commit();
                return true;
            }
            catch
            {
                // Any exception in the loops, for example an enum value with no member name, which
                // Enum.GetName turns into null for a NOT NULL Type column, undoes every insert of
                // this call, and the method returns false.
                dbTransaction.Rollback();
                return false;
            }
        }

        /// <summary>
        /// Ermittelt eine gesamte Adresse anhand ihrer ID.
        /// </summary>
        /// <param name="AddressID">ID der zu ermittelnden Adresse.</param>
        /// <returns>Gefundene Adresse (sonst null).</returns>
        public belravelAddress GetFullAddress(int AddressID)
        {
            // Wraps the ID in a list so the single lookup uses the batched query of
            // GetFullAddresses.
            List<int> addressids = new List<int>();
            addressids.Add(AddressID);            
            List<belravelAddress> addresses = GetFullAddresses(addressids);
            // An empty result means no row has this ID, so null is returned.
            if (addresses.Count > 0)
                return addresses[0];
            else
                return null;
        }
        
        /// <summary>
        /// Ermittelt gesamte Adressen anhand ihrer IDs.
        /// </summary>
        /// <param name="AddressIDs">Liste mit Adress-IDs der zu ermittelnden Adressen.</param>
        /// <returns>Liste mit gefundenen Adressen (sonst leere Liste).</returns>
        public List<belravelAddress> GetFullAddresses(List<int> AddressIDs)
        {
            // An empty ID list returns an empty list without touching the database.
            List<belravelAddress> addresses = new List<belravelAddress>();
            if (AddressIDs.Count > 0)
            {
                dbConnection.Open();
                List<SQLiteParameter> parameters = new List<SQLiteParameter>();
                string where = "";

                int index = 0;
                foreach (int addressid in AddressIDs)
                {
                    // IDs [5, 9] produce "AddressID=:id0 OR AddressID=:id1" with id0=5 and id1=9.
                    // The running index keeps parameter names unique even if an ID is repeated.
                    if (!where.Equals(""))
                        where += " OR ";
                    where += "AddressID=:id" + index.ToString();
                    parameters.Add(new SQLiteParameter("id" + index.ToString(), addressid));
                    index++;
                }

                // No ORDER BY is passed, so the result order is up to SQLite, and IDs with no row
                // are simply missing from the result.
                addresses = GetAddressList(parameters, where, null);
            }
            return addresses;
        }

        /// <summary>
        /// Ermittelt alle Adressen.
        /// </summary>
        /// <returns>Liste von Adressen (sonst leere Liste).</returns>
        public List<belravelAddress> GetAllAddresses()
        {
            // With no filter and no order, every stored address is returned in whatever order
            // SQLite yields.
            return GetAddressList(null, null, null);
        }

        /// <summary>
        /// Ermittelt alle Adressen sortiert nach DESC (jüngstes zuerst) Änderungsdatum.
        /// </summary>
        /// <returns>Liste von Adressen (sonst leere Liste).</returns>
        public List<belravelAddress> GetAllAddressesOrderedByModification()
        {
            // "ModifiedOn DESC" is appended verbatim after ORDER BY, so the most recently modified
            // address comes first.
            return GetAddressList(null, null, "ModifiedOn DESC");
        }

        /// <summary>
        /// Gibt eine Liste von Adressen zurück anhand SQLite-Parameter, WHERE-SQL-Statement des SQLiteParameters und einem ORDER BY-SQL-Statement.
        /// </summary>
        /// <param name="Parameters">SQLite-Parameter für WHERE-SQL-Statement.</param>
        /// <param name="WhereCondition">WHERE-SQL-Statement, nur mit WHERE-Inhalt.</param>
        /// <param name="OrderByStatement">ORDER BY-SQL-Statement, nur mit ORDER BY-Inhalt.</param>
        /// <returns>Ergebnisliste aller gefundenen Adressen.</returns>
        private List<belravelAddress> GetAddressList(List<SQLiteParameter> Parameters, string WhereCondition, string OrderByStatement)
        {
            List<belravelAddress> lstAddresses = new List<belravelAddress>();

            // WhereCondition and OrderByStatement are spliced into the SQL text as given, so
            // callers pass fixed fragments and put their values into Parameters, as
            // GetFullAddresses does.
            SQLiteCommand addresscmd = new SQLiteCommand();
            addresscmd.CommandText = "SELECT * FROM Addresses";
            // The method does not call Open itself; GetFullAddresses opens the connection before
            // calling, while the two GetAll methods do not.
            addresscmd.Connection = dbConnection;

            // parameter
            if (Parameters != null && Parameters.Count > 0)
                addresscmd.Parameters.AddRange(Parameters.ToArray());

            // where
            if (WhereCondition != null && !WhereCondition.Equals(""))
                    addresscmd.CommandText += " WHERE " + WhereCondition;

            // order by
            if (OrderByStatement != null && !OrderByStatement.Equals(""))
                addresscmd.CommandText += " ORDER BY " + OrderByStatement;

            SQLiteDataReader source = addresscmd.ExecuteReader();            
            // Without rows the list stays empty and AddContacts is not called.
            if (source.HasRows)
            {
                while (source.Read())
                {                    
                    belravelAddress address = new belravelAddress();

                    // Columns are matched by name rather than position, so the mapping holds
                    // whatever the column order in the table is; a column without a case is
                    // ignored.
                    for (int i = 0; i < source.FieldCount; i++)
                    {
                        switch (source.GetName(i))
                        {
                            case "AddressID":
                                address.DatabaseID = source.GetInt32(i);
                                // The hash depends only on the database ID: address 42 is hashed
                                // from the text "DB:42" with MD5, so the same ID always gives the
                                // same AddressHashID.
                                address.AddressHashID = Encryption.GetHash("DB:" + address.DatabaseID,Encryption.HashType.MD5);
                                break;
                            case "AddressNumber":
                                address.AddressNumber = source.GetString(i);
                                break;
                            case "SpecialAddressNumbers":
                                // RemoveEmptyEntries drops empty lines, so an empty column, which
                                // CreateAddresses writes for an address without special numbers,
                                // yields no pairs.
                                string[] poolnumbers = source.GetString(i).Split(new string[] { "\r\n" },StringSplitOptions.RemoveEmptyEntries);
                                                                
                                for (int n = 0; n < poolnumbers.Length; n++)
                                {
                                    string[] internalset = poolnumbers[n].Split('|');
                                    // A line without '|' has a single part and is skipped; a line
                                    // such as "A|1|2" keeps only "A" and "1".
                                    if (internalset.Count() >= 2)
                                    {
                                        address.SpecialAddressNumbers.Add(internalset[0], internalset[1]);
                                    }
                                }                                
                                break;
                            case "Title":
                                address.Title = source.GetString(i);
                                break;
                            case "Name1":
                                address.Name1 = source.GetString(i);
                                break;
                            case "Name2":
                                address.Name2 = source.GetString(i);
                                break;
                            case "Street":
                                address.Street = source.GetString(i);
                                break;
                            case "StreetNo":
                                address.StreetNo = source.GetString(i);
                                break;
                            case "Zipcode":
                                address.PostalCode = source.GetString(i);
                                break;
                            case "City":
                                address.Location = source.GetString(i);
                                break;
                            case "ZipcodePOBox":
                                address.PostalCodePOBox = source.GetString(i);
                                break;
                            case "POBox":
                                address.POBox = source.GetString(i);
                                break;
                            case "County":
                                address.CountyCode = source.GetString(i);
                                break;
                            case "Country":
                                address.CountryCode = source.GetString(i);
                                break;
                            case "CreatedOn":
                                address.CreatedOn = source.GetDateTime(i);
                                break;
                            case "ModifiedOn":
                                address.ModifiedOn = source.GetDateTime(i);
                                break;
                            case "Source":
                                address.Source = source.GetString(i);
                                break;
                            case "IsDefault":
                                address.IsDefault = source.GetBoolean(i);
                                break;
                            case "Type":
                                // Enum.Parse of the stored member name throws for a name not
                                // defined in belravelAddressTypes, and this method has no catch,
                                // so the exception goes to the caller.
                                address.Type = (belravelAddressTypes)Enum.Parse(typeof(belravelAddressTypes), source.GetString(i));
                                break;
                        }
                    }                    
                    lstAddresses.Add(address);
                }

                // kontakte
                AddContacts(lstAddresses);
            }
            // By this point AddContacts has attached the contacts and communications of every
            // address in the list.
            source.Close();

            return lstAddresses;
        }

        /// <summary>
        /// Fügt einer Liste von Adressen bei denen nur belravelAddress.DatabaseID zusätzlich die Kontakte hinzu.
        /// </summary>
        /// <param name="lstAddresses">Liste von Adressstrukturen.</param>
        private void AddContacts(List<belravelAddress> lstAddresses)
        {
            // überhaupt einträge gar gefunden bzw. keine einträge
            if (lstAddresses != null && lstAddresses.Count > 0)
            {
                // stelle assoziiertes dictionary auf um auf diese zugreifen zu können                
                Dictionary<int, belravelAddress> dctAddresses = new Dictionary<int, belravelAddress>();

                // erzeuge where condition                
                SQLiteCommand contactcmd = new SQLiteCommand();

                // IDs 3 and 7 produce "AddressID IN (3,7)". The values are ints formatted with
                // ToString, placed directly into the SQL instead of being bound as parameters.
                string where = "";
                foreach (belravelAddress Address in lstAddresses)
                {
                    if (!where.Equals(""))
                        where += ",";
                    where += Address.DatabaseID.ToString();

                    // The dictionary lets each contact row find its address by ID. When the list
                    // comes from GetAddressList the IDs are primary keys, so Add sees no
                    // duplicates.
                    dctAddresses.Add(Address.DatabaseID, Address);
                }

                
                contactcmd.CommandText = "SELECT * FROM Contacts WHERE AddressID IN (" + where + ")";
                // The connection is assigned without Open, and the query runs while
                // GetAddressList's reader on the same connection is still open.
                contactcmd.Connection = dbConnection;


                using (SQLiteDataReader contactsource = contactcmd.ExecuteReader())
                {
                    if (contactsource.HasRows)
                    {
                        // Only contacts that were attached without error are collected here and
                        // passed on to load their communications.
                        List<belravelContact> lstContacts = new List<belravelContact>();
                        while (contactsource.Read())
                        {
                            belravelContact contact = new belravelContact();
                            try
                            {
                                // addressID des kontakts
                                int addressID = 0;

                                // addressID starts at 0, so a row without the AddressID column
                                // looks up key 0, which is not in the dictionary, and goes to the
                                // catch.
                                for (int i = 0; i < contactsource.FieldCount; i++)
                                {
                                    switch (contactsource.GetName(i))
                                    {
                                        case "ContactID":
                                            contact.DatabaseID = contactsource.GetInt32(i);
                                            break;
                                        case "Type":
                                            // Enum.Parse throws for an unknown stored name, which
                                            // sends the row to the catch.
                                            contact.Type = (belravelContactTypes)Enum.Parse(typeof(belravelContactTypes), contactsource.GetString(i));
                                            break;
                                        case "Title":
                                            contact.Title = contactsource.GetString(i);
                                            break;
                                        case "Firstname":
                                            contact.Firstname = contactsource.GetString(i);
                                            break;
                                        case "Lastname":
                                            contact.Lastname = contactsource.GetString(i);
                                            break;
                                        case "PrintTitle":
                                            contact.PrintTitle = contactsource.GetString(i);
                                            break;
                                        case "AddressID":
                                            addressID = contactsource.GetInt32(i);
                                            break;
                                    }
                                }

                                // füge jeweiligen kontakt der adresszugehörigen struktur hinzu
                                dctAddresses[addressID].AddContact(contact);
                                // This runs after AddContact, so a KeyNotFoundException from the
                                // dictionary lookup skips it and the contact is not queued for
                                // communications.
                                lstContacts.Add(contact);
                            }
                            catch (Exception)
                            {
                                // Any exception while reading or attaching this row ends here: the
                                // contact is neither attached nor queued, Delete is called on the
                                // object, and the loop continues with the next row.
                                contact.Delete();
                            }
                        }

                        // zusatzkommunikation für kontakte laden
                        AddContactCommunications(lstContacts);
                    }                    
                }
            }
        }

        /// <summary>
        /// Fügt einer Liste von Kontaktstrukturen die Kommunikationen hinzu.
        /// </summary>
        /// <param name="lstContacts">Liste von belravelContact-Strukturen.</param>
        private void AddContactCommunications(List<belravelContact> lstContacts)
        {
            // überhaupt einträge gar gefunden bzw. keine einträge
            if (lstContacts != null && lstContacts.Count > 0)
            {
                // stelle assoziiertes dictionary auf um auf diese zugreifen zu können                
                Dictionary<int, belravelContact> dctContacts = new Dictionary<int, belravelContact>();

                // erzeuge where condition                
                SQLiteCommand communicationcmd = new SQLiteCommand();

                string where = "";
                foreach (belravelContact Contact in lstContacts)
                {
                    if (!where.Equals(""))
                        where += ",";
                    where += Contact.DatabaseID.ToString();

                    // Same pattern as AddContacts, keyed by ContactID, so each communication row
                    // can find its contact in one pass.
                    dctContacts.Add(Contact.DatabaseID, Contact);
                }

                
                // Contact IDs 4 and 11 produce "ContactID IN (4,11)", again with the ints written
                // directly into the SQL text.
                communicationcmd.CommandText = "SELECT * FROM ContactCommunications WHERE ContactID IN (" + where + ")";
                communicationcmd.Connection = dbConnection;


                using (SQLiteDataReader commsource = communicationcmd.ExecuteReader())
                {
                    if (commsource.HasRows)
                    {
                        while (commsource.Read())
                        {                                                        
                            belravelCommunication comm = new belravelCommunication();
                            try
                            {
                                // contactID
                                int contactID = 0;                                

                                for (int i = 0; i < commsource.FieldCount; i++)
                                {
                                    switch (commsource.GetName(i))
                                    {
                                        case "CommunicationID":
                                            comm.DatabaseID = commsource.GetInt32(i);
                                            break;
                                        case "ContactID":
                                            contactID = commsource.GetInt32(i);
                                            break;
                                        case "Type":
                                            // The 1.1 migration added Type with DEFAULT '', so
                                            // rows that existed before the upgrade hold ''.
                                            // Enum.Parse("") throws ArgumentException, so such
                                            // communications go to the catch and are not attached.
                                            comm.Type = (belravelComTypes)Enum.Parse(typeof(belravelComTypes), commsource.GetString(i));
                                            break;
                                        case "Value":
                                            comm.Value = commsource.GetString(i);
                                            break;
                                    }
                                }

                                // füge jeweilige kommunikation dem zugehörigen kontakt hinzu
                                dctContacts[contactID].AddCommunication(comm);
                            }
                            catch (Exception)
                            {
                                // A communication that failed to read or attach is left off every
                                // contact, and Delete is called on the object.
                                comm.Delete();
                            }
                        }
                    }                    
                }
            }
        }
        #endregion

        #region Vendor & Addresses
        /// <summary>
        /// Legt für mehrere Hersteller-IDs (Manufacturer ID) die Typen der zuzuweisenden Adresse (Customer-Service, Sales, etc.) fest.
        /// </summary>
        /// <param name="VendorAndAddressType">Das Dictionary der Hersteller ihren Adresstypen.</param>
        /// <returns>Erfolgreich oder nicht erfolgreich.</returns>
        public bool SetVendorCommunication(Dictionary<string, belravelAddressTypes> VendorAndAddressType)
        {
            dbConnection.Open();

            // One transaction covers every vendor in the dictionary, so a failure for one undoes
            // all of them.
            SQLiteTransaction dbTransaction = dbConnection.BeginTransaction();

            try
            {
                foreach (KeyValuePair<string, belravelAddressTypes> Pair in VendorAndAddressType)
                {
                    // The update is tried first; it stamps ModifiedOn with the current local time
                    // and leaves CreatedOn as it was.
                    SQLiteCommand cmd = new SQLiteCommand("UPDATE VendorCommunication SET AddressType=:addresstype,ModifiedOn=:dtnow WHERE ManufacturerID=:manufacturerid", dbTransaction);
                    cmd.Parameters.AddWithValue("addresstype", Enum.GetName(typeof(belravelAddressTypes), Pair.Value));
                    cmd.Parameters.AddWithValue("dtnow", DateTime.Now);
                    cmd.Parameters.AddWithValue("manufacturerid", Pair.Key);

                    // Zero changed rows means the vendor is new. The INSERT binds the same dtnow
                    // value to CreatedOn and leaves ModifiedOn NULL.
                    if (cmd.ExecuteNonQuery() == 0)
                    {
                        cmd.CommandText = "INSERT INTO VendorCommunication (ManufacturerID,AddressType,CreatedOn) VALUES (:manufacturerid,:addresstype,:dtnow)";
                        cmd.ExecuteNonQuery();
                    }
                }

                dbTransaction.Commit();

                return true;
            }
            catch
            {
                // Any exception rolls back every pair of this call, and the method returns false.
                dbTransaction.Rollback();

                return false;
            }
        }

        /// <summary>
        ///  Legt für die Hersteller-ID (Manufacturer ID) den Typ der zuzuweisenden Adresse (Customer-Service, Sales, etc.) fest.
        /// </summary>
        /// <param name="VendorID">Hersteller-ID.</param>
        /// <param name="AddressType">Zu setzender Adress-Typ.</param>
        /// <returns></returns>
        public bool SetVendorCommunication(string VendorID, belravelAddressTypes AddressType)
        {
            Dictionary<string, belravelAddressTypes> comm = new Dictionary<string, belravelAddressTypes>();
            // A single pair goes through the batch path, so it also runs inside a transaction.
            comm.Add(VendorID, AddressType);
            return SetVendorCommunication(comm);
        }

        /// <summary>
        /// Ermittelt den Kommunikationstypen für den angegebenen Datanorm-Hersteller-ID.
        /// </summary>
        /// <param name="VendorID">Hersteller-ID.</param>
        /// <returns>Ein belravelVendorCommunication-struktur, das Hersteller-ID sowie Kommunikationstyp beinhaltet (bei Null muss aufgefangen werden).</returns>
        public belravelVendorCommunication GetVendorCommunication(string VendorID)
        {
            dbConnection.Open();
            belravelVendorCommunication returnvalue = null;

            // ManufacturerID is the primary key of VendorCommunication, so at most one row can
            // match.
            SQLiteCommand cmd = new SQLiteCommand("SELECT * FROM VendorCommunication WHERE ManufacturerID=:manufacturerid", dbConnection);
            cmd.Parameters.AddWithValue("manufacturerid", VendorID);
            using (SQLiteDataReader reader = cmd.ExecuteReader())
            {
                if (reader.HasRows)
                {
                    reader.Read();
                    // AddressType is stored as the enum member name and parsed back here; an
                    // unknown name throws out of this method. The ID and the parsed type are
                    // passed to the belravelVendorCommunication constructor.
                    returnvalue = new belravelVendorCommunication(reader["ManufacturerID"].ToString(), (belravelAddressTypes)Enum.Parse(typeof(belravelAddressTypes), reader["AddressType"].ToString()));
                    // The reader is closed explicitly before returning, and the using block
                    // disposes it again on exit.
                    reader.Close();                
                    return returnvalue;
                }
                else
                    return returnvalue;
            }
        }
        #endregion

        /// <summary>
        /// Führt notwendige Datenbankupdates aus.
        /// </summary>
        /// <param name="DatabaseVersion">Aktuelle, vorhandene Datenbankversion.</param>
        /// <returns>Erfolgreich oder nicht erfolgreich.</returns>
        private bool UpdateToActualVersion(double DatabaseVersion)
        {
            // ********************
            // VERSION 1
            // ********************
            if (DatabaseVersion < 1)
            {
                // Every block compares against the original DatabaseVersion, which this method
                // never changes. A new file (0) therefore runs all three blocks in order: it
                // creates the tables and stores "1.0", adds Type and stores "1.1", then adds
                // PrintTitle and stores "1.3".
                dbConnection.Open();
                // SQLite does not enforce the declared NVARCHAR lengths, so Type can hold enum
                // member names longer than two characters.
                string sql1 = "CREATE TABLE [Addresses] (\n" + 
                            "[AddressID] INTEGER  NOT NULL PRIMARY KEY AUTOINCREMENT,\n" + 
                            "[Type] NVARCHAR(2)  NOT NULL,\n" + 
                            "[AddressNumber] NVARCHAR(255)  NULL,\n" + 
                            "[SpecialAddressNumbers] TEXT  NULL,\n" + 
                            "[Title] NVARCHAR(255)  NULL,\n" + 
                            "[Name1] NVARCHAR(255)  NULL,\n" + 
                            "[Name2] NVARCHAR(255)  NULL,\n" + 
                            "[Street] NVARCHAR(255)  NULL,\n" + 
                            "[StreetNo] NVARCHAR(50)  NULL,\n" + 
                            "[Zipcode] NVARCHAR(50)  NULL,\n" + 
                            "[City] NVARCHAR(255)  NULL,\n" + 
                            "[ZipcodePOBox] NVARCHAR(50)  NULL,\n" + 
                            "[POBox] NVARCHAR(255)  NULL,\n" + 
                            "[County] NVARCHAR(50)  NULL,\n" + 
                            "[Country] NVARCHAR(50)  NULL,\n" + 
                            "[CreatedOn] DATETIME  NULL,\n" + 
                            "[ModifiedOn] DATETIME  NULL,\n" + 
                            "[Source] NVARCHAR(50)  NULL,\n" + 
                            "[IsDefault] BOOLEAN DEFAULT 'false' NOT NULL\n" +
                            ")";
                SQLiteCommand addressescmd = new SQLiteCommand(sql1, dbConnection);
                addressescmd.ExecuteNonQuery();

                string sql2 = "CREATE TABLE [Contacts] (\n" +
                            "[ContactID] INTEGER  NOT NULL PRIMARY KEY AUTOINCREMENT,\n" +
                            "[AddressID] INTEGER  NOT NULL REFERENCES Addresses(AddressID) ON UPDATE CASCADE ON DELETE CASCADE,\n" +
                            "[Type] NVARCHAR(2)  NOT NULL,\n" +
                            "[Title] NVARCHAR(255)  NULL,\n" +
                            "[Firstname] NVARCHAR(255)  NULL,\n" +
                            "[Lastname] NVARCHAR(255)  NULL,\n" +                            
                            "[CreatedOn] DATETIME  NULL,\n" +
                            "[ModifiedOn] DATETIME  NULL\n" +
                            ")";

                SQLiteCommand contactscmd = new SQLiteCommand(sql2, dbConnection);
                contactscmd.ExecuteNonQuery();

                // ContactCommunications is created without a Type column; the 1.1 block adds it,
                // and CreateAddresses writes it, so inserts must wait until migration is complete.
                string sql3 = "CREATE TABLE [ContactCommunications] (\n" +
                            "[CommunicationID] INTEGER  NOT NULL PRIMARY KEY AUTOINCREMENT,\n" +
                            "[ContactID] INTEGER  NOT NULL REFERENCES Contacts(ContactID) ON UPDATE CASCADE ON DELETE CASCADE,\n" +
                            "[Value] NVARCHAR(255)  NULL\n" +
                            ")";

                SQLiteCommand communicationscmd = new SQLiteCommand(sql3, dbConnection);
                communicationscmd.ExecuteNonQuery();

                // The composite primary key (Variable, Namespace) is what makes the update in
                // SetConfig and ResetConfig hit at most one row.
                string sql4 = "CREATE TABLE [Configuration] (\n" +
                            "[Variable] NVARCHAR(50)  NOT NULL,\n" +
                            "[Namespace] NVARCHAR(50)  NOT NULL,\n" +
                            "[Value] TEXT  NULL,\n" +
                            "[DefaultValue] TEXT  NULL,\n" +
                            "[Description] TEXT  NULL,\n" +
                            "PRIMARY KEY ([Variable],[Namespace])\n" +
                            ")";

                // The constructor tells an initialized file from a new one by whether this table
                // exists, and the SetConfig call below writes the first version row into it.
                SQLiteCommand configurationcmd = new SQLiteCommand(sql4, dbConnection);
                configurationcmd.ExecuteNonQuery();

                string sql5 = "CREATE TABLE [HeaderTexts] (\n" +
                            "[ID] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,\n" +
                            "[TextID] NVARCHAR(5)  NOT NULL,\n" +
                            "[Language] NVARCHAR(2)  NOT NULL,\n" +
                            "[Text] TEXT  NULL,\n" +
                            "[Name] NVARCHAR(255)  NULL,\n" +
                            "[CreatedOn] DATETIME  NULL,\n" +
                            "[ModifiedOn] DATETIME  NULL\n" +
                            ")";

                SQLiteCommand headertextscmd = new SQLiteCommand(sql5, dbConnection);
                headertextscmd.ExecuteNonQuery();

                // ManufacturerID as primary key gives one row per vendor, which the
                // update-then-insert in SetVendorCommunication and the single read in
                // GetVendorCommunication rely on.
                string sql6 = "CREATE TABLE [VendorCommunication] (\n" +
                    "[ManufacturerID] NVARCHAR(20)  PRIMARY KEY NOT NULL,\n" +
                    "[AddressType] NVARCHAR(2) NOT NULL,\n" +
                    "[CreatedOn] DATETIME  NULL,\n" +
                    "[ModifiedOn] DATETIME  NULL\n" +
                    ")";

                SQLiteCommand vendorcommunicationcmd = new SQLiteCommand(sql6, dbConnection);
                // After this, the five-argument SetConfig stores "1.0" with a description; the
                // constructor parses that text back with the invariant culture.
                vendorcommunicationcmd.ExecuteNonQuery();

                // neue datenbankversion eintragen
                SetConfig("DatabaseVersion", "Internal", "1.0", "", "Actual database version. Help to initialize automatic datastructure-updates if needed.");
            }

            // ********************
            // VERSION 1.1
            // ********************
            if (DatabaseVersion < 1.1)
            {
                // SQLite accepts ADD COLUMN with NOT NULL only when a non-null default is given,
                // hence DEFAULT '', which existing rows receive.
                dbConnection.Open();
                string sql1 = "ALTER TABLE [ContactCommunications]\n" +
                            "ADD COLUMN [Type] NVARCHAR(20) DEFAULT '' NOT NULL";
                SQLiteCommand communicationtypecmd = new SQLiteCommand(sql1, dbConnection);
                communicationtypecmd.ExecuteNonQuery();

                SetConfig("DatabaseVersion", "Internal", "1.1", "", "Actual database version. Help to initialize automatic datastructure-updates if needed.");
            }

            // ********************
            // VERSION 1.3
            // ********************
            if (DatabaseVersion < 1.3)
            {
                // The stored version decides the path: "1.1" fails the check below and only adds
                // the PrintTitle column, while a stored value between 1.1 and 1.3 rebuilds
                // Contacts.
                dbConnection.Open();
                string sql1;
                // The rebuild copies with INSERT ... SELECT *, which works only if the existing
                // Contacts table has exactly the nine columns of C_backup in the same order.
                // Foreign keys are switched off so that dropping Contacts does not cascade deletes
                // into ContactCommunications.
                if (DatabaseVersion > 1.1)
                {
                    // DB-Version 1.2 gibt es nicht aufgrund von falscher Versionierung

                    // backup-tabelle anlegen und kontakte umkopieren
                    sql1 = "PRAGMA foreign_keys = OFF;\nCREATE TABLE [C_backup] (\n" +
                        "[ContactID] INTEGER  NOT NULL PRIMARY KEY AUTOINCREMENT,\n" +
                        "[AddressID] INTEGER  NOT NULL REFERENCES Addresses(AddressID) ON UPDATE CASCADE ON DELETE CASCADE,\n" +
                        "[Type] NVARCHAR(2)  NOT NULL,\n" +
                        "[Title] NVARCHAR(255)  NULL,\n" +
                        "[Firstname] NVARCHAR(255)  NULL,\n" +
                        "[Lastname] NVARCHAR(255)  NULL,\n" +
                        "[CreatedOn] DATETIME  NULL,\n" +
                        "[ModifiedOn] DATETIME  NULL,\n" +
                        "[PrintTitle] NVARCHAR(50) DEFAULT '');\n" +
                        "INSERT INTO [c_backup] SELECT * FROM [contacts];\n" +
                        "DROP TABLE [contacts];" +
                        "ALTER TABLE C_backup RENAME TO [contacts];PRAGMA foreign_keys = ON;";
                    // The script runs as one command with statements separated by semicolons;
                    // SQLite compares table names case-insensitively, so [c_backup] and [contacts]
                    // refer to C_backup and Contacts.
                    SQLiteCommand cmdsql1 = new SQLiteCommand(sql1, dbConnection);
                    cmdsql1.ExecuteNonQuery();
                }
                else
                {
                    // spalte PrintTitle ergänzen
                    sql1 = "ALTER TABLE [Contacts]\n" +
                        "ADD COLUMN [PrintTitle] NVARCHAR(50) DEFAULT ''";
                    // Existing contacts receive the default '' for PrintTitle, so reading them
                    // back with GetString does not meet NULL.
                    SQLiteCommand cmd = new SQLiteCommand(sql1, dbConnection);
                    cmd.ExecuteNonQuery();

                }
                // Storing "1.3" means the next construction parses 1.3 and skips all three blocks.
                SetConfig("DatabaseVersion", "Internal", "1.3", "", "Actual database version. Help to initialize automatic datastructure-updates if needed.");
            }

            // true is returned whenever no statement threw; the constructor ignores the result.
            return true;
        }
    }
}
