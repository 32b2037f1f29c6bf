/*
 * Exercises the BELRAVEL header against an in-memory host application. belravelStructure.Write
 * stores a document as the project's ExternalReferenceText and copies some fields into the project
 * settings, and Read parses that text back together with header texts and discounts taken from the
 * basket. Most tests write a document, read it back and compare fields; others build basket texts,
 * discounts or articles directly in the host and check what Read, WriteHistory and the product
 * exports report. The TU35 alias lets one test write with the 3.5 edition of belravelStructure and
 * read with the current one.
 */
extern alias TU35;

using System;
using System.Linq;
using System.Xml;
using EAICOM;
using OBKServer.Host;
using Torrilix.Utilities.BRITETEC.BELRAVEL;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;
using Xunit;

namespace BELRAVEL.Tests
{
    /// <summary>J5: the BELRAVEL header in the host project (belravelStructure, BELRAVEL edition).</summary>
    public class HeaderTests
    {
        /// <summary>
        /// The trailing 19m is the rate reported as VatPercentage in the price test, where 19% of
        /// 3230.00 gives 613.70.
        /// </summary>
        internal static HostApplication NewApp() => new HostApplication("BELRAVEL", "de", "EUR", new[] { "de" }, 19m);

        /// <summary>
        /// Write keeps the header text and the project number and name in these settings, so tests
        /// read or preset them here.
        /// </summary>
        internal static ProjectSettings Settings(OBKServer.Application app) => app.ProjectManager.CurrentProject.ProjectSettings;

        /// <summary>Inserts a catalog article the way the OEX import does.</summary>
        internal static string InsertCatalogArticle(OBKServer.Application app, string manufacturer, string series, string article, double quantity)
        {
            var basket = (Basket4)app.ProjectManager.CurrentProject.Basket;
            // The catalog comes back through the out parameter, and its package is needed to build
            // the article info.
            var node = (PDBNode)app.CatalogManager.LookupArticle(manufacturer, series, article, "", out Catalog catalog);
            // The returned item id is what the product exports later report as BelravelInternalId.
            string id = basket.InsertArticle(basket.TopFolderId, "", basket.CreateArticleInfo(catalog.Package, node), "");
            ((ArticleCalculation4)((ArticleItem4)basket.GetItem(id)).GetCalculation(false)).Quantity = quantity;
            return id;
        }

        /// <summary>
        /// This is the basket-level calculation whose discounts and charges Read turns into header
        /// discounts.
        /// </summary>
        private static EAICOM.Calculation HeaderCalculation(OBKServer.Application app)
            => (EAICOM.Calculation)app.BasketModule.CurrentBasketView.Basket.GetCalculation(false);

        /// <summary>
        /// Header texts live in the basket's text manager, not in the stored header XML.
        /// </summary>
        private static TextManager2 HeaderTexts(OBKServer.Application app)
            => (TextManager2)app.BasketModule.CurrentBasketView.Basket.CreateBasketTextManager();

