/*
 * Runs BELRAVEL operations against the editions in the assembly reached through the TU35 extern
 * alias, whose types are used through the Structure35, UserDatabase35 and OexExport35 aliases.
 * Utilities35Tests drives an application object from HeaderTests.NewApp. It writes a document into
 * it and reads it back, checks header discounts and history entries, and exports an OEX XML file
 * whose nodes are checked by XPath. UserDatabase35Tests stores, reads and deletes an address in
 * the user database file. It also checks that a refused legacy import leaves the legacy file where
 * it is.
 */
extern alias TU35;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Torrilix.Utilities.BRITETEC.BELRAVEL;
using Xunit;
using Structure35 = TU35::Torrilix.Utilities.BRITETEC.BELRAVEL.belravelStructure;
using UserDatabase35 = TU35::Torrilix.Utilities.BRITETEC.BELRAVEL.belravelUserDatabase;
using OexExport35 = TU35::Torrilix.Utilities.OEX.SimpleOexExport;

namespace BELRAVEL.Tests
{
    /// <summary>J15: the 3.5 editions in TorrilixUtilities35.dll.</summary>
    public class Utilities35Tests
    {
        [Fact]
        public void StructureWritesAndReadsAHeader()
        {
            var app = HeaderTests.NewApp();
            var doc = new belravelDocument();
            doc.Head.Project.ProjectNumber = "P-35";
            doc.Head.VendorCommunicationData.OrderNumber = "B-35";
            belravelAddress address = doc.Head.AddressData.AddAddress(belravelAddressTypes.SH);
            address.Name1 = "Möbel Müller";
            belravelContact contact = address.AddContact(belravelContactTypes.SU);
            contact.Lastname = "Weiß";
            contact.AddCommunication(belravelComTypes.TEL, "+43 1 234");
            // AddPrintingAddress returns the printing address and AddPrintingContact its new
            // contact, so the description lands on that contact.
            doc.Printing.PrintingHead.PrintingAddressData.AddPrintingAddress(belravelAddressTypes.SH)
                .AddPrintingContact(belravelContactTypes.SU).ContactTypeDescription = "Lieferung an";

            // Write stores the document into the application and returns the stored text; Read
            // then builds a new document from the application, so the asserts check what passed
            // through it.
            string stored = Structure35.Write(doc, app);
            belravelDocument read = Structure35.Read(app);

            Assert.True(Structure35.IsValid(stored));
            Assert.Equal(("P-35", "B-35"), (read.Head.Project.ProjectNumber, read.Head.VendorCommunicationData.OrderNumber));
            belravelAddress a = Assert.Single(read.Head.AddressData.Addresses);
            belravelContact c = Assert.Single(a.Contacts);
            belravelCommunication com = Assert.Single(c.Communications);
            Assert.Equal(new object[] { belravelAddressTypes.SH, "Möbel Müller", belravelContactTypes.SU, "Weiß", belravelComTypes.TEL, "+43 1 234" },
                new object[] { a.Type, a.Name1, c.Type, c.Lastname, com.Type, com.Value });
            belravelPrintingContact printing = read.Printing.PrintingHead.PrintingAddressData.PrintingAddresses.Single().PrintingContacts.Single();
            Assert.Equal((belravelContactTypes.SU, "Lieferung an"), (printing.ContactType, printing.ContactTypeDescription));

            // a header discount of a fixed amount is read; a changed valid-until date makes one history entry
            var calculation = (EAICOM.Calculation)app.BasketModule.CurrentBasketView.Basket.GetCalculation(false);
            calculation.InsertDiscount(EAICOM.DiscountType.Discount, 0);
            // A discount is inserted at index 0 and then set to the fixed amount 50.
            calculation.SetSingleDiscount(EAICOM.DiscountType.Discount, 0, 50m);
            belravelDocument withDiscount = Structure35.Read(app);
            belravelHeaderDiscount discount = withDiscount.Head.HeaderDiscountData.HeaderDiscounts.Single();
            // The read discount reports the Absolute method with 50 as a double.
            Assert.Equal((Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow.DiscountMethods.Absolute, 50.0), (discount.Method, discount.ValueAbsolute));
            withDiscount.Head.Project.ValidUntil = new DateTime(2025, 9, 30);
            // Assert.Single with a predicate requires exactly one history entry that targets
            // ValidUntil.
            Assert.Single(Structure35.WriteHistory(withDiscount), h => h.TargetElementString == "ValidUntil");
        }

