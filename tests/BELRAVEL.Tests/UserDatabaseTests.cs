/*
 * Tests belravelUserDatabase against a real SQLite file at the application-data path. It covers
 * addresses with contacts and communications, the schema version and its upgrade, configuration
 * values with defaults, and default-address selection. It also covers deletes that reach contacts
 * and communications, vendor communication records, and the import of a legacy address database.
 * Each test starts from FreshDatabase, which deletes the file so the constructor builds a new one,
 * and each closes it with Disconnect. Sql opens its own Devart SQLite connection for setup and
 * checks the class does not offer, such as adding a trigger or counting rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Devart.Data.SQLite;
using Torrilix.Utilities.BRITETEC.BELRAVEL;
using Xunit;

namespace BELRAVEL.Tests
{
    /// <summary>
    /// Shares the xUnit collection with the other tests on this file, so they never run in parallel
    /// with it.
    /// </summary>
    [Collection("AppData")]
    public class UserDatabaseTests
    {
        // The path belravelUserDatabase builds; under Mono the backslashes stay in the file name.
        internal static string DatabasePath
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\torrilix\\BELRAVEL\\database.db3"; }
        }

        // Runs SQL on a SQLite file (created if missing) and returns the first value.
        internal static object Sql(string file, string sql)
        {
            SQLiteConnection connection = new SQLiteConnection(new SQLiteConnectionStringBuilder { { "Data Source", file } }.ConnectionString);
            connection.Open();
            // The connection is closed in finally even when the statement throws, so a failing
            // statement does not leave the file open; for statements without a result, such as
            // CREATE TRIGGER, ExecuteScalar yields null.
            try { return new SQLiteCommand(sql, connection).ExecuteScalar(); }
            finally { connection.Close(); }
        }

        private static belravelUserDatabase FreshDatabase()
        {
            File.Delete(DatabasePath);
            return new belravelUserDatabase();
        }

        /// <summary>
        /// Builds one address with one SU contact holding one EMA communication, so each level of
        /// the hierarchy can be read back.
        /// </summary>
        private static belravelAddress AddressWithContact(belravelAddressTypes type, string number)
        {
            belravelAddress address = new belravelAddress(type) { AddressNumber = number, Name1 = "Muster GmbH", Location = "Köln" };
            belravelContact contact = address.AddContact(belravelContactTypes.SU);
            contact.Lastname = "Meier";
            contact.PrintTitle = "Dr.";
            contact.AddCommunication(belravelComTypes.EMA, "meier@example.org");
            return address;
        }

        [Fact]
        public void CreatesTheDatabaseAndStoresAnAddressWithContactsAndCommunications()
        {
            belravelUserDatabase db = FreshDatabase();
            Assert.True(db.CreateAddress(AddressWithContact(belravelAddressTypes.SO, "K-1001")));

            belravelAddress read = db.GetAddress("K-1001", belravelAddressTypes.SO);
            // A newly created database reports version 1.3.
            Assert.Equal("1.3", db.GetConfig("DatabaseVersion", "Internal"));
            db.Disconnect();

            Assert.True(File.Exists(DatabasePath));
            Assert.Equal("Köln", read.Location);
            belravelContact contact = Assert.Single(read.Contacts);
            Assert.Equal(new[] { "SU", "Meier", "Dr." }, new[] { contact.Type.ToString(), contact.Lastname, contact.PrintTitle });
            belravelCommunication communication = Assert.Single(contact.Communications);
            Assert.Equal(belravelComTypes.EMA, communication.Type);
            Assert.Equal("meier@example.org", communication.Value);
        }

        [Fact]
        public void UpgradeFromVersion12KeepsContactsAndCommunications()
        {
            belravelUserDatabase db = FreshDatabase();
            belravelAddress address = AddressWithContact(belravelAddressTypes.SH, "U-12");
            Assert.True(db.CreateAddress(address));
            // Writing 1.2 into the config makes the next constructor treat the file as an older
            // database and upgrade it while the contact rows already carry their PrintTitle.
            db.SetConfig("DatabaseVersion", "Internal", "1.2"); // a 1.2 database: Contacts has PrintTitle already
            db.Disconnect();

            belravelUserDatabase upgraded = new belravelUserDatabase();
            Assert.Equal("1.3", upgraded.GetConfig("DatabaseVersion", "Internal"));
            // DatabaseID was set on the address object by CreateAddress and is used here to read
            // it back.
            belravelContact contact = Assert.Single(upgraded.GetAddress(address.DatabaseID).Contacts);
            upgraded.Disconnect();
            Assert.Equal("Dr.", contact.PrintTitle);
            Assert.Equal("meier@example.org", Assert.Single(contact.Communications).Value);
        }

        [Fact]
        public void ConfigUpdatesElseInsertsAndResetsToItsDefault()
        {
            belravelUserDatabase db = FreshDatabase();
            // The five-argument call creates the entry with value EUR and default CHF; the
            // three-argument call then updates that entry to USD, and ResetConfig restores CHF.
            Assert.True(db.SetConfig("Currency", "Test", "EUR", "CHF", "Currency of new projects"));
            Assert.True(db.SetConfig("Currency", "Test", "USD"));
            Assert.Equal("USD", db.GetConfig("Currency", "Test"));
            Assert.True(db.ResetConfig("Currency", "Test"));
            Assert.Equal("CHF", db.GetConfig("Currency", "Test"));
            // ResetConfig returns false for a key with no entry.
            Assert.False(db.ResetConfig("Unknown", "Test"));

            belravelUserDatabaseProperty rate = new belravelUserDatabaseProperty("Test", "Rate", typeof(double));
            // The typed property stores 2.5 as the text "2.5", and GetConfig with the property
            // converts it back to a double.
            Assert.True(db.SetConfig(rate, 2.5));
            Assert.Equal("2.5", db.GetConfig("Rate", "Test"));
            Assert.Equal(2.5, db.GetConfig(rate));
            db.Disconnect();
        }

        [Fact]
        public void DefaultAddressIsTheNewestDefaultOfItsType()
        {
            belravelUserDatabase db = FreshDatabase();
            // Two IN defaults differ only in modification time, a newer IN address is not a
            // default, and an SH default has another type; GetDefaultAddress for IN must pick the
            // newer of the two defaults.
            Assert.True(db.CreateAddresses(new List<belravelAddress>
            {
                new belravelAddress(belravelAddressTypes.IN) { Name1 = "older default", IsDefault = true, ModifiedOn = new DateTime(2020, 1, 1) },
                new belravelAddress(belravelAddressTypes.IN) { Name1 = "newer default", IsDefault = true, ModifiedOn = new DateTime(2020, 1, 2) },
                new belravelAddress(belravelAddressTypes.IN) { Name1 = "newest, no default", ModifiedOn = new DateTime(2020, 1, 3) },
                new belravelAddress(belravelAddressTypes.SH) { Name1 = "other type", IsDefault = true, ModifiedOn = new DateTime(2020, 1, 4) },
            }));

            belravelAddress standard = db.GetDefaultAddress(belravelAddressTypes.IN);
            Assert.Equal("newer default", standard.Name1);
            Assert.True(standard.IsDefault);
            // No address of type CA exists, so the lookup yields null.
            Assert.Null(db.GetDefaultAddress(belravelAddressTypes.CA));
            // Ordered by modification, newest first, across all types.
            Assert.Equal(new[] { "other type", "newest, no default", "newer default", "older default" },
                db.GetAllAddressesOrderedByModification().Select(a => a.Name1));
            Assert.Equal(4, db.GetAllAddresses().Count);
            db.Disconnect();
        }

        [Fact]
        public void DeletingAnAddressDeletesItsContactsAndCommunications()
        {
            belravelUserDatabase db = FreshDatabase();
            belravelAddress address = AddressWithContact(belravelAddressTypes.SO, "D-1");
            Assert.True(db.CreateAddress(address));

            Assert.True(db.DeleteAddress(address));
            Assert.Null(db.GetAddress(address.DatabaseID));
            Assert.False(db.DeleteAddress(new belravelAddress(belravelAddressTypes.SO))); // never stored
            db.Disconnect();
            // The scalar comes back as a boxed 64-bit integer, so the expected value is 0L; the
            // sum covers both tables at once.
            Assert.Equal(0L, Sql(DatabasePath, "SELECT (SELECT COUNT(*) FROM Contacts) + (SELECT COUNT(*) FROM ContactCommunications)"));
        }

        [Fact]
        public void VendorCommunicationUpdatesElseInserts()
        {
            belravelUserDatabase db = FreshDatabase();
            Assert.True(db.SetVendorCommunication("VIT", belravelAddressTypes.SO));
            // The second call for the same key updates the record, so its address type becomes SH.
            Assert.True(db.SetVendorCommunication("VIT", belravelAddressTypes.SH));

            Assert.Equal(belravelAddressTypes.SH, db.GetVendorCommunication("VIT").AddressType);
            Assert.Null(db.GetVendorCommunication("XYZ"));
            db.Disconnect();
        }

        internal static string LegacyPath
        {
            // Lies one level above the application-data folder; as with DatabasePath, the
            // backslashes stay in the file name under Mono.
            get { return Directory.GetParent(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)).FullName + @"\VitraPlugin\address.db"; }
        }

        // An import that the user database refuses (here by a trigger) leaves the legacy database in place for the next start.
        [Fact]
        public void ImportsTheLegacyAddressDatabaseOnceAndRenamesIt()
        {
            string legacy = LegacyPath;
            FreshDatabase().Disconnect();
            // The trigger aborts every insert into Addresses, so the first import attempt fails.
            Sql(DatabasePath, "CREATE TRIGGER Refuse BEFORE INSERT ON Addresses BEGIN SELECT RAISE(ABORT, 'refused'); END;");
            Sql(legacy, "CREATE TABLE address (customernumber TEXT, company TEXT, city TEXT, contactlastname TEXT, phone TEXT, mobile TEXT, email TEXT);" +
                        "INSERT INTO address VALUES ('L-7', 'Alt AG', 'Bern', 'Huber', '+41 31 000', NULL, 'huber@example.org');");

            List<belravelAddress> addresses;
            bool renamed, keptWhenRefused;
            try
            {
                // The first start runs with the trigger in place; the legacy file must stay and no
                // .old1 file may appear.
                new belravelUserDatabase().Disconnect();
                keptWhenRefused = File.Exists(legacy) && !File.Exists(legacy + ".old1");
                Sql(DatabasePath, "DROP TRIGGER Refuse;");
                // With the trigger dropped, this start imports the legacy row and renames the
                // legacy file to .old1.
                belravelUserDatabase db = new belravelUserDatabase();
                addresses = db.GetAllAddresses();
                db.Disconnect();
                renamed = !File.Exists(legacy) && File.Exists(legacy + ".old1");
            }
            finally
            {
                // Both files are removed even when an assertion inside fails, so later tests never
                // find a leftover legacy database.
                File.Delete(legacy);
                File.Delete(legacy + ".old1");
            }

            belravelAddress address = Assert.Single(addresses);
            // The legacy row becomes an SO address: customernumber goes to AddressNumber, company
            // to Name1, city to Location, and contactlastname to an SU contact.
            Assert.Equal(new[] { "SO", "L-7", "Alt AG", "Bern" }, new[] { address.Type.ToString(), address.AddressNumber, address.Name1, address.Location });
            belravelContact contact = Assert.Single(address.Contacts);
            Assert.Equal(belravelContactTypes.SU, contact.Type);
            Assert.Equal("Huber", contact.Lastname);
            // Phone becomes TEL and email becomes EMA, while the NULL mobile produces no
            // communication, so exactly two remain in this order.
            Assert.Equal(new[] { "TEL +41 31 000", "EMA huber@example.org" }, contact.Communications.Select(c => c.Type + " " + c.Value));
            Assert.True(keptWhenRefused);
            Assert.True(renamed);
        }
    }
}