        [Fact]
        public void WriteThenReadRoundTripsProjectAddressesAndVendorCommunication()
        {
            var app = NewApp();
            var doc = new belravelDocument();
            belravelProject project = doc.Head.Project;
            project.ProjectNumber = "P-100";
            project.ProjectName = "Büro Süd";
            project.Status = 3;
            project.ValidUntil = new DateTime(2025, 6, 30);
            project.Notes = "Notiz";
            belravelVendorCommunicationData vendor = doc.Head.VendorCommunicationData;
            vendor.OrderNumber = "B-7";
            vendor.DeliveryDate = "2025-12";
            vendor.DocumentType = "ORD";
            // Vendor communication for ALNORA is tied to the shipping address type.
            vendor.AddVendorCommunication("ALNORA", belravelAddressTypes.SH);
            belravelAddress address = doc.Head.AddressData.AddAddress(belravelAddressTypes.SO);
            address.AddressNumber = "K-1";
            address.Name1 = "Möbel Müller";
            address.Street = "Hauptstraße";
            address.Location = "Wien";
            address.CountryCode = "AT";
            // Special address numbers are keyed by vendor; the read-back below looks up "A-55"
            // under "ALNORA".
            address.SpecialAddressNumbers.Add("ALNORA", "A-55");
            belravelContact contact = address.AddContact(belravelContactTypes.SC);
            contact.Firstname = "Jörg";
            contact.Lastname = "Weiß";
            contact.PrintTitle = "Ihr Berater";
            contact.AddCommunication(belravelComTypes.EMA, "joerg@example.com");
            belravelAddress shipping = doc.Head.AddressData.AddAddress(belravelAddressTypes.SH);
            shipping.AddContact(belravelContactTypes.SU).PrintTitle = "Lager";

            // Write returns the same string it stores, which the next assertion compares with the
            // settings.
            string stored = belravelStructure.Write(doc, app);

            Assert.Equal(stored, Settings(app).ExternalReferenceText);
            // Every stored character is below 0x80, so the umlauts in the names must be encoded
            // and still come back as "Büro Süd" and "Möbel Müller" below.
            Assert.True(stored.All(c => c < 0x80), "the host keeps the header as ANSI text");
            Assert.True(belravelStructure.IsValid(stored));
            // Besides the XML text, Write copies the project number and name into the host's own
            // settings fields.
            Assert.Equal("P-100", Settings(app).ProjectNumber);
            Assert.Equal("Büro Süd", Settings(app).ProjectName);

            belravelHead head = belravelStructure.Read(app).Head;
            Assert.Equal(new object[] { "P-100", "Büro Süd", 3, new DateTime(2025, 6, 30), "Notiz" },
                new object[] { head.Project.ProjectNumber, head.Project.ProjectName, head.Project.Status, head.Project.ValidUntil, head.Project.Notes });
            Assert.Equal(new[] { "B-7", "2025-12", "ORD" },
                new[] { head.VendorCommunicationData.OrderNumber, head.VendorCommunicationData.DeliveryDate, head.VendorCommunicationData.DocumentType });
            belravelVendorCommunication vc = Assert.Single(head.VendorCommunicationData.VendorCommunications);
            Assert.Equal(("ALNORA", belravelAddressTypes.SH), (vc.Vendor, vc.AddressType));
            // Hash IDs survive the round trip and the addresses keep their insertion order.
            Assert.Equal(new[] { address.AddressHashID, shipping.AddressHashID }, head.AddressData.Addresses.Select(x => x.AddressHashID));
            Assert.Equal(new[] { contact.ContactHashID, shipping.Contacts[0].ContactHashID }, head.AddressData.Addresses.Select(x => x.Contacts[0].ContactHashID));
            Assert.Equal(new[] { "Ihr Berater", "Lager" }, head.AddressData.Addresses.Select(x => x.Contacts[0].PrintTitle));
            belravelAddress a = head.AddressData.Addresses[0];
            Assert.Equal(new object[] { belravelAddressTypes.SO, "K-1", "Möbel Müller", "Hauptstraße", "Wien", "AT", "A-55" },
                new object[] { a.Type, a.AddressNumber, a.Name1, a.Street, a.Location, a.CountryCode, a.SpecialAddressNumbers["ALNORA"] });
            belravelContact c = Assert.Single(a.Contacts);
            Assert.Equal(new object[] { belravelContactTypes.SC, "Jörg", "Weiß" },
                new object[] { c.Type, c.Firstname, c.Lastname });
            belravelCommunication com = Assert.Single(c.Communications);
            Assert.Equal((belravelComTypes.EMA, "joerg@example.com"), (com.Type, com.Value));

            // A second Read gives an independent copy to change; WriteHistory compares it with the
            // stored header, and its entries must be added and written again before they can be
            // read back.
            belravelDocument changed = belravelStructure.Read(app);
            changed.Head.Project.ValidUntil = new DateTime(2025, 9, 30);
            foreach (belravelHistoryEntry change in belravelStructure.WriteHistory(changed))
                changed.Head.HistoryData.AddHistoryEntry(change);
            belravelStructure.Write(changed, app);
            belravelHistoryEntry e = belravelStructure.Read(app).Head.HistoryData.HistoryEntries.Single(h => h.TargetElementString == "ValidUntil");
            // Old and new values keep their DateTime type through storage, so they compare equal
            // to the original dates.
            Assert.Equal(new object[] { new DateTime(2025, 6, 30), new DateTime(2025, 9, 30) }, new[] { e.OldValue, e.NewValue });
        }

