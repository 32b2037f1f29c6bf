/*
 * Keeps a per-user SQLite database in one shared connection field. It holds addresses with their
 * contacts and communication entries, configuration variables grouped by namespace, and links from
 * vendor IDs to address types. The constructor must run first: it creates the file if needed,
 * opens the connection, enables foreign keys, reads the stored schema version, runs the upgrade
 * steps and then moves rows over from an older header database. Address reads pass through
 * GetAddressList, which fills address headers and then calls AddContacts, which in turn calls
 * AddContactCommunications, so one lookup issues up to three SELECTs. Upserts and batch inserts
 * run inside a transaction that is committed only at the end.
 */
using System;
using System.IO;
using System.Data;
using System.Linq;
using Devart.Data.SQLite;
using System.Collections.Generic;
using Torrilix.Utilities.BRITETEC;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    /// <summary>
    /// Every method works on the connection held in dbConnection. The constructor opens it and
    /// Disconnect closes it.
    /// </summary>
    public class belravelUserDatabase
    {
        private SQLiteConnection dbConnection;
        /// <summary>
        /// This is a fixed location under the current user's roaming application data folder. The
        /// constructor creates the file here when it is missing.
        /// </summary>
        private string DatabasePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\torrilix\\BELRAVEL\\database.db3";

        /// <summary>
        /// Constructor, Creates the database if not exists
        /// </summary>
        public belravelUserDatabase()
        {
            //If database doesnt exist - create it
            if (File.Exists(DatabasePath) == false)
                SQLiteConnection.CreateFile(DatabasePath);

            //Connect to database
            SQLiteConnectionStringBuilder builder = new SQLiteConnectionStringBuilder();
            // Only the data source is set, so every other connection setting stays at the
            // provider's default.
            builder.Add("Data Source", DatabasePath);
            dbConnection = new SQLiteConnection(builder.ConnectionString);
            dbConnection.Open();

            //Activate foreign key support
            SQLiteCommand foreignkeys = new SQLiteCommand("PRAGMA foreign_keys = ON", dbConnection);
            foreignkeys.ExecuteNonQuery();

            //Check database version
            double DatabaseVersion = 0.0;
            // Counts tables named Configuration. A count of 0 means a new or empty file, so
            // version 0.0 makes UpdateToActualVersion build the whole schema.
            SQLiteCommand CheckCommand = new SQLiteCommand("SELECT Count(name) FROM sqlite_master WHERE type='table' and name='Configuration'", dbConnection);
            long CountTable = (long)CheckCommand.ExecuteScalar();
            if (CountTable == 0)
                DatabaseVersion = 0.0;
            else
            {
                // A Configuration table with no DatabaseVersion row yields an empty string and is
                // treated as version 1, so only the 1.1 step runs. A stored "1.1" is parsed with
                // the invariant culture and skips both steps.
                string VersionString = GetConfig("DatabaseVersion", "Internal");
                if (VersionString.Equals(string.Empty) == false)
                    DatabaseVersion = Convert.ToDouble(VersionString, System.Globalization.CultureInfo.InvariantCulture);
                else
                    DatabaseVersion = 1;
            }
            // This must run before any other query, because the reads and writes below expect the
            // current tables and columns.
            UpdateToActualVersion(DatabaseVersion);

            //Merge old header-database into this one and delete it
            if (belravelOldHeaderDatabase.Exists())
            {
                // The old file is deleted only when CreateAddresses returns true. If any insert
                // fails, that method rolls everything back and the old file is left for the next
                // start.
                if (CreateAddresses(belravelOldHeaderDatabase.ReadAddresses()))
                    belravelOldHeaderDatabase.Delete();
            }

        }

        /// <summary>
        /// Deconstructor, closes the database connection
        /// </summary>
        ~belravelUserDatabase()
        {
            // A finalizer runs on the garbage collector's thread at an unpredictable time. The
            // null check covers a constructor that threw before the connection was assigned, since
            // the finalizer still runs for such an object.
            if (dbConnection != null)
                dbConnection.Close();
        }

        /// <summary>
        /// Close the database connection
        /// </summary>
        public void Disconnect()
        {
            // Closes the shared connection. Methods that begin with Open reopen it on their next
            // call.
            dbConnection.Close();
        }

        /// <summary>
        /// Gets the configuration value of a specific variable
        /// </summary>
        /// <param name="Variable">Name of the variable</param>
        /// <param name="Namespace">Namespace the variable is in</param>
        /// <returns>string Value if the config-variable or an empty string on error</returns>
        public string GetConfig(string Variable, string Namespace)
        {
            // Opens the shared connection before the query; after Disconnect, this reopens it.
            dbConnection.Open();
            SQLiteCommand command = new SQLiteCommand("SELECT Value FROM Configuration WHERE Variable=:Variable AND Namespace=:Namespace", dbConnection);
            command.Parameters.AddWithValue("Variable", Variable);
            command.Parameters.AddWithValue("Namespace", Namespace);
            // ExecuteScalar returns null when no row matches, which becomes an empty string. A
            // stored NULL comes back as DBNull, whose ToString is also empty, so callers cannot
            // tell a missing variable from a NULL value.
            object result = command.ExecuteScalar();
            return result == null ? string.Empty : result.ToString();
        }

        /// <summary>
        /// Gets the value of a specific property and converts it to the property type
        /// </summary>
        /// <param name="Property"></param>
        /// <returns></returns>
        public object GetConfig(belravelUserDatabaseProperty Property)
        {
            // A missing variable reads as an empty string. For a double property,
            // ConvertToCodeType then fails the parse and returns null.
            string value = GetConfig(Property.Name,Property.Namespace);
            return ConvertToCodeType(Property.Type, value);
        }
        /// <summary>
        /// Turns a value into the text stored in Configuration.Value. A double such as 1.5 becomes
        /// "1.5" in the invariant culture, whatever the machine's decimal separator; strings pass
        /// through; any other type is cast to string. A failed cast, such as a boxed int for a
        /// string property or a null for a double property, is caught and returns null.
        /// </summary>
        private string ConvertToDatabaseType(Type Type, object Object)
        {
            try
            {
                if (Type == typeof(string))
                    return (string)Object;
                else if (Type == typeof(double))
                    return Convert.ToString((double)Object, System.Globalization.CultureInfo.InvariantCulture);
                else return (string)Object;
            }
            catch { return null; }
        }
        private object ConvertToCodeType(Type Type, string Object)
        {
            try
            {
                if (Type == typeof(string))
                    return Object;
                else if (Type == typeof(double))
                    return Convert.ToDouble(Object, System.Globalization.CultureInfo.InvariantCulture);
                else return Object;
            }
            catch { return null; }
        }

        /// <summary>
        /// Gets the configuration value of a specific variable in the Global namespace
        /// </summary>
        /// <param name="Variable">Name of the variable</param>
        /// <returns>string Value if the config-variable or an empty string on error</returns>
        public string GetConfig(string Variable)
        {
            // Fixes the namespace to "Global". Values kept under "Internal", such as
            // DatabaseVersion, are only reachable through the two-argument overload.
            return GetConfig(Variable, "Global");
        }

        /// <summary>
        /// Sets the configuration value of a specific variable or creates the variable if not exist in the database
        /// </summary>
        /// <param name="Variable">Name of the variable</param>
        /// <param name="Namespace">Namespace the variable is in</param>
        /// <param name="Value">New value to set in the database</param>
        /// <param name="DefaultValue">Default value to set if the variable doesnt exit in the database</param>
        /// <param name="Description">Description to save if the variable doesnt exit in the database</param>
        /// <returns>Returns true if successfully else false</returns>
        public bool SetConfig(string Variable, string Namespace, string Value, string DefaultValue, string Description)
        {
            dbConnection.Open();
            // The UPDATE and the possible INSERT share one transaction, so the row is written as a
            // unit.
            SQLiteTransaction trans = dbConnection.BeginTransaction();
            // Overwrites DefaultValue and Description as well as Value. Passing empty strings here
            // clears what an earlier call stored.
            SQLiteCommand command = new SQLiteCommand("UPDATE Configuration SET Value=:value, DefaultValue=:defaultvalue, Description=:description WHERE Variable=:variable AND Namespace=:namespace", trans);
            command.Parameters.AddWithValue("value", Value);
            command.Parameters.AddWithValue("defaultvalue", DefaultValue);
            command.Parameters.AddWithValue("description", Description);
            command.Parameters.AddWithValue("variable", Variable);
            command.Parameters.AddWithValue("namespace", Namespace);

            //If no rows where affected - properbly the variable does not exist - create a new one
            if (command.ExecuteNonQuery() == 0)
            {
                // Zero affected rows means no row has this Variable and Namespace pair. The INSERT
                // reuses the parameters already bound, and the composite primary key keeps the
                // pair unique.
                command.CommandText = "INSERT INTO Configuration (Variable,Namespace,Value,DefaultValue,Description) VALUES (:variable,:namespace,:value,:defaultvalue,:description)";
                command.ExecuteNonQuery();
            }
            trans.Commit();

            // Reaching this line returns true. An exception from either statement propagates to
            // the caller rather than producing false.
            return true;
        }

        /// <summary>
        /// Sets a specific property multiple parameters and converts the value automatically
        /// </summary>
        /// <param name="Property"></param>
        /// <param name="Value"></param>
        /// <returns>Returns true if successfully else false</returns>
        public bool SetConfig(belravelUserDatabaseProperty Property, object Value)
        {
            // A null result with a non-null input means the cast failed, so nothing is written. A
            // null input passes on as a null value.
            string value = ConvertToDatabaseType(Property.Type, Value);
            if (value == null && Value != null)
                return false;
            // Goes through the three-argument overload, so an existing row keeps its DefaultValue
            // and Description.
            return SetConfig(Property.Name, Property.Namespace, value);
        }

        /// <summary>
        /// Resets the value of a config variable to its default value
        /// </summary>
        /// <param name="Variable"></param>
        /// <param name="Namespace"></param>
        /// <returns>Returns true if variable exists else false</returns>
        public bool ResetConfig(string Variable, string Namespace)
        {
            dbConnection.Open();
            // Copies the row's own DefaultValue into Value. A row created by the three-argument
            // SetConfig has a NULL default, so resetting it sets Value to NULL.
            SQLiteCommand command = new SQLiteCommand("UPDATE Configuration SET Value=DefaultValue WHERE Variable=:variable AND Namespace=:namespace", dbConnection);
            command.Parameters.AddWithValue("variable", Variable);
            command.Parameters.AddWithValue("namespace", Namespace);
            //If no rows where affected - properbly the variable does not exist
            if (command.ExecuteNonQuery() == 0)
                return false;
            return true;
        }

        /// <summary>
        /// Sets the configuration value of a specific variable or creates the variable if not exist in the database without a defaultvalue or a description
        /// </summary>
        /// <param name="Variable">Name of the variable</param>
        /// <param name="Namespace">Namespace the variable is in</param>
        /// <param name="Value">New value to set in the database</param>
        /// <returns>Returns true if successfully else false</returns>
        public bool SetConfig(string Variable, string Namespace, string Value)
        {
            dbConnection.Open();
            SQLiteTransaction trans = dbConnection.BeginTransaction();
            // Unlike the five-argument overload, this touches only Value and leaves DefaultValue
            // and Description as they were.
            SQLiteCommand command = new SQLiteCommand("UPDATE Configuration SET Value=:value WHERE Variable=:variable AND Namespace=:namespace", trans);
            command.Parameters.AddWithValue("value", Value);
            command.Parameters.AddWithValue("variable", Variable);
            command.Parameters.AddWithValue("namespace", Namespace);

            //If no rows where affected - properbly the variable does not exist - create a new one
            if (command.ExecuteNonQuery() == 0)
            {
                // A new row gets NULL for DefaultValue and Description, which the Configuration
                // schema allows.
                command.CommandText = "INSERT INTO Configuration (Variable,Namespace,Value) VALUES (:variable,:namespace,:value)";
                command.ExecuteNonQuery();
            }
            trans.Commit();
            return true;
        }

        /// <summary>
        /// Get a address by address number returns null if address is not in the database
        /// </summary>
        /// <param name="AddressNumber"></param>
        /// <returns>Returns a belravelAddress if found in the database else null</returns>
        public belravelAddress GetAddress(string AddressNumber, belravelAddressTypes AddressType)
        {
            dbConnection.Open();
            // Type is matched by enum member name, because that is how CreateAddresses stores it.
            // LIMIT 1 picks one row when several addresses share the same number and type.
            SQLiteCommand command = new SQLiteCommand("SELECT AddressID FROM Addresses WHERE AddressNumber=:number AND Type=:type LIMIT 1", dbConnection);
            command.Parameters.AddWithValue("number", AddressNumber);
            command.Parameters.AddWithValue("type", Enum.GetName(typeof(belravelAddressTypes), AddressType));

            // ExecuteScalar gives null when nothing matches, and Convert.ToInt32(null) is 0.
            // AUTOINCREMENT keys start at 1, so 0 means not found.
            int AddressID = Convert.ToInt32(command.ExecuteScalar());
            if (AddressID > 0)
            {
                // Looks the ID up again through GetFullAddress, which runs further queries to load
                // the complete record with its contacts and communications.
                return GetFullAddress(AddressID);
            }
            return null;
        }

        /// <summary>
        /// Gets a address by database id and returns null if address is not in the database
        /// </summary>
        /// <param name="DatabaseID">DatabaseID</param>
        /// <returns>Returns a belravelAddress if found in the database else null</returns>
        public belravelAddress GetAddress(int DatabaseID)
        {
            // No separate existence check is needed, because GetFullAddress returns null when the
            // ID has no row.
            return GetFullAddress(DatabaseID);
        }

        /// <summary>
        /// Gets the last edited default address of a spcific AddressType
        /// </summary>
        /// <param name="AddressType"></param>
        /// <returns>null if non exists</returns>
        public belravelAddress GetDefaultAddress(belravelAddressTypes AddressType)
        {
            dbConnection.Open();
            // Among addresses of this type flagged IsDefault, the one with the newest ModifiedOn
            // wins. With two defaults, only the most recently edited one is returned.
            SQLiteCommand command = new SQLiteCommand("SELECT AddressID FROM Addresses WHERE Type=:type AND IsDefault=1 ORDER BY ModifiedOn DESC LIMIT 1", dbConnection);
            command.Parameters.AddWithValue("type", Enum.GetName(typeof(belravelAddressTypes), AddressType));

            // Same not-found rule as GetAddress: no matching row gives 0, and the method returns
            // null.
            int AddressID = Convert.ToInt32(command.ExecuteScalar());
            if (AddressID > 0)
            {
                return GetFullAddress(AddressID);
            }
            return null;
        }

        /// <summary>
        /// Deletes a address from the database -> all contacts and communciations are also deleted by delete cascade function
        /// </summary>
        /// <param name="AddressID"></param>
        /// <returns></returns>
        public bool DeleteAddress(int AddressID)
        {
            try
            {
                dbConnection.Open();
                SQLiteCommand command = new SQLiteCommand("DELETE FROM Addresses WHERE AddressID=:id", dbConnection);
                command.Parameters.AddWithValue("id", AddressID);
                command.ExecuteNonQuery();
                // True means no exception occurred, not that a row existed. An unknown ID deletes
                // nothing and still returns true.
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Deletes a belravelAddress from the database. Needs a databaseid.
        /// </summary>
        /// <param name="Address"></param>
        /// <returns></returns>
        public bool DeleteAddress(belravelAddress Address)
        {
            // DatabaseID is 0 on an address that was neither inserted by CreateAddresses nor read
            // from the table, so there is no row to delete.
            if (Address.DatabaseID == 0) return false;
            return DeleteAddress(Address.DatabaseID);
        }

        /// <summary>
        /// Inserts a specific address with its contacts and communications
        /// </summary>
        /// <param name="Address"></param>
        public bool CreateAddress(belravelAddress Address)
        {
            List<belravelAddress> lstAddresses = new List<belravelAddress>();
            lstAddresses.Add(Address);
            // Wraps the single address in a list, so it gets the same transaction and rollback
            // handling as a batch.
            return CreateAddresses(lstAddresses);
        }

        /// <summary>
        /// Inserts all addresses of the list with their contacts and communications
        /// </summary>
        /// <param name="Addresses"></param>
        /// <returns>Restult</returns>
        public bool CreateAddresses(List<belravelAddress> Addresses)
        {
            dbConnection.Open();
            // One transaction covers every address, contact and communication in the list. Any
            // exception rolls back all inserts made so far, and the method returns false.
            SQLiteTransaction trans = dbConnection.BeginTransaction();
            try
            {
                // The address command and its parameters are built once. The loop below only
                // reassigns parameter values before each execute.
                SQLiteCommand AddressCommand = new SQLiteCommand("INSERT INTO Addresses (`Type`,`AddressNumber`,`SpecialAddressNumbers`,`Title`,`Name1`,`Name2`,`Street`,`StreetNo`,`Zipcode`,`City`,`ZipcodePOBox`,`POBox`,`County`,`Country`,`CreatedOn`,`ModifiedOn`,`Source`,`IsDefault`) VALUES (:type,:number,:specialnumbers,:title,:name1,:name2,:street,:streetno,:zipcode,:city,:zipbox,:box,:county,:country,:created,:modified,:source,:isdefault)", trans);
                SQLiteParameter AddressParameterType = new SQLiteParameter("type");
                SQLiteParameter AddressParameterNumber = new SQLiteParameter("number");
                SQLiteParameter AddressParameterSpecialNumber = new SQLiteParameter("specialnumbers");
                SQLiteParameter AddressParameterTitle = new SQLiteParameter("title");
                SQLiteParameter AddressParameterName1 = new SQLiteParameter("name1");
                SQLiteParameter AddressParameterName2 = new SQLiteParameter("name2");
                SQLiteParameter AddressParameterStreet = new SQLiteParameter("street");
                SQLiteParameter AddressParameterStreetNo = new SQLiteParameter("streetno");
                SQLiteParameter AddressParameterZipcode = new SQLiteParameter("zipcode");
                SQLiteParameter AddressParameterCity = new SQLiteParameter("city");
                SQLiteParameter AddressParameterZipcodePOBox = new SQLiteParameter("zipbox");
                SQLiteParameter AddressParameterPOBox = new SQLiteParameter("box");
                SQLiteParameter AddressParameterCounty = new SQLiteParameter("county");
                SQLiteParameter AddressParameterCountry = new SQLiteParameter("country");
                SQLiteParameter AddressParameterCreated = new SQLiteParameter("created");
                SQLiteParameter AddressParameterModified = new SQLiteParameter("modified");
                SQLiteParameter AddressParameterSource = new SQLiteParameter("source");
                SQLiteParameter AddressParameterIsDefault = new SQLiteParameter("isdefault");
                AddressCommand.Parameters.Add(AddressParameterType);
                AddressCommand.Parameters.Add(AddressParameterNumber);
                AddressCommand.Parameters.Add(AddressParameterSpecialNumber);
                AddressCommand.Parameters.Add(AddressParameterTitle);
                AddressCommand.Parameters.Add(AddressParameterName1);
                AddressCommand.Parameters.Add(AddressParameterName2);
                AddressCommand.Parameters.Add(AddressParameterStreet);
                AddressCommand.Parameters.Add(AddressParameterStreetNo);
                AddressCommand.Parameters.Add(AddressParameterZipcode);
                AddressCommand.Parameters.Add(AddressParameterCity);
                AddressCommand.Parameters.Add(AddressParameterZipcodePOBox);
                AddressCommand.Parameters.Add(AddressParameterPOBox);
                AddressCommand.Parameters.Add(AddressParameterCounty);
                AddressCommand.Parameters.Add(AddressParameterCountry);
                AddressCommand.Parameters.Add(AddressParameterCreated);
                AddressCommand.Parameters.Add(AddressParameterModified);
                AddressCommand.Parameters.Add(AddressParameterSource);
                AddressCommand.Parameters.Add(AddressParameterIsDefault);

                foreach (belravelAddress Address in Addresses)
                {
                    // Stored as the enum member's name, the form that GetAddressList parses back
                    // with Enum.Parse.
                    AddressParameterType.Value = Enum.GetName(typeof(belravelAddressTypes), Address.Type);
                    AddressParameterNumber.Value = Address.AddressNumber;
                    // Serializes the special numbers as key|value lines joined by CRLF. For
                    // example, the pairs A→1 and B→2 become "A|1\r\nB|2", and an empty collection
                    // stores an empty string.
                    string SpecialAddressNumbers = "";
                    foreach (KeyValuePair<string, string> SpecialAddressNumber in Address.SpecialAddressNumbers)
                    {
                        if (SpecialAddressNumbers.Equals("") == false) SpecialAddressNumbers += "\r\n";
                        SpecialAddressNumbers += SpecialAddressNumber.Key + "|" + SpecialAddressNumber.Value;
                    }
                    AddressParameterSpecialNumber.Value = SpecialAddressNumbers;
                    AddressParameterTitle.Value = Address.Title;
                    AddressParameterName1.Value = Address.Name1;
                    AddressParameterName2.Value = Address.Name2;
                    AddressParameterStreet.Value = Address.Street;
                    AddressParameterStreetNo.Value = Address.StreetNo;
                    AddressParameterZipcode.Value = Address.PostalCode;
                    AddressParameterCity.Value = Address.Location;
                    AddressParameterZipcodePOBox.Value = Address.PostalCodePOBox;
                    AddressParameterPOBox.Value = Address.POBox;
                    AddressParameterCounty.Value = Address.CountyCode;
                    AddressParameterCountry.Value = Address.CountryCode;
                    AddressParameterCreated.Value = Address.CreatedOn;
                    AddressParameterModified.Value = Address.ModifiedOn;
                    AddressParameterSource.Value = Address.Source;
                    AddressParameterIsDefault.Value = Address.IsDefault;

                    AddressCommand.ExecuteNonQuery();

                    // InsertID is the rowid of the address just inserted. It becomes the object's
                    // DatabaseID and the AddressID foreign key of its contacts, and it is written
                    // to the object before the commit.
                    long InsertedAddressID = AddressCommand.InsertID;
                    Address.DatabaseID = (int)InsertedAddressID;

                    // Built once per address, so all contacts of that address reuse one command.
                    SQLiteCommand ContactCommand = new SQLiteCommand("INSERT INTO Contacts (`AddressID`,`Type`,`Title`,`Firstname`,`Lastname`) VALUES (:addressid,:type,:title,:firstname,:lastname)", trans);
                    SQLiteParameter ContactAddressId = new SQLiteParameter("addressid");
                    SQLiteParameter ContactParameterType = new SQLiteParameter("type");
                    SQLiteParameter ContactParameterTitle = new SQLiteParameter("title");
                    SQLiteParameter ContactParameterFirstname = new SQLiteParameter("firstname");
                    SQLiteParameter ContactParameterLastname = new SQLiteParameter("lastname");
                    ContactCommand.Parameters.Add(ContactAddressId);
                    ContactCommand.Parameters.Add(ContactParameterType);
                    ContactCommand.Parameters.Add(ContactParameterTitle);
                    ContactCommand.Parameters.Add(ContactParameterFirstname);
                    ContactCommand.Parameters.Add(ContactParameterLastname);

                    foreach (belravelContact sContact in Address.Contacts)
                    {
                        // Every contact in this loop points at the address inserted just above.
                        ContactAddressId.Value = InsertedAddressID;
                        ContactParameterType.Value = Enum.GetName(typeof(belravelContactTypes), sContact.Type);
                        ContactParameterTitle.Value = sContact.Title;
                        ContactParameterFirstname.Value = sContact.Firstname;
                        ContactParameterLastname.Value = sContact.Lastname;
                        ContactCommand.ExecuteNonQuery();

                        // This contact's rowid becomes the ContactID of its communications. The
                        // contact object itself is not given this ID.
                        long InsertedContactID = ContactCommand.InsertID;

                        // Rebuilt for each contact, with the contact ID rebound on every
                        // communication.
                        SQLiteCommand CommunicationCommand = new SQLiteCommand("INSERT INTO ContactCommunications (`ContactID`,`Type`,`Value`) VALUES (:contactid,:type,:value)", trans);
                        SQLiteParameter CommunicationContactID = new SQLiteParameter("contactid");
                        SQLiteParameter CommunicationType = new SQLiteParameter("type");
                        SQLiteParameter CommunicationValue = new SQLiteParameter("value");
                        CommunicationCommand.Parameters.Add(CommunicationContactID);
                        CommunicationCommand.Parameters.Add(CommunicationType);
                        CommunicationCommand.Parameters.Add(CommunicationValue);
                        foreach (belravelCommunication sCommunication in sContact.Communications)
                        {
                            CommunicationContactID.Value = InsertedContactID;
                            // The communication type is stored by enum member name, matching how
                            // AddContactCommunications parses it.
                            CommunicationType.Value = Enum.GetName(typeof(belravelComTypes), sCommunication.Type);
                            CommunicationValue.Value = sCommunication.Value;

                            CommunicationCommand.ExecuteNonQuery();
                        }
                    }
                }
                // The commit happens only after every row of every address has been inserted.
                trans.Commit();
                return true;
            }
            catch
            {
                // Undoes every insert of this call, including rows for addresses that had already
                // succeeded in the loop.
                trans.Rollback();
                return false;
            }
        }

        /// <summary>
        /// Gets  a full address based on internal address id (from getaddress for example)
        /// </summary>
        /// <param name="AddressID"></param>
        /// <returns>Returns a belravelAddress object if found else null</returns>
        public belravelAddress GetFullAddress(int AddressID)
        {
            List<int> AddressIDs = new List<int>();
            AddressIDs.Add(AddressID);
            // Delegates to the batch loader with a one-item list and takes the first result. An
            // empty result means the ID has no row.
            List<belravelAddress> Addresses = GetFullAddresses(AddressIDs);
            if (Addresses.Count > 0)
                return Addresses[0];
            else return null;
        }

        /// <summary>
        /// Gets multiple addresses with all asslosiated information
        /// </summary>
        /// <param name="AddressIDs"></param>
        /// <returns></returns>
        public List<belravelAddress> GetFullAddresses(List<int> AddressIDs)
        {
            List<belravelAddress> lstAddresses = new List<belravelAddress>();
            // An empty ID list returns an empty list without touching the database.
            if (AddressIDs.Count > 0)
            {
                dbConnection.Open();

                //Read addresses from database
                List<SQLiteParameter> Parameters = new List<SQLiteParameter>();
                string WhereCondition = "";
                int index = 0;
                foreach (int AddressID in AddressIDs)
                {
                    if (WhereCondition.Equals("") == false)
                        WhereCondition += " OR ";
                    // Adds one OR term per ID, each with its own named parameter. IDs 5 and 9 give
                    // "AddressID=:id0 OR AddressID=:id1", bound to 5 and 9. Results follow the
                    // order the database returns, not the list order, and a repeated ID still
                    // yields a single address.
                    WhereCondition += "AddressID=:id" + index;
                    Parameters.Add(new SQLiteParameter("id" + index, AddressID));
                    index++;
                }
                lstAddresses = GetAddressList(Parameters, WhereCondition,null);

            }
            return lstAddresses;
        }

        public List<belravelAddress> GetAllAddresses()
        {
            // No filter and no order: returns every address in the table, each with its contacts
            // and communications.
            return GetAddressList(null,null,null);
        }

        public List<belravelAddress> GetAllAddressesOrderedByModification()
        {
            // Returns all addresses, newest ModifiedOn first.
            return GetAddressList(null, null, "ModifiedOn DESC");
        }

        /// <summary>
        /// This reader is shared by every address lookup. WhereCondition and OrderByStatement are
        /// appended to the SQL text as given, so callers pass fixed fragments and bind values
        /// through Parameters, whose names must match the fragment.
        /// </summary>
        private List<belravelAddress> GetAddressList(List<SQLiteParameter> Parameters, string WhereCondition, string OrderByStatement)
        {
            List<belravelAddress> lstAddresses = new List<belravelAddress>();

            SQLiteCommand command = new SQLiteCommand();
            command.CommandText = "SELECT * FROM Addresses";
            command.Connection = dbConnection;
            if (Parameters != null && Parameters.Count > 0)
                command.Parameters.AddRange(Parameters.ToArray());
            if (WhereCondition != null && WhereCondition.Equals("") == false)
                command.CommandText += " WHERE " + WhereCondition;
            if (OrderByStatement != null && OrderByStatement.Equals("") == false)
                command.CommandText += " ORDER BY " + OrderByStatement;

            SQLiteDataReader reader = command.ExecuteReader();
            if (reader.HasRows)
            {
                while (reader.Read())
                {
                    //Get address header
                    belravelAddress address = new belravelAddress();
                    // Columns are matched by name, so their order in the table does not matter,
                    // and columns not listed in the switch are skipped.
                    for (int Field = 0; Field < reader.FieldCount; Field++)
                    {
                        switch (reader.GetName(Field))
                        {
                            case "AddressID":
                                address.DatabaseID = reader.GetInt32(Field);
                                // AddressHashID is derived from the database ID. For example, ID 7
                                // hashes the text "DB:7" with SHA1, so the same row always gives
                                // the same hash.
                                address.AddressHashID = (Encryption.GetHash("DB:" + address.DatabaseID, Encryption.HashType.SHA1));
                                break;
                            case "AddressNumber":
                                address.AddressNumber = reader.GetString(Field);
                                break;
                            case "SpecialAddressNumbers":
                                // Reverses the format CreateAddresses writes: lines are split on
                                // CRLF, and each line is split on '|'. Only lines with at least
                                // two parts are kept, using the first two. "A|1\r\nB|2" gives A→1
                                // and B→2, a value containing '|' is cut at that character, and a
                                // line without '|' is dropped.
                                string[] SpecialNumbers = reader.GetString(Field).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                                for (int SpecialNumber = 0; SpecialNumber < SpecialNumbers.Length; SpecialNumber++)
                                {
                                    string Number = SpecialNumbers[SpecialNumber];
                                    string[] Numbers = Number.Split(new char[] { '|' });
                                    if (Numbers.Count() >= 2)
                                        address.SpecialAddressNumbers.Add(Numbers[0], Numbers[1]);
                                }
                                break;
                            case "Title":
                                address.Title = reader.GetString(Field);
                                break;
                            case "Name1":
                                address.Name1 = reader.GetString(Field);
                                break;
                            case "Name2":
                                address.Name2 = reader.GetString(Field);
                                break;
                            case "Street":
                                address.Street = reader.GetString(Field);
                                break;
                            case "StreetNo":
                                address.StreetNo = reader.GetString(Field);
                                break;
                            case "Zipcode":
                                address.PostalCode = reader.GetString(Field);
                                break;
                            case "City":
                                address.Location = reader.GetString(Field);
                                break;
                            case "ZipcodePOBox":
                                address.PostalCodePOBox = reader.GetString(Field);
                                break;
                            case "POBox":
                                address.POBox = reader.GetString(Field);
                                break;
                            case "County":
                                address.CountyCode = reader.GetString(Field);
                                break;
                            case "Country":
                                address.CountryCode = reader.GetString(Field);
                                break;
                            case "CreatedOn":
                                address.CreatedOn = reader.GetDateTime(Field);
                                break;
                            case "ModifiedOn":
                                address.ModifiedOn = reader.GetDateTime(Field);
                                break;
                            case "Source":
                                address.Source = reader.GetString(Field);
                                break;
                            case "IsDefault":
                                address.IsDefault = reader.GetBoolean(Field);
                                break;
                            case "Type":
                                // Enum.Parse throws if the stored text is neither a member name
                                // nor a number of belravelAddressTypes.
                                address.Type = (belravelAddressTypes)Enum.Parse(typeof(belravelAddressTypes), reader.GetString(Field));
                                break;
                        }
                    }
                    lstAddresses.Add(address);
                }

                // Loads contacts for every address of this result in one further query, while this
                // reader is still open.
                AddContacts(lstAddresses);
            }
            reader.Close();

            return lstAddresses;
        }

        /// <summary>
        /// Loads contacts for all given addresses with one IN query and attaches each contact to
        /// its address through a dictionary keyed by DatabaseID.
        /// </summary>
        private void AddContacts(List<belravelAddress> lstAddresses)
        {
            if (lstAddresses != null && lstAddresses.Count > 0)
            {
                Dictionary<int, belravelAddress> dctAddresses = new Dictionary<int, belravelAddress>();

                SQLiteCommand command = new SQLiteCommand();
                string where = "";
                foreach (belravelAddress add in lstAddresses)
                {
                    if (where.Equals("") == false)
                        where += ",";
                    where += add.DatabaseID;
                    // Dictionary.Add throws on a repeated DatabaseID, so the list must not hold
                    // the same address twice.
                    dctAddresses.Add(add.DatabaseID, add);
                }

                command.CommandText = "SELECT * FROM Contacts WHERE AddressID IN (" + where + ")";
                command.Connection = dbConnection;
                SQLiteDataReader reader = command.ExecuteReader();
                if (reader.HasRows)
                {
                    List<belravelContact> lstContact = new List<belravelContact>();
                    while (reader.Read())
                    {
                        //Get contact
                        belravelContact contact = new belravelContact();
                        // A row that fails to map lands in the catch and is not added to
                        // lstContact. Examples are a Type that does not parse, or an AddressID
                        // with no address in the dictionary.
                        try
                        {
                            int addressID = 0;
                            for (int Field = 0; Field < reader.FieldCount; Field++)
                            {
                                switch (reader.GetName(Field))
                                {
                                    case "ContactID":
                                        contact.DatabaseID = reader.GetInt32(Field);
                                        break;
                                    case "Type":
                                        contact.Type = (belravelContactTypes)Enum.Parse(typeof(belravelContactTypes), reader.GetString(Field));
                                        break;
                                    case "Title":
                                        contact.Title = reader.GetString(Field);
                                        break;
                                    case "Firstname":
                                        contact.Firstname = reader.GetString(Field);
                                        break;
                                    case "Lastname":
                                        contact.Lastname = reader.GetString(Field);
                                        break;
                                    case "AddressID":
                                        addressID = reader.GetInt32(Field);

                                        break;
                                }
                            }
                            // Throws KeyNotFoundException when the row's AddressID is not among
                            // the loaded addresses. Only contacts attached here reach lstContact,
                            // so communications are loaded for those contacts alone.
                            dctAddresses[addressID].AddContact(contact);
                            lstContact.Add(contact);
                        }
                        catch (Exception)
                        {
                            // The half-filled contact gets Delete called on it and is skipped.
                            contact.Delete();
                        }
                    }
                    // Communications for all contacts loaded here come in one more query.
                    AddContactCommunications(lstContact);
                }
                reader.Close();
            }
        }

        /// <summary>
        /// Loads communications for all given contacts with one IN query and attaches each one
        /// through a dictionary keyed by the contact's DatabaseID, which the ContactID column
        /// filled in AddContacts.
        /// </summary>
        private void AddContactCommunications(List<belravelContact> lstContacts)
        {
            if (lstContacts != null && lstContacts.Count > 0)
            {
                Dictionary<int, belravelContact> dctContacts = new Dictionary<int, belravelContact>();

                SQLiteCommand command = new SQLiteCommand();
                string where = "";
                foreach (belravelContact con in lstContacts)
                {
                    if (where.Equals("") == false)
                        where += ",";
                    where += con.DatabaseID;
                    // Dictionary.Add throws on a repeated contact DatabaseID, so each contact may
                    // appear only once.
                    dctContacts.Add(con.DatabaseID, con);
                }

                command.CommandText = "SELECT * FROM ContactCommunications WHERE ContactID IN (" + where + ")";
                command.Connection = dbConnection;
                SQLiteDataReader reader = command.ExecuteReader();
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        //Get communication
                        belravelCommunication comm = new belravelCommunication();
                        try
                        {
                            int conID = 0;
                            for (int Field = 0; Field < reader.FieldCount; Field++)
                            {
                                switch (reader.GetName(Field))
                                {
                                    case "CommunicationID":
                                        comm.DatabaseID = reader.GetInt32(Field);
                                        break;
                                    case "ContactID":
                                        conID = reader.GetInt32(Field);
                                        break;
                                    case "Type":
                                        // Rows added before the 1.1 upgrade hold the column
                                        // default '' in Type. Enum.Parse rejects that, so such
                                        // rows end in the catch.
                                        comm.Type = (belravelComTypes)Enum.Parse(typeof(belravelComTypes), reader.GetString(Field));
                                        break;
                                    case "Value":
                                        comm.Value = reader.GetString(Field);
                                        break;
                                }
                            }
                            // A ContactID not among the loaded contacts throws
                            // KeyNotFoundException and lands in the catch, as does a failed Type
                            // parse.
                            dctContacts[conID].AddCommunication(comm);
                        }
                        catch (Exception)
                        {
                            // The failed communication gets Delete called on it and is not
                            // attached to any contact.
                            comm.Delete();
                        }
                    }
                }
                reader.Close();
            }
        }

        /// <summary>
        /// Set the VendorNo <-> AddressType Communication
        /// </summary>
        /// <param name="VendorAndAddressType">VendorNo and the AddressType to use for it</param>
        public bool SetVendorCommunication(Dictionary<string, belravelAddressTypes> VendorAndAddressType)
        {
            dbConnection.Open();

            // All vendor entries are written in one transaction. A single failure rolls back every
            // entry, and the method returns false.
            SQLiteTransaction trans = dbConnection.BeginTransaction();
            try
            {
                foreach (KeyValuePair<string, belravelAddressTypes> entry in VendorAndAddressType)
                {
                    // Updates first by ManufacturerID, the table's primary key. The command is
                    // rebuilt for each entry.
                    SQLiteCommand command = new SQLiteCommand("UPDATE VendorCommunication SET AddressType=:addresstype,ModifiedOn=:dtnow WHERE ManufacturerID=:manufacturerid", trans);
                    command.Parameters.AddWithValue("addresstype", Enum.GetName(typeof(belravelAddressTypes), entry.Value));
                    // One DateTime.Now value serves as ModifiedOn on update and CreatedOn on
                    // insert. A new row therefore has no ModifiedOn, and an updated row keeps its
                    // original CreatedOn.
                    command.Parameters.AddWithValue("dtnow", DateTime.Now);
                    command.Parameters.AddWithValue("manufacturerid", entry.Key);
                    //If no rows where affected - properbly the variable does not exist - create a new one
                    if (command.ExecuteNonQuery() == 0)
                    {
                        // Runs when no row has this ManufacturerID. The INSERT reuses the bound
                        // parameters, so the new row gets the same address type and timestamp.
                        command.CommandText = "INSERT INTO VendorCommunication (ManufacturerID,AddressType,CreatedOn) VALUES (:manufacturerid,:addresstype,:dtnow)";
                        command.ExecuteNonQuery();
                    }
                }

                trans.Commit();
                return true;
            }
            catch
            {
                trans.Rollback();
                return false;
            }
        }

        public bool SetVendorCommunication(string VendorID, belravelAddressTypes AddressType)
        {
            Dictionary<string, belravelAddressTypes> lstVendorAndAddressType = new Dictionary<string, belravelAddressTypes>();
            lstVendorAndAddressType.Add(VendorID, AddressType);
            // Wraps the single vendor in a one-entry dictionary, so it gets the same transaction
            // and rollback handling.
            return SetVendorCommunication(lstVendorAndAddressType);
        }

        public belravelVendorCommunication GetVendorCommunication(string VendorID)
        {
            dbConnection.Open();
            belravelVendorCommunication returnvalue = null;

            // ManufacturerID is the primary key, so at most one row comes back and only the first
            // is read.
            SQLiteCommand command = new SQLiteCommand("SELECT * FROM VendorCommunication WHERE ManufacturerID=:manufacturerid",dbConnection);
            command.Parameters.Add("manufacturerid", VendorID);

            SQLiteDataReader reader = command.ExecuteReader();
            if (reader.HasRows)
            {
                reader.Read();
                // Reads columns by name. Enum.Parse throws if the stored AddressType is neither a
                // member name nor a number of belravelAddressTypes.
                returnvalue = new belravelVendorCommunication(reader["ManufacturerID"].ToString(),(belravelAddressTypes)Enum.Parse(typeof(belravelAddressTypes),reader["AddressType"].ToString()));
                reader.Close();
                return returnvalue;
            }
            reader.Close();

            // Null when no row exists for this vendor.
            return returnvalue;
        }

        #region "Update Version"

        /// <summary>
        /// Updates an old database to the actual version
        /// </summary>
        private bool UpdateToActualVersion(double DatabaseVersion)
        {
            // The steps are cumulative and checked in order: version 0.0 runs both blocks, 1.0
            // runs only the 1.1 block, and 1.1 or higher runs neither. Each block records its own
            // version at the end, so a later step must test a higher number and write that number
            // when it finishes.
            if (DatabaseVersion < 1.0) //Equals database version 1.0 -> 1.18 of version 1
            {
                dbConnection.Open();

                // SQLite does not enforce declared lengths such as NVARCHAR(2). Enum names stored
                // in Type by CreateAddresses are therefore kept in full even when longer than two
                // characters.
                string CreateAddressScript = "CREATE TABLE [Addresses] (\n"
                                         + "[AddressID] INTEGER  NOT NULL PRIMARY KEY AUTOINCREMENT,\n"
                                         + "[Type] NVARCHAR(2)  NOT NULL,\n"
                                         + "[AddressNumber] NVARCHAR(255)  NULL,\n"
                                         + "[SpecialAddressNumbers] TEXT  NULL,\n"
                                         + "[Title] NVARCHAR(255)  NULL,\n"
                                         + "[Name1] NVARCHAR(255)  NULL,\n"
                                         + "[Name2] NVARCHAR(255)  NULL,\n"
                                         + "[Street] NVARCHAR(255)  NULL,\n"
                                         + "[StreetNo] NVARCHAR(50)  NULL,\n"
                                         + "[Zipcode] NVARCHAR(50)  NULL,\n"
                                         + "[City] NVARCHAR(255)  NULL,\n"
                                         + "[ZipcodePOBox] NVARCHAR(50)  NULL,\n"
                                         + "[POBox] NVARCHAR(255)  NULL,\n"
                                         + "[County] NVARCHAR(50)  NULL,\n"
                                         + "[Country] NVARCHAR(50)  NULL,\n"
                                         + "[CreatedOn] DATETIME  NULL,\n"
                                         + "[ModifiedOn] DATETIME  NULL,\n"
                                         + "[Source] NVARCHAR(50)  NULL,\n"
                                         + "[IsDefault] BOOLEAN DEFAULT 'false' NOT NULL\n"
                                         + ")";
                SQLiteCommand CommandAddress = new SQLiteCommand(CreateAddressScript, dbConnection);
                CommandAddress.ExecuteNonQuery();

                // The ON DELETE CASCADE on AddressID is what lets DeleteAddress remove an
                // address's contacts along with it.
                string CreateContactScript = "CREATE TABLE [Contacts] (\n"
                                            + "[ContactID] INTEGER  NOT NULL PRIMARY KEY AUTOINCREMENT,\n"
                                            + "[AddressID] INTEGER  NOT NULL REFERENCES Addresses(AddressID) ON UPDATE CASCADE ON DELETE CASCADE,\n"
                                            + "[Type] NVARCHAR(2)  NOT NULL,\n"
                                            + "[Title] NVARCHAR(255)  NULL,\n"
                                            + "[Firstname] NVARCHAR(255)  NULL,\n"
                                            + "[Lastname] NVARCHAR(255)  NULL,\n"
                                            + "[CreatedOn] DATETIME  NULL,\n"
                                            + "[ModifiedOn] DATETIME  NULL\n"
                                            + ")";
                SQLiteCommand CommandContact = new SQLiteCommand(CreateContactScript, dbConnection);
                CommandContact.ExecuteNonQuery();

                // Created without a Type column; the 1.1 step adds it. Its cascade on ContactID
                // removes communications when their contact is deleted.
                string CreateCommunicationScript = "CREATE TABLE [ContactCommunications] (\n"
                                            + "[CommunicationID] INTEGER  NOT NULL PRIMARY KEY AUTOINCREMENT,\n"
                                            + "[ContactID] INTEGER  NOT NULL REFERENCES Contacts(ContactID) ON UPDATE CASCADE ON DELETE CASCADE,\n"
                                            + "[Value] NVARCHAR(255)  NULL\n"
                                            + ")";
                SQLiteCommand CommandCommunication = new SQLiteCommand(CreateCommunicationScript, dbConnection);
                CommandCommunication.ExecuteNonQuery();

                // The composite primary key on Variable and Namespace keeps one row per pair,
                // which SetConfig's update-then-insert relies on.
                string CreateConfigurationScript = "CREATE TABLE [Configuration] (\n"
                                        + "[Variable] NVARCHAR(50)  NOT NULL,\n"
                                        + "[Namespace] NVARCHAR(50)  NOT NULL,\n"
                                        + "[Value] TEXT  NULL,\n"
                                        + "[DefaultValue] TEXT  NULL,\n"
                                        + "[Description] TEXT  NULL,\n"
                                        + "PRIMARY KEY ([Variable],[Namespace])\n"
                                        + ")";
                SQLiteCommand CommandConfiguration = new SQLiteCommand(CreateConfigurationScript, dbConnection);
                CommandConfiguration.ExecuteNonQuery();

                string CreateHeaderTextScript = "CREATE TABLE [HeaderTexts] (\n"
                                              + "[ID] INTEGER  PRIMARY KEY AUTOINCREMENT NOT NULL,\n"
                                              + "[TextID] NVARCHAR(5)  NOT NULL,\n"
                                              + "[Language] NVARCHAR(2)  NOT NULL,\n"
                                              + "[Text] TEXT  NULL,\n"
                                              + "[Name] NVARCHAR(255)  NULL,\n"
                                              + "[CreatedOn] DATETIME  NULL,\n"
                                              + "[ModifiedOn] DATETIME  NULL\n"
                                              + ")";
                SQLiteCommand CommandHeaderText = new SQLiteCommand(CreateHeaderTextScript, dbConnection);
                CommandHeaderText.ExecuteNonQuery();

                // Making ManufacturerID the primary key lets SetVendorCommunication update by
                // vendor and GetVendorCommunication expect a single row.
                string CreateVendorCommunicationScript = "CREATE TABLE [VendorCommunication] (\n"
                                              + "[ManufacturerID] NVARCHAR(20)  PRIMARY KEY NOT NULL,\n"
                                              + "[AddressType] NVARCHAR(2) NOT NULL,\n"
                                              + "[CreatedOn] DATETIME  NULL,\n"
                                              + "[ModifiedOn] DATETIME  NULL\n"
                                              + ")";
                SQLiteCommand CommandVendorCommunication = new SQLiteCommand(CreateVendorCommunicationScript, dbConnection);
                CommandVendorCommunication.ExecuteNonQuery();

                // Written after the Configuration table exists, so the five-argument SetConfig can
                // insert the row. The text is parsed with the invariant culture on the next start.
                SetConfig("DatabaseVersion", "Internal", "1.0", "", "Actual database version. Help to initialize automatic datastructure-updates if needed.");
            }
            // A new file also reaches here right after the 1.0 block, so a freshly created
            // database ends at version 1.1.
            if (DatabaseVersion < 1.1)
            {
                dbConnection.Open();

                //ContactCommunication -> Type [1.1]
                string AddCommunicationTypeScript = "ALTER TABLE [ContactCommunications]\n" +
                                        "ADD COLUMN [Type] NVARCHAR(20) DEFAULT '' NOT NULL";
                // SQLite requires a non-null default when ADD COLUMN declares NOT NULL. Existing
                // rows receive the empty string.
                SQLiteCommand CommandContactCommunications = new SQLiteCommand(AddCommunicationTypeScript, dbConnection);
                CommandContactCommunications.ExecuteNonQuery();

                // Records version 1.1, so later starts skip both blocks.
                SetConfig("DatabaseVersion", "Internal", "1.1", "", "Actual database version. Help to initialize automatic datastructure-updates if needed.");
            }

            // The constructor ignores this result.
            return true;
        }

        #endregion
    }
}