        [Fact]
        public void OexExportWritesTheHeaderAndTheArticlesIntoAFile()
        {
            var app = HeaderTests.NewApp();
            // The article is inserted with quantity 2, which the item's order quantity must show.
            HeaderTests.InsertCatalogArticle(app, "ALNORA", "LUNA", "LU-SOF2", 2);
            HeaderTests.Settings(app).ProjectNumber = "P-35";
            belravelDocument doc = Structure35.Read(app);
            // The order number and client address are set on the read document only, so they reach
            // the file solely through SaveDocument.
            doc.Head.VendorCommunicationData.OrderNumber = "B-35";
            doc.Head.AddressData.AddAddress(belravelAddressTypes.SO).AddressNumber = "K-35";
            string path = Path.Combine(Path.GetTempPath(), "belravel-oex35-" + Guid.NewGuid().ToString("N") + ".oex");
            try
            {
                Assert.True(new OexExport35(app).SaveDocument(doc, path, new List<string> { "de" }));

                var oex = new XmlDocument();
                oex.Load(path);
                // The null-conditional yields null for a missing node, so a missing element fails
                // the comparison instead of throwing.
                string Value(string xpath) => oex.SelectSingleNode("/oexDocFrame/oexFile/oexDocument/" + xpath)?.InnerText;
                // The header gross of 2340.00 matches the quantity 2 times the item value 1170,
                // written with two decimals in the header.
                Assert.Equal(new[] { "B-35", "K-35", "EUR", "P-35", "2340.00" }, new[]
                {
                    Value("docHeader/vOrderNumber"), Value("docHeader/vClientNumber"), Value("docHeader/vDocCurrency"),
                    Value("docHeader/hdrOrgData[vOrgDataType='PJN']/vOrgDataValue"),
                    Value("docHeader/hdrPricing[vConditionType='TGRO']/vConditionValue")
                });
                Assert.Equal(new[] { "LU-SOF2", "ALNORA", "LUNA", "2", "1170" }, new[]
                {
                    Value("docItem/vVendorArticleNo"), Value("docItem/vVendorID"), Value("docItem/vVendorSeries"),
                    Value("docItem/vOrderQuantity"), Value("docItem/itmPricing[vConditionType='SGRO']/vConditionValue")
                });

                // prices, values and rates of zero are written as 0
                var free = new Torrilix.Utilities.OEX.SimpleArticle { BaseArticleNumber = "FREE", Currency = "EUR" };
                free.Discounts.Add(new Torrilix.Utilities.OEX.SimpleArticleDiscount());
                XmlNode item = new OexExport35(app).AddDocItem(oex.SelectSingleNode("/oexDocFrame/oexFile/oexDocument"), free);
                // Distinct collapses all pricing value and rate nodes to their texts, so exactly
                // one entry "0" means every such node reads 0 and at least one exists.
                Assert.Equal(new[] { "0" }, item.SelectNodes("itmPricing/vConditionValue | itmPricing/vConditionRate").Cast<XmlNode>().Select(n => n.InnerText).Distinct());
            }
            finally
            {
                File.Delete(path);
            }
        }
    }

    /// <summary>J15: the 3.5 edition of the user database (file under the application-data folder).</summary>
    [Collection("AppData")]
    public class UserDatabase35Tests
    {
        [Fact]
        public void UserDatabaseStoresAndReadsAnAddress()
        {
            // A unique number keeps this address apart from rows left by other runs in the shared
            // file.
            string number = "K-" + Guid.NewGuid().ToString("N");
            var db = new UserDatabase35();
            try
            {
                var address = new belravelAddress(belravelAddressTypes.SH) { AddressNumber = number, Name1 = "Möbel Müller", Location = "Wien" };
                // The special number stored under a key must come back under the same key.
                address.SpecialAddressNumbers.Add("ALNORA", "A-55");
                belravelContact contact = address.AddContact(belravelContactTypes.SU);
                contact.Lastname = "Weiß";
                contact.AddCommunication(belravelComTypes.EMA, "weiss@example.com");
                Assert.True(db.CreateAddress(address));

                belravelAddress read = db.GetAddress(number, belravelAddressTypes.SH);

                Assert.Equal(new object[] { address.DatabaseID, belravelAddressTypes.SH, "Möbel Müller", "Wien", "A-55" },
                    new object[] { read.DatabaseID, read.Type, read.Name1, read.Location, read.SpecialAddressNumbers["ALNORA"] });
                belravelContact c = Assert.Single(read.Contacts);
                belravelCommunication com = Assert.Single(c.Communications);
                Assert.Equal(new object[] { belravelContactTypes.SU, "Weiß", belravelComTypes.EMA, "weiss@example.com" },
                    new object[] { c.Type, c.Lastname, com.Type, com.Value });
                Assert.True(db.DeleteAddress(read));
                Assert.Null(db.GetAddress(number, belravelAddressTypes.SH));
            }
            finally
            {
                // Disconnect runs in finally so the file is released even when an assertion fails.
                db.Disconnect();
            }
        }

        // Legacy addresses that the user database refuses (here by a trigger) stay in the legacy database.
        [Fact]
        public void RefusedLegacyImportKeepsTheLegacyDatabase()
        {
            string legacy = UserDatabaseTests.LegacyPath;
            // The first construction creates the database file so the trigger can be added to it.
            new UserDatabase35().Disconnect();
            UserDatabaseTests.Sql(UserDatabaseTests.DatabasePath, "CREATE TRIGGER Refuse BEFORE INSERT ON Addresses BEGIN SELECT RAISE(ABORT, 'refused'); END;");
            UserDatabaseTests.Sql(legacy, "CREATE TABLE address (customernumber TEXT, company TEXT); INSERT INTO address VALUES ('L-8', 'Alt AG');");
            try
            {
                // The start with the trigger in place must leave the legacy file unrenamed.
                new UserDatabase35().Disconnect();
                Assert.True(File.Exists(legacy) && !File.Exists(legacy + ".old1"));
            }
            finally
            {
                // The trigger is dropped in finally so other tests in the collection can insert
                // addresses again.
                UserDatabaseTests.Sql(UserDatabaseTests.DatabasePath, "DROP TRIGGER Refuse;");
                File.Delete(legacy);
                File.Delete(legacy + ".old1");
            }
        }
    }
}
