/*
 * Checks belravelConvertHeader, which turns an old BELRAVEL_Header stored as the project's
 * ExternalReferenceText into a belravelDocument. Each test builds an old header from Address
 * entries, stores its XML through ProjectWithOldHeader, runs UpdateHeader and compares the
 * resulting head. Describe flattens every address into one string, so a whole address list is
 * checked in a single assertion. The first test also exports the converted document to OEX and
 * checks the delivery week there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Torrilix.Utilities.BRITETEC.BELRAVEL;
using Torrilix.Utilities.BRITETEC.BELRAVELCompatibility;
using Torrilix.Utilities.OEX;
using Xunit;
using OldAddress = Torrilix.Utilities.BRITETEC.BELRAVELCompatibility.Address;
using OldCommunication = Torrilix.Utilities.BRITETEC.BELRAVELCompatibility.Communication;

namespace BELRAVEL.Tests
{
    /// <summary>J6: conversion of the old belravelDocFrame header (belravelConvertHeader).</summary>
    public class ConvertHeaderTests
    {
        /// <summary>
        /// Every fixed field comes from the type, so expected values such as K-SO and Name SO can
        /// be read straight off the type; communications are read as type/value pairs and need an
        /// even count.
        /// </summary>
        private static OldAddress Address(string type, string lastname, params string[] communications)
        {
            var address = new OldAddress { Type = type, CustomerNumber = "K-" + type, Name1 = "Name " + type, Street = "Gasse", StreetNo = "3", PostalCode = "1010", Location = "Wien", CountryCode = "AT" };
            address.Contact.Title = "Frau";
            address.Contact.Firstname = "Eva";
            address.Contact.Lastname = lastname;
            for (int i = 0; i < communications.Length; i += 2)
                address.Contact.Communications.Add(new OldCommunication { Type = communications[i], Value = communications[i + 1] });
            return address;
        }

        /// <summary>Puts the old header into the current project of a new host application.</summary>
        private static OBKServer.Application ProjectWithOldHeader(BELRAVEL_Header header)
        {
            // Stores the XML written by WriteHeader as the ExternalReferenceText of a new
            // application's project, which is the text IsOldHeader and UpdateHeader then read.
            var app = HeaderTests.NewApp();
            HeaderTests.Settings(app).ExternalReferenceText = new WriteHeader(header).GetXML();
            return app;
        }

        /// <summary>
        /// Format is type|number|name|street|no|postal code|location|country code|contacts, with
        /// contacts joined by ',' as type:title first last: followed by their communications as
        /// TYPE=value joined by ';', empty when there are none.
        /// </summary>
        private static string Describe(belravelAddress a)
            => $"{a.Type}|{a.AddressNumber}|{a.Name1}|{a.Street}|{a.StreetNo}|{a.PostalCode}|{a.Location}|{a.CountryCode}|"
               + string.Join(",", a.Contacts.Select(c => $"{c.Type}:{c.Title} {c.Firstname} {c.Lastname}:" + string.Join(";", c.Communications.Select(m => m.Type + "=" + m.Value))));

        [Fact]
        public void UpdateHeaderTurnsAnOldHeaderIntoADocument()
        {
            var header = new BELRAVEL_Header();
            header.Project.OrderNumber = "B-7";
            header.Project.DocumentType = "ORD";
            header.Project.DeliveryDate = new DateTime(2025, 2, 12);                                 // week 7
            header.Addresses.Add(Address("SO", "Huber", "TEL", "+43 1 234", "EMA", "eva@example.com"));
            header.Addresses.Add(Address("SH", "Gruber"));
            OBKServer.Application app = ProjectWithOldHeader(header);
            // Project number and name are set on the project settings, not in the old header; the
            // assertion at 399 expects the converted head to take them from there.
            HeaderTests.Settings(app).ProjectNumber = "P-1";
            HeaderTests.Settings(app).ProjectName = "Neubau";
            string stored = HeaderTests.Settings(app).ExternalReferenceText;
            Assert.True(belravelConvertHeader.IsOldHeader(stored));
            Assert.False(belravelConvertHeader.IsNewHeader(stored));

            belravelDocument converted = belravelConvertHeader.UpdateHeader(app);
            belravelHead head = converted.Head;

            Assert.Equal(("P-1", "Neubau"), (head.Project.ProjectNumber, head.Project.ProjectName));
            Assert.Equal(new[] { "2025-07", "B-7", "ORD" },
                new[] { head.VendorCommunicationData.DeliveryDate, head.VendorCommunicationData.OrderNumber, head.VendorCommunicationData.DocumentType });
            // Expected: an OW address with empty fields comes first and carries a copy of the SO
            // contact, country codes come out lower-cased, and every contact is typed SU.
            Assert.Equal(new[]
            {
                "OW||||||||SU:Frau Eva Huber:TEL=+43 1 234;EMA=eva@example.com",
                "SO|K-SO|Name SO|Gasse|3|1010|Wien|at|SU:Frau Eva Huber:TEL=+43 1 234;EMA=eva@example.com",
                "SH|K-SH|Name SH|Gasse|3|1010|Wien|at|SU:Frau Eva Gruber:"
            }, head.AddressData.Addresses.Select(Describe));

            // The OEX export writes the CDR date as the same year and week as the head's
            // DeliveryDate, only without the hyphen.
            string file = Path.GetTempFileName();
            Assert.True(new SimpleOexExport(app).SaveDocument(converted, file, new List<string> { "de" }));
            var oex = new XmlDocument();
            oex.Load(file);
            File.Delete(file);
            Assert.Equal("202507", oex.SelectSingleNode("//hdrDateTime[vDateTimeType='CDR']/vDateValue").InnerText);
        }

        [Fact]
        public void AHeaderWrittenByBelravelStructureIsNewAndNotConverted()
        {
            var app = HeaderTests.NewApp();
            string stored = belravelStructure.Write(new belravelDocument(), app);

            Assert.True(belravelConvertHeader.IsNewHeader(stored));
            Assert.False(belravelConvertHeader.IsOldHeader(stored));
            // UpdateHeader gives null when the stored text is already a new header.
            Assert.Null(belravelConvertHeader.UpdateHeader(app));
        }

        [Fact]
        public void UpdateHeaderMapsTheOldAddressAndCommunicationTypes()
        {
            var header = new BELRAVEL_Header();
            header.Addresses.Add(Address("SH", "A", "FAX", "1"));
            header.Addresses.Add(Address("EU", "B", "MOB", "2"));
            header.Addresses.Add(Address("IN", "C", "XYZ", "3"));

            belravelHead head = belravelConvertHeader.UpdateHeader(ProjectWithOldHeader(header)).Head;

            // Without a delivery date in the old project the converted date is an empty string,
            // not a week.
            Assert.Equal("", head.VendorCommunicationData.DeliveryDate);
            Assert.Equal(new[] { "SH:FAX", "EU:MOB", "SO:WWW" },                            // an unknown address type becomes SO, but without an OW copy
                head.AddressData.Addresses.Select(a => a.Type + ":" + string.Join(",", a.Contacts.Single().Communications.Select(c => c.Type))));
        }

        [Fact]
        public void UpdateHeaderAddsTheEndUserAsShippingAddressOnDirectDelivery()
        {
            var header = new BELRAVEL_Header();
            // With DirectDelivery set, the EU address is also copied as an SH address with the
            // same number, name, place and contact, placed right after it.
            header.Project.DirectDelivery = true;
            header.Addresses.Add(Address("EU", "Huber"));

            belravelHead head = belravelConvertHeader.UpdateHeader(ProjectWithOldHeader(header)).Head;

            Assert.Equal(new[]
            {
                "EU|K-EU|Name EU|Gasse|3|1010|Wien|at|SU:Frau Eva Huber:",
                "SH|K-EU|Name EU|Gasse|3|1010|Wien|at|SU:Frau Eva Huber:"
            }, head.AddressData.Addresses.Select(Describe));
        }
    }
}