        [Fact]
        public void WriteThenReadRoundTripsTextsPhasesAndHistory()
        {
            var app = NewApp();
            var doc = new belravelDocument();
            belravelText text = doc.Head.HeaderTextData.AddText();
            text.ID = "10";
            foreach (var (language, value) in new[] { ("de", "Grüße"), ("en", "Regards") })
            {
                belravelTextTranslation translation = text.AddTextTranslation();
                translation.LanguageIsoCode = language;
                translation.Value = value;
                // Translations are marked Added because Write stores only added or modified ones;
                // an unmarked translation is skipped, as a later test shows.
                translation.Context.State = belravelObjectStates.Added;
            }
            belravelPhase phase = doc.Head.PhasesData.AddPhase();
            phase.Name = "Bauabschnitt 1";
            phase.Quantity = 12;
            phase.QuantityUnit = belravelPhaseQuantityUnit.Other;
            // A local-time delivery date must come back equal, kind included, to phase.Delivery.
            phase.Delivery = new DateTime(2025, 3, 3, 8, 0, 0, DateTimeKind.Local);
            belravelHistoryEntry entry = doc.Head.HistoryData.AddHistoryEntry();
            entry.Area = belravelHistoryArea.Project;
            entry.Action = belravelHistoryAction.Changed;
            entry.TargetElementString = "Number";
            // The old value is an int and the new one a string, and the read-back compares against
            // 7 and "P-100", so history values keep their types.
            entry.OldValue = 7;
            entry.NewValue = "P-100";
            entry.Created = entry.Modified = new DateTime(2025, 1, 2, 3, 4, 5, DateTimeKind.Local);
            entry.Creator = "tester";

            belravelStructure.Write(doc, app);
            belravelHead head = belravelStructure.Read(app).Head;

            belravelText t = Assert.Single(head.HeaderTextData.Texts);
            Assert.Equal("10", t.ID);
            Assert.Equal(new[] { "de=Grüße", "en=Regards" },
                t.TextTranslations.Select(tr => tr.LanguageIsoCode + "=" + tr.Value).OrderBy(s => s));
            belravelPhase p = Assert.Single(head.PhasesData.Phases);
            // Quantity was set as 12 and comes back as the double 12.0.
            Assert.Equal(new object[] { "Bauabschnitt 1", phase.PhaseHashID, 12.0, belravelPhaseQuantityUnit.Other, phase.Delivery },
                new object[] { p.Name, p.PhaseHashID, p.Quantity, p.QuantityUnit, p.Delivery });
            belravelHistoryEntry e = Assert.Single(head.HistoryData.HistoryEntries);
            Assert.Equal(new object[] { belravelHistoryArea.Project, belravelHistoryAction.Changed, "Number", 7, "P-100", entry.Created, "tester" },
                new object[] { e.Area, e.Action, e.TargetElementString, e.OldValue, e.NewValue, e.Created, e.Creator });
        }

        [Fact]
        public void WriteSetsAddedAndModifiedTranslationsRemovesDeletedAndSkipsOthers()
        {
            var app = NewApp();
            TextManager2 texts = HeaderTexts(app);
            object basket = app.BasketModule.CurrentBasketView.Basket;
            // Texts placed directly in the host come back from Read as existing, unchanged
            // translations.
            texts.SetText(basket, "10", "de", "Alt");
            texts.SetText(basket, "80", "de", "Zahlbar sofort");
            belravelDocument doc = belravelStructure.Read(app);
            belravelText greeting = doc.Head.HeaderTextData.Texts.Single(t => t.ID == "10");
            greeting.TextTranslations.Single().Value = "Neu";                                               // Unchanged -> Modified
            // Marking the only translation of text 80 Deleted makes Write remove it, so GetText
            // returns an empty string afterwards.
            doc.Head.HeaderTextData.Texts.Single(t => t.ID == "80").TextTranslations.Single().Context.State = belravelObjectStates.Deleted;
            belravelTextTranslation undefined = greeting.AddTextTranslation();                             // never marked Added
            undefined.LanguageIsoCode = "en";
            undefined.Value = "New";

            belravelStructure.Write(doc, app);

            // Only the modified German text is stored; the English translation that was never
            // marked Added is not written.
            Assert.Equal("Neu", texts.GetText(basket, "10", "de"));
            Assert.Equal("", texts.GetText(basket, "10", "en"));
            Assert.Equal("", texts.GetText(basket, "80", "de"));
        }

        [Fact]
        public void ReadTakesHeaderDiscountsAndUpchargesFromTheBasketCalculation()
        {
            var app = NewApp();
            EAICOM.Calculation calculation = HeaderCalculation(app);
            // Each call appends at index GetNumDiscounts, so entries keep their order within their
            // type.
            void Add(DiscountType type, string label, decimal? percentage, decimal? amount)
            {
                int index = calculation.GetNumDiscounts(type);
                calculation.InsertDiscount(type, index);
                calculation.SetDiscountLabel(type, index, label);
                if (percentage.HasValue) calculation.SetRelativeDiscount(type, index, percentage.Value);
                if (amount.HasValue) calculation.SetSingleDiscount(type, index, amount.Value);
            }
            Add(DiscountType.EAI_DISCOUNT_VALUE, "Pauschal", null, 50m);                                // absolute only
            Add(DiscountType.EAI_DISCOUNT_VALUE, "Projektrabatt", 5m, null);
            Add(DiscountType.EAI_DISCOUNT_CHARGE, "Fracht", 2m, 30m);

            var discounts = belravelStructure.Read(app).Head.HeaderDiscountData.HeaderDiscounts
                .Select(d => $"{d.Name}|{d.Action}|{d.Method}|{d.Base}|{d.ValuePercentage}|{d.ValueAbsolute}|{d.OrderNo}|{d.Type}");

            // OrderNo counts within each type, so the two discounts get 1 and 2 and the charge
            // starts again at 1. An amount alone gives the Absolute method with base
            // NoneBecauseOfAbsoluteMethod, a percentage alone gives Percentage, and a charge with
            // both values gives Unknown; missing values appear as 0.
            Assert.Equal(new[]
            {
                "Pauschal|Discount|Absolute|NoneBecauseOfAbsoluteMethod|0|50|1|Header",
                "Projektrabatt|Discount|Percentage|PositionGrossPriceTotal|5|0|2|Header",
                "Fracht|Upcharge|Unknown|PositionGrossPriceTotal|2|30|1|Header"
            }, discounts);
        }

        [Fact]
        public void ReadTakesThePrintTitlesFromThePrintingSection()
        {
            // The BELRAVEL edition writes an empty Printing section; the 3.5 edition writes the print titles that Read takes.
            var app = NewApp();
            var doc = new belravelDocument();
            doc.Head.AddressData.AddAddress(belravelAddressTypes.SO).AddContact(belravelContactTypes.SC).Lastname = "Weiß";
            doc.Printing.PrintingHead.PrintingAddressData.AddPrintingAddress(belravelAddressTypes.SO)
                .AddPrintingContact(belravelContactTypes.SC).ContactTypeDescription = "Ihr Berater";
            TU35::Torrilix.Utilities.BRITETEC.BELRAVEL.belravelStructure.Write(doc, app);

            // The current Read takes the contact's PrintTitle from the Printing section that the
            // 3.5 Write filled in.
            belravelContact contact = belravelStructure.Read(app).Head.AddressData.Addresses.Single().Contacts.Single();

            Assert.Equal("Ihr Berater", contact.PrintTitle);
        }

        [Fact]
        public void IsValidRejectsOtherInput()
        {
            // Only a belravelDocument root with Major 2 is accepted; Major 1, another root element
            // or non-XML text is rejected.
            Assert.True(belravelStructure.IsValid("<?xml version=\"1.0\"?><belravelDocument Major=\"2\" Minor=\"0\"/>"));
            Assert.False(belravelStructure.IsValid("<?xml version=\"1.0\"?><belravelDocument Major=\"1\" Minor=\"0\"/>"));
            Assert.False(belravelStructure.IsValid("<?xml version=\"1.0\"?><belravelDocFrame aMajor=\"1\"/>"));
            Assert.False(belravelStructure.IsValid("no xml"));
        }

        [Fact]
        public void ReadOfAnEmptyHeaderTakesTheProjectFromTheHostAndOfANonXmlHeaderThrows()
        {
            var app = NewApp();
            Settings(app).ProjectNumber = "P-7";
            Settings(app).ProjectName = "Neubau";

            // A new application has no stored header yet, so Read builds a document whose project
            // number and name come from the host settings and which has no addresses.
            belravelDocument doc = belravelStructure.Read(app);

            Assert.Equal(("P-7", "Neubau"), (doc.Head.Project.ProjectNumber, doc.Head.Project.ProjectName));
            Assert.Empty(doc.Head.AddressData.Addresses);
            Settings(app).ExternalReferenceText = "no xml";
            // Text that is not XML makes Read throw an XmlException rather than return an empty
            // document.
            Assert.Throws<XmlException>(() => belravelStructure.Read(app));
        }

        [Fact]
        public void WriteHistoryListsOnlyTheChangedParts()
        {
            var app = NewApp();
            var original = new belravelDocument();
            original.Head.Project.ProjectNumber = "P-1";
            belravelContact sales = original.Head.AddressData.AddAddress(belravelAddressTypes.SO).AddContact(belravelContactTypes.SC);
            sales.Lastname = "Alt";
            sales.AddCommunication(belravelComTypes.EMA, "alt@example.com");
            original.Head.PhasesData.AddPhase().Name = "Phase 1";
            belravelStructure.Write(original, app);
            belravelDocument doc = belravelStructure.Read(app);
            // A document read back without changes produces no history entries.
            Assert.Empty(belravelStructure.WriteHistory(doc));

            doc.Head.Project.ProjectNumber = "P-2";
            belravelContact contact = doc.Head.AddressData.Addresses.Single().Contacts.Single();
            contact.Lastname = "Neu";
            contact.Communications.Single().Value = "neu@example.com";
            doc.Head.PhasesData.Phases.Single().Context.State = belravelObjectStates.Deleted;
            belravelAddress added = doc.Head.AddressData.AddAddress(belravelAddressTypes.SH);
            added.Name1 = "Lager";
            added.Context.State = belravelObjectStates.Added;

            var entries = belravelStructure.WriteHistory(doc).Select(e => $"{e.Area}|{e.TargetElementString}|{e.Action}|{e.OldValue}|{e.NewValue}");

            // Entries come in the order project, phases, address contacts, addresses. A deleted
            // phase keeps its name as the old value with an empty new value, a created address has
            // an empty old value and its Name1 as the new one, and the contact's e-mail change is
            // reported under Email.
            Assert.Equal(new[]
            {
                "Project|Number|Changed|P-1|P-2",
                "Phase|PhaseObject|Deleted|Phase 1|",
                "AddressContact|Lastname|Changed|Alt|Neu",
                "AddressContact|Email|Changed|alt@example.com|neu@example.com",
                "Address|AddressObject|Created||Lager"
            }, entries);
        }

        [Fact]
        public void GetValueContextObjectReadsBackWhatGetValueContextStringWrote()
        {
            // The cases are a decimal, an enum and a string containing the '|' separator, and each
            // must come back with both its value and its exact type.
            foreach (object value in new object[] { 2.5m, belravelAddressTypes.SH, "a|b" })
            {
                object read = belravelStructure.GetValueContextObject(belravelStructure.GetValueContextString(value));
                Assert.Equal(value, read);
                Assert.IsType(value.GetType(), read);
            }
            Assert.Null(belravelStructure.GetValueContextString(null));
            // A null value gives a null string, and a string whose value cannot be parsed as the
            // named type gives null.
            Assert.Null(belravelStructure.GetValueContextObject("int|x"));
        }

        [Fact]
        public void GetAllProductsAndPricesReadTheArticlesOfTheBasket()
        {
            var app = NewApp();
            string sofa = InsertCatalogArticle(app, "ALNORA", "LUNA", "LU-SOF3", 2);
            var basket = (Basket4)app.ProjectManager.CurrentProject.Basket;
            string user = basket.InsertUserArticle(basket.TopFolderId, "", "");
            ((UserArticleItem2)basket.GetItem(user)).BaseArticleNumber = "X-1";
            // The user article is excluded from the offer, and GetAllProducts reports it with
            // IsAlternatePosition True.
            basket.AddToExcludedOfferList(new[] { user }, (BskOpMode)2, "");
            app.BasketModule.CurrentBasketView.Basket.CreateArticleTextManager().SetText(basket.GetItem(sofa), "01", "de", "Sofa");

            // The state and the ids 42 and 7 are handed through unchanged as DocumentId, context
            // state and CalculationId.
            var products = belravelStructure.GetAllProducts(app, ObjectStates.Added, 42);
            var prices = belravelStructure.GetAllProductPrices(app, ObjectStates.Added, 7);

            // Position numbers follow insertion order. The user article has no manufacturer or
            // series, so those fields are empty, and its quantity is 1 because none was set.
            Assert.Equal(new[] { $"{sofa}|1|LU-SOF3|ALNORA|LUNA|2|False|Product|42|Added", $"{user}|2|X-1|||1|True|Product|42|Added" },
                products.Select(p => $"{p.BelravelInternalId}|{p.PositionNumber}|{p.ArticleNumber}|{p.Manufacturer}|{p.Series}|{p.Quantity}|{p.IsAlternatePosition}|{p.Type}|{p.DocumentId}|{p.Context.State}"));
            // The article text set through the article text manager appears as the sofa's only
            // product text.
            ProductText text = Assert.Single(products[0].ProductTexts);
            Assert.Equal(("01", "de", "Sofa"), (text.TextCode, text.LanguageIsoCode, text.Text));
            ProductCalculation price = prices.Single(p => p.BelravelInternalId == sofa);
            // With pricing quantity 2 and a position gross price of 1615.00, net price and value
            // of goods are 2 × 1615.00 = 3230.00, VAT at 19% is 613.70, and the total is 3230.00 +
            // 613.70 = 3843.70.
            Assert.Equal(new object[] { 7, 2, 1615.00m, 3230.00m, 3230.00m, 19m, 613.70m, 3843.70m, "EUR" },
                new object[] { price.CalculationId, price.PricingQuantity, price.PositionGrossPrice, price.PositionNetPrice, price.ValueOfGoods, price.VatPercentage, price.Vat, price.TotalValue, price.CurrencyIso });
            // Both articles get a price entry, including the user article excluded from the offer.
            Assert.Equal(2, prices.Count);
        }
    }
}
