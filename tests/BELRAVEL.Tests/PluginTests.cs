/*
 * Runs the plug-in end to end against HostApplication: starting it, importing an OEX file into the
 * project, exporting the project back to OEX and listing price components. Start builds an
 * application and a plug-in and calls Initialize, which stores the application in the static
 * Plugin.ApplicationBELRAVEL; the import reads the application from there, so each test starts a
 * new one first. StartAndImport feeds a file to SimpleOexImport, and the tests read the result
 * back through the basket, its text managers and belravelStructure. Variants of the OEX data are
 * made by editing a loaded copy with XPath and saving it into a per-test temporary folder. xUnit
 * builds one class instance per test, so Dispose restores the UI culture and deletes that folder
 * after each.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using System.Xml;
using EAICOM;
using OBKServer;
using OBKServer.Host;
using pelroLio;
using Torrilix.Utilities.BRITETEC.BELRAVEL;
using Torrilix.Utilities.OEX;
using Xunit;

namespace BELRAVEL.Tests
{
    /// <summary>
    /// J1-J4: the plug-in on the host stand-in. One class (and collection "Plugin"), because the plug-in keeps
    /// the application in a static field. Where a dialog stands in the way, the test runs what the action runs
    /// behind it. The OEX data is example/sample.oex, found by walking up from the test assembly.
    /// </summary>
    [Collection("Plugin")]
    public class PluginTests : IDisposable
    {
        /// <summary>
        /// Action keys as the plug-in registers them; ordinally they sort export, import, price
        /// relation, the order the J1 assertions expect after sorting.
        /// </summary>
        private const string ImportKey = "plugin::torrilix::oexchange::startImport";
        private const string ExportKey = "plugin::torrilix::oexchange::startExport";
        private const string PriceComponentKey = "plugin::torrilix::oexchange::startPriceRelationExport";

        /// <summary>
        /// Captured when xUnit builds the instance, before Initialize switches the UI culture to
        /// de; Dispose puts it back so later tests are unaffected.
        /// </summary>
        private readonly CultureInfo uiCulture = Thread.CurrentThread.CurrentUICulture;
        /// <summary>
        /// Created per test instance under a fresh GUID name, so saved variants and exports of one
        /// test never collide with another's.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "belravel-plugin-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Thread.CurrentThread.CurrentUICulture = uiCulture;
            // Recursive, because the folder holds every file Save and the exports wrote.
            Directory.Delete(folder, true);
        }

        // ---------- J1 plug-in start ----------

        [Fact]
        public void J1_Initialize_ReadsNlogConfig_FollowsLocale_RegistersTheThreeActions()
        {
            // Cleared first, so the file target found below can only come from the configuration
            // Initialize loads.
            NLog.LogManager.Configuration = null;
            HostApplication app = Start("BELRAVEL", out Plugin plugin);

            Assert.Same(app, Plugin.ApplicationBELRAVEL);
            Assert.NotNull(NLog.LogManager.Configuration.FindTargetByName("file"));
            Assert.Equal("de", Thread.CurrentThread.CurrentUICulture.Name);
            // Exactly three actions; any further action fails the test here.
            Assert.Equal(3, plugin.Actions.Count);
            // Sorted ordinally because the order of the Actions collection itself is not asserted.
            Assert.Equal(new[] { ExportKey, ImportKey, PriceComponentKey }, plugin.Actions.Cast<IAction>().Select(a => a.Key).OrderBy(k => k, StringComparer.Ordinal));
            Assert.IsType<PluginImportAction>(plugin.GetAction(ImportKey));
            Assert.IsType<PluginExportAction>(plugin.GetAction(ExportKey));
            // Item looks up by key as GetAction does, and both give the expected action types.
            Assert.IsType<PluginPriceComponentAction>(plugin.Actions.Item(PriceComponentKey));
        }

        [Fact]
        public void J1_UpdateState_FiresPropertyChangedToEverySinkAdvisedOnTheActionsConnectionPoint()
        {
            Plugin plugin;
            Start("BELRAVEL", out plugin);
            // all is advised on every action, import only on the import action.
            var all = new Sink();
            var import = new Sink();
            foreach (IAction action in plugin.Actions)
            {
                Advise(action, all);
            }
            Advise(plugin.GetAction(ImportKey), import);

            // A single call that must reach the sinks of every action.
            plugin.Actions.UpdateState();

            // all receives one call per action, three in total; import receives only the import
            // action's call, so events go only to sinks advised on the action that raises them.
            Assert.Equal(new[] { ExportKey, ImportKey, PriceComponentKey }, all.Calls.Select(c => c.Key).OrderBy(k => k, StringComparer.Ordinal));
            // Every call reports Visible with old and new value both true.
            Assert.All(all.Calls, c => Assert.Equal((ActionProp.ActionProp_Visible, (object)true, (object)true), (c.Prop, c.Old, c.New)));
            Assert.Equal(new[] { ImportKey }, import.Calls.Select(c => c.Key));
        }

        // A client enumerates the connection points of an action and the connections of each as COM has it: S_OK (0) when
        // all that were asked for are fetched, else S_FALSE (1), and the count written where the client asks for it.
        [Fact]
        public void J1_ConnectionPointsAndTheirConnectionsAreEnumerated()
        {
            Start("BELRAVEL", out Plugin plugin);
            IAction action = plugin.GetAction(ImportKey);
            var sink = new Sink();
            Advise(action, sink);
            // Native memory for the count, since these COM Next methods take the fetched count as
            // a pointer.
            IntPtr fetched = System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(int));
            try
            {
                ((IConnectionPointContainer)action).EnumConnectionPoints(out IEnumConnectionPoints points);
                var point = new IConnectionPoint[2];
                // Two are asked for and one exists, so Next returns S_FALSE with a count of 1.
                Assert.Equal(1, points.Next(2, point, fetched));
                Assert.Equal(1, System.Runtime.InteropServices.Marshal.ReadInt32(fetched));
                point[0].GetConnectionInterface(out Guid events);
                // The one connection point is the one for IActionEvents.
                Assert.Equal(typeof(IActionEvents).GUID, events);

                point[0].EnumConnections(out IEnumConnections connections);
                var data = new CONNECTDATA[1];
                // The single advised sink fills the one slot: S_OK, count 1, and the very object
                // that was advised.
                Assert.Equal(0, connections.Next(1, data, fetched));
                Assert.Equal(1, System.Runtime.InteropServices.Marshal.ReadInt32(fetched));
                Assert.Same(sink, data[0].pUnk);
                // A second Next finds nothing left: S_FALSE and a count of 0.
                Assert.Equal(1, connections.Next(1, data, fetched));
                Assert.Equal(0, System.Runtime.InteropServices.Marshal.ReadInt32(fetched));
            }
            finally
            {
                // Freed in finally so a failing assertion does not leak it.
                System.Runtime.InteropServices.Marshal.FreeHGlobal(fetched);
            }
        }

        // ---------- J2 OEX import ----------

        [Fact]
        public void J2_Import_AdvancedMode_MakesTheProjectWithHeaderAddressesTextsItemsAndDiscount()
        {
            // Application key BELRAVEL gives the import that takes header texts and addresses (the
            // simple-mode test passes an empty key); prices are read.
            HostApplication app = StartAndImport("BELRAVEL", SamplePath, true);

            ProjectSettings settings = app.ProjectManager.CurrentProject.ProjectSettings;
            Assert.Equal("P-2026-118", settings.ProjectNumber);
            Assert.Equal("Anna Berger", settings.PersonInCharge);
            Assert.Equal("EUR", ((BasketConfig)app.ProjectManager.CurrentProject.Basket).Currency);
            Assert.Equal(new[] { "de" }, (string[])app.Locale.GetEffectiveProductDataLanguages());
            // The two header lines come back joined by a single "\n".
            Assert.Equal("Angebot Wohnzimmer Familie Sommer\nLieferung frei Haus", HeaderText(app, "10"));
            Assert.Equal("30 Tage netto, 14 Tage 2 % Skonto", HeaderText(app, "80"));
            Assert.Equal("Anlieferung nur werktags", HeaderText(app, "50"));

            belravelHead head = belravelStructure.Read(app).Head;
            Assert.Equal("P-2026-118", head.Project.ProjectNumber);
            // Three addresses in this order: the customer address of the file yields both SO and
            // SH, with the same data as checked below, plus the employee address EU.
            Assert.Equal(new[] { "SO", "SH", "EU" }, head.AddressData.Addresses.Select(a => a.Type.ToString()));
            belravelAddress invoice = Address(head, belravelAddressTypes.SO), shipping = Address(head, belravelAddressTypes.SH), employee = Address(head, belravelAddressTypes.EU);
            foreach (belravelAddress customer in new[] { invoice, shipping })
            {
                Assert.Equal(new[] { "K-40711", "Möbelhaus Sommer GmbH", "Einkauf", "Lindenstraße", "12", "DE", "50667", "Köln" },
                    new[] { customer.AddressNumber, customer.Name1, customer.Name2, customer.Street, customer.StreetNo, customer.CountryCode, customer.PostalCode, customer.Location });
            }
            // The Communications helper formats each entry as type, space, value.
            Assert.Equal(new[] { "TEL +49 221 123456", "EMA einkauf@sommer.example" }, Communications(shipping.Contacts.Single()));
            belravelContact sales = invoice.Contacts.Single();
            Assert.Equal(new[] { "Frau", "Anna", "Berger" }, new[] { sales.Title, sales.Firstname, sales.Lastname });
            Assert.Equal(new[] { "MOB +49 170 5550101" }, Communications(sales));
            belravelContact employeeContact = employee.Contacts.Single();
            Assert.Equal(new[] { "Herr", "Jonas", "Keller", "Hauptstraße", "3", "80331", "München" },
                new[] { employeeContact.Title, employeeContact.Firstname, employeeContact.Lastname, employee.Street, employee.StreetNo, employee.PostalCode, employee.Location });
            Assert.Equal(new[] { "EMA j.keller@alnora.example" }, Communications(employeeContact));

            // Top-level articles in import order as number, quantity and description, the last
            // flagged as an alternative position.
            Assert.Equal(new[] { "LU-SOF3 2 Sofa 3-Sitzer", "TA-T180 1 Esstisch 180 x 90 cm", "SB-220 1 Sideboard nach Maß", "LU-SES1 1 Sessel alternative" },
                Articles(app).Select(a => a.BaseArticleNumber + " " + a.Quantity + " " + a.ShortDescription + (a.AlternativePosition ? " alternative" : "")));

            // true asks for the basket-level calculation, where the header discount is kept as a
            // DOCCHARGE entry.
            Calculation header = (Calculation)app.BasketModule.CurrentBasketView.Basket.GetCalculation(true);
            Assert.Equal(1, header.GetNumDiscounts(DiscountType.DOCCHARGE));
            Assert.Equal("Objektrabatt", header.GetDiscountLabel(DiscountType.DOCCHARGE, 0));
            // ExtractPercentage turns the stored discount into the rate 5.
            Assert.Equal(5m, belravelStructure.ExtractPercentage(header.GetDiscount(DiscountType.DOCCHARGE, 0)));
        }

        [Fact]
        public void J2_Import_ItemsAreCatalogOrUserArticlesWithTheirTextsAndPricesOnlyWhenAsked()
        {
            HostApplication app = StartAndImport("BELRAVEL", SamplePath, true);
            ArticleItem[] articles = Articles(app);
            // Article texts are read through a TextManager2 created from the basket.
            var texts = (TextManager2)app.BasketModule.CurrentBasketView.Basket.CreateArticleTextManager();

            ArticleItem sofa = articles[0], table = articles[1], sideboard = articles[2];
            Assert.Equal(new[] { "Alnora Polstermöbel", "LUNA.BEZUG=STOFF-GRAU;LUNA.FUSS=EICHE" }, new[] { sofa.ManufacturerName, sofa.VariantCode });
            Assert.Equal("Bezug Stoff grau, Füße Eiche", texts.GetText(sofa, "22", "de"));
            Assert.Equal("Lieferzeit 6 Wochen", texts.GetText(table, "41", "de"));
            // The sideboard becomes a user article carrying manufacturer, series and feature text
            // from the file, while sofa and table are catalog articles.
            Assert.IsAssignableFrom<UserArticleItem2>(sideboard);
            Assert.False(sofa is UserArticleItem2 || table is UserArticleItem2);
            Assert.Equal(new[] { "WERK", "SONDER", "Sideboard 220 cm, Nussbaum massiv\n4 Türen, 2 Schubkästen" },
                new[] { sideboard.ManufacturerId, sideboard.SeriesId, sideboard.FeatureText });
            // Order is sales, net, purchase, gross purchase; 1534.25 is 95 % of 1615.
            Assert.Equal(new[] { 1615m, 1534.25m, 807.50m, 0m }, Prices(sofa));
            Assert.Equal(new[] { 980m, 980m, 0m, 520m }, Prices(sideboard));

            // A second import without prices builds a new application, which replaces the static
            // one.
            app = StartAndImport("BELRAVEL", SamplePath, false);
            articles = Articles(app);
            // Without prices the sofa has net equal to its sales price of 1615 and no purchase
            // prices, and the user-article sideboard has no price at all.
            Assert.Equal(new[] { 1615m, 1615m, 0m, 0m }, Prices(articles[0]));
            Assert.Equal(new[] { 0m, 0m, 0m, 0m }, Prices(articles[2]));
        }

        [Fact]
        public void J2_Import_SimpleMode_TakesNoHeaderTextsNorAddresses_ButProjectNumberAndItems()
        {
            // Empty application key: the import runs in simple mode.
            HostApplication app = StartAndImport("", SamplePath, true);

            Assert.Equal("P-2026-118", app.ProjectManager.CurrentProject.ProjectSettings.ProjectNumber);
            // Person in charge and header texts stay empty, and below no address is taken, yet the
            // project number and all four articles arrive.
            Assert.Equal("", app.ProjectManager.CurrentProject.ProjectSettings.PersonInCharge);
            Assert.Equal("", HeaderText(app, "10"));
            belravelHead head = belravelStructure.Read(app).Head;
            Assert.Equal("P-2026-118", head.Project.ProjectNumber);
            Assert.Empty(head.AddressData.Addresses);
            Assert.Equal(4, Articles(app).Length);
        }

        [Fact]
        public void J2_Import_AdvancedModeWithoutCustomerSU_TakesEveryAddressByItsType()
        {
            XmlDocument oex = Sample();
            // Turns the customer address SU into SO, so the file no longer holds an SU address.
            oex.SelectSingleNode("//hdrAddress/vAddressType[text()='SU']").InnerText = "SO";

            HostApplication app = StartAndImport("BELRAVEL", Save(oex), true);

            belravelHead head = belravelStructure.Read(app).Head;
            // Without SU no SH address is derived; each address keeps its own type.
            Assert.Equal(new[] { "SO", "EU" }, head.AddressData.Addresses.Select(a => a.Type.ToString()));
            belravelAddress customer = Address(head, belravelAddressTypes.SO), employee = Address(head, belravelAddressTypes.EU);
            // Name1 now holds both name lines joined by a space.
            Assert.Equal(new[] { "Möbelhaus Sommer GmbH Einkauf", "Lindenstraße", "Köln" }, new[] { customer.Name1, customer.Street, customer.Location });
            Assert.Equal(new[] { "TEL +49 221 123456", "EMA einkauf@sommer.example" }, Communications(customer.Contacts.Single()));
            // The employee's Name1 is first and last name joined; title, first and last name also
            // fill its single contact.
            Assert.Equal(new[] { "Jonas Keller", "Jonas", "Keller", "Herr" },
                new[] { employee.Name1, employee.Contacts.Single().Firstname, employee.Contacts.Single().Lastname, employee.Contacts.Single().Title });
            // Unlike the import of the unchanged file, the person in charge stays empty here.
            Assert.Equal("", app.ProjectManager.CurrentProject.ProjectSettings.PersonInCharge);
        }

        [Theory]
        [InlineData("ORDERS", "vOrderQuantity")]
        [InlineData("REQOTE", "vRequQuantity")]
        public void J2_Import_QuantityIsReadByDocumentType(string documentType, string quantityElement)
        {
            XmlDocument oex = Sample();
            oex.SelectSingleNode("//vDocumentType").InnerText = documentType;
            // Each quote quantity is replaced by the element the document type calls for,
            // increased by 2.
            foreach (XmlNode quantity in oex.SelectNodes("//vQuoteQuantity"))
            {
                XmlElement renamed = oex.CreateElement(quantityElement);
                renamed.InnerText = (int.Parse(quantity.InnerText) + 2).ToString();
                quantity.ParentNode.ReplaceChild(renamed, quantity);
            }

            HostApplication app = StartAndImport("BELRAVEL", Save(oex), true);

            // The quantities 2, 1, 1, 1 of the file come back as 4, 3, 3, 3, so the import read
            // the renamed element.
            Assert.Equal(new[] { 4d, 3d, 3d, 3d }, Articles(app).Select(a => a.Quantity));
        }

        [Fact]
        public void J2_Import_HeaderDiscountsTakeTheRateOrElseTheValue()
        {
            XmlDocument oex = Sample();
            XmlNode header = oex.SelectSingleNode("//docHeader");
            // Copies the existing pricing element, which carries a rate, as a second header
            // discount.
            XmlNode byValue = header.AppendChild(oex.SelectSingleNode("//hdrPricing").CloneNode(true));
            byValue.RemoveChild(byValue.SelectSingleNode("vConditionRate"));
            byValue.SelectSingleNode("vConditionText").InnerText = "Treuebonus";
            // The copy now has the value 50.5 and no rate.
            byValue.AppendChild(oex.CreateElement("vConditionValue")).InnerText = "50.5";

            HostApplication app = StartAndImport("BELRAVEL", Save(oex), true);

            Calculation calculation = (Calculation)app.BasketModule.CurrentBasketView.Basket.GetCalculation(true);
            Assert.Equal(2, calculation.GetNumDiscounts(DiscountType.DOCCHARGE));
            Assert.Equal(new[] { "Objektrabatt", "Treuebonus" }, new[] { calculation.GetDiscountLabel(DiscountType.DOCCHARGE, 0), calculation.GetDiscountLabel(DiscountType.DOCCHARGE, 1) });
            object second = calculation.GetDiscount(DiscountType.DOCCHARGE, 1);
            // Without a rate the discount is stored as an amount of 50.5, not as a percentage.
            Assert.False(belravelStructure.IsPercentageSet(second));
            Assert.Equal(50.5m, belravelStructure.ExtractSinglePrice(second));
        }

        [Fact]
        public void J2_Import_AnotherDocumentTypeEndsInTheException_ThePluginShows()
        {
            XmlDocument oex = Sample();
            oex.SelectSingleNode("//vDocumentType").InnerText = "INVOIC";
            // Only to set Plugin.ApplicationBELRAVEL, which the import below is given.
            Start("BELRAVEL", out _);

            using (FileStream stream = File.OpenRead(Save(oex)))
            {
                var import = new SimpleOexImport(stream, Plugin.ApplicationBELRAVEL);
                // The file still passes the schema check; OpenDocument is what rejects the
                // document type.
                Assert.True(import.IsValidSchema());
                // Assert.Throws requires exactly Exception, not a subclass.
                Exception e = Assert.Throws<Exception>(() => import.OpenDocument(true, Plugin.InAdvancedMode));
                Assert.Contains("Wrong OEX-Type", e.Message);
            }
        }

        // ---------- J3 OEX export ----------

        [Fact]
        public void J3_Export_WritesTheHeaderAndOneDocItemPerArticleThatIsNoAlternative()
        {
            HostApplication app = StartAndImport("BELRAVEL", SamplePath, true);
            string file = Path.Combine(folder, "export.oex");

            // Exports in language de only; true means the file was written.
            Assert.True(new SimpleOexExport(app).SaveDocument(belravelStructure.Read(app), file, new List<string> { "de" }));

            var oex = new XmlDocument();
            oex.Load(file);
            XmlNode header = oex.SelectSingleNode("/oexDocFrame/oexFile/oexDocument/docHeader");
            Assert.Equal(new[] { "K-40711", "EUR", "de" }, Values(header, "vClientNumber", "vDocCurrency", "vDocLanguage"));
            Assert.Equal(new[] { "SO", "SH", "EU" }, Values(header, "hdrAddress/vAddressType"));
            Assert.Equal(new[] { "Möbelhaus Sommer GmbH", "Köln", "SU", "Anna", "Berger", "MOB", "+49 170 5550101" },
                Values(header, "hdrAddress[1]/vName1", "hdrAddress[1]/vLocation", "hdrAddress[1]/hdrContact/vContactType", "hdrAddress[1]/hdrContact/vFirstName",
                    "hdrAddress[1]/hdrContact/vLastName", "hdrAddress[1]/hdrContact/hdrCom/vComType", "hdrAddress[1]/hdrContact/hdrCom/vComValue"));
            // The ORD date is the day of the export, so it is compared with today in yyyyMMdd
            // form.
            Assert.Equal(new[] { "ORD", DateTime.Now.ToString("yyyyMMdd") }, Values(header, "hdrDateTime/vDateTimeType", "hdrDateTime/vDateValue"));
            Assert.Equal(new[] { "PJN", "P-2026-118" }, Values(header, "hdrOrgData/vOrgDataType", "hdrOrgData/vOrgDataValue"));
            Assert.Equal(new[] { "HEAD", "DCON", "PAYC" }, Values(header, "hdrText/vTextType"));
            // The two lines of the first header text become two vTextContent elements.
            Assert.Equal(new[] { "Angebot Wohnzimmer Familie Sommer", "Lieferung frei Haus" }, Values(header, "hdrText[1]/vTextContent"));
            Assert.Equal(new[] { "TPNE", "TGRO", "TNET", "DISH", "TNEH" }, Values(header, "hdrPricing/vConditionType"));
            // Header values carry two decimals, as in 5490.00, while the rate is written as 5.
            Assert.Equal(new[] { "5490.00", "5", "Objektrabatt", "5328.50" },
                Values(header, "hdrPricing[2]/vConditionValue", "hdrPricing[4]/vConditionRate", "hdrPricing[4]/vConditionText", "hdrPricing[5]/vConditionValue"));

            XmlNodeList items = oex.SelectNodes("/oexDocFrame/oexFile/oexDocument/docItem");
            // Four articles were imported but the alternative one is left out, so the count is 3.
            Assert.Equal("3", oex.SelectSingleNode("//oexDocument/@aItemCount").Value);
            Assert.Equal(new[] { "LU-SOF3", "TA-T180", "SB-220" }, items.Cast<XmlNode>().Select(i => i.SelectSingleNode("vVendorArticleNo").InnerText));
            // The catalog articles get status O, the user-article sideboard S.
            Assert.Equal(new[] { "O", "O", "S" }, items.Cast<XmlNode>().Select(i => i.SelectSingleNode("vVendorArticleNo/@aStatus").Value));
            XmlNode sofa = items[0];
            Assert.Equal(new[] { "LU-SOF3", "ALNORA", "LUNA", "2", "Luna" }, Values(sofa, "vConfigurationArticleNo", "vVendorID", "vVendorSeries", "vOrderQuantity", "itmOrgData/vOrgDataValue"));
            Assert.Equal(new[] { "LUNA", "BEZUG", "STOFF-GRAU", "BEZUG", "STOFF-GRAU", "FUSS", "EICHE" },
                Values(sofa, "itmConfiguration[1]/vClassID", "itmConfiguration[1]/vOptionID", "itmConfiguration[1]/vValueID",
                    "itmConfiguration[1]/itmConfigText/vOptionText", "itmConfiguration[1]/itmConfigText/vValueText", "itmConfiguration[2]/vOptionID", "itmConfiguration[2]/vValueID"));
            Assert.Equal(new[] { "ITEM", "de", "Bezug Stoff grau, Füße Eiche" }, Values(sofa, "itmText/vTextType", "itmText/vTextLanguage", "itmText/vTextContent"));
            Assert.Equal(new[] { "SGRO", "SNET", "TGRO", "TNET" }, Values(sofa, "itmPricing/vConditionType"));
            // Item values have no fixed decimals; the totals are single price times quantity 2: 2
            // × 1615 = 3230 and 2 × 1534.25 = 3068.5.
            Assert.Equal(new[] { "1615", "1534.25", "3230", "3068.5" }, Values(sofa, "itmPricing/vConditionValue"));
            // The sideboard's two-line feature text becomes an ADAG text with one vTextContent per
            // line.
            Assert.Equal(new[] { "ADAG", "Sideboard 220 cm, Nussbaum massiv", "4 Türen, 2 Schubkästen" }, Values(items[2], "itmText/vTextType", "itmText/vTextContent[1]", "itmText/vTextContent[2]"));
        }

        [Fact]
        public void J3_Export_ToAFileThatCannotBeWritten_ReportsFailure()
        {
            HostApplication app = StartAndImport("BELRAVEL", SamplePath, true);

            // The subfolder missing does not exist; SaveDocument reports this by returning false
            // rather than throwing.
            Assert.False(new SimpleOexExport(app).SaveDocument(belravelStructure.Read(app), Path.Combine(folder, "missing", "export.oex"), new List<string> { "de" }));
        }

        // ---------- J4 price components ----------

        [Fact]
        public void J4_PriceComponents_ShowsEveryTopLevelArticleWithTheNamesOfItsSalesPriceComponents()
        {
            // No import here: the basket is filled directly with two catalog articles.
            HostApplication app = Start("BELRAVEL", out Plugin plugin);
            var basket = (Basket4)app.ProjectManager.CurrentProject.Basket;
            foreach (string[] article in new[] { new[] { "BELMO", "TAVOLA", "TA-T180" }, new[] { "ALNORA", "LUNA", "LU-SOF3" } })
            {
                Catalog catalog;
                // LookupArticle takes manufacturer, series and article number and returns the
                // catalog through its out parameter; the node and that catalog's package make the
                // article info.
                var node = (PDBNode)app.CatalogManager.LookupArticle(article[0], article[1], article[2], "", out catalog);
                // Inserted at the top folder, table first, which is the order the message lists
                // them in.
                basket.InsertArticle(basket.TopFolderId, "", basket.CreateArticleInfo(catalog.Package, node), "");
            }

            // Runs the action itself; its result appears only in a message box, so the helper
            // captures the box's text.
            string shown = CaptureMessageBox(() => plugin.GetAction(PriceComponentKey).Activated());

            // Per article: a line of number and description, one line per sales price component
            // name, then a line of hashes, each ended by CRLF.
            Assert.Equal("TA-T180 Esstisch 180 x 90 cm\r\nBase\r\nOption\r\n####################\r\n"
                + "LU-SOF3 Sofa 3-Sitzer\r\nBase\r\nFabric\r\nOption\r\n####################\r\n", shown);
        }

        // ---------- helpers ----------

        private static HostApplication Start(string applicationKey, out Plugin plugin)
        {
            // de and EUR are the language and currency the later assertions expect.
            var app = new HostApplication(applicationKey, "de", "EUR", new string[0], 19m);
            plugin = new Plugin();
            // Initialize stores app in the static Plugin.ApplicationBELRAVEL, replacing the one of
            // any earlier test.
            plugin.Initialize(app);
            return app;
        }

        /// <summary>What PluginImportAction.Activated runs after its dialogs (file chosen, "read prices?" answered).</summary>
        private static HostApplication StartAndImport(string applicationKey, string oexFile, bool readPrices)
        {
            HostApplication app = Start(applicationKey, out _);
            using (FileStream stream = File.OpenRead(oexFile))
            {
                // The import is given the application from the static field Start just set.
                var import = new SimpleOexImport(stream, Plugin.ApplicationBELRAVEL);
                // An invalid file fails the test here rather than somewhere inside OpenDocument.
                Assert.True(import.IsValidSchema());
                import.OpenDocument(readPrices, Plugin.InAdvancedMode);
            }
            return app;
        }

        private static string SamplePath
        {
            get
            {
                // CodeBase is a file URI; LocalPath turns it into a path, and the loop climbs one
                // parent at a time up to the root.
                for (var dir = new DirectoryInfo(Path.GetDirectoryName(new Uri(typeof(PluginTests).Assembly.CodeBase).LocalPath)); dir != null; dir = dir.Parent)
                {
                    string path = Path.Combine(dir.FullName, "example", "sample.oex");
                    if (File.Exists(path))
                        return path;
                }
                // Reached only when no folder on the way up holds example/sample.oex.
                throw new FileNotFoundException("example/sample.oex above the test assembly");
            }
        }

        /// <summary>
        /// A fresh copy on each call, so the edits of one test never reach another.
        /// </summary>
        private static XmlDocument Sample()
        {
            var oex = new XmlDocument();
            oex.Load(SamplePath);
            return oex;
        }

        private string Save(XmlDocument oex)
        {
            // A new GUID per call, so several variants saved within one test do not overwrite each
            // other.
            string path = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".oex");
            oex.Save(path);
            return path;
        }

        /// <summary>
        /// Only direct children of the top folder, in basket order; Cast throws if any of them is
        /// not an ArticleItem.
        /// </summary>
        private static ArticleItem[] Articles(HostApplication app)
            => ((_Basket)app.ProjectManager.CurrentProject.Basket).TopFolder.Children.Cast<ArticleItem>().ToArray();

        /// <summary>Single sales, net, purchase and gross purchase price.</summary>
        private static decimal[] Prices(ArticleItem article)
        {
            // false asks for the article's own calculation rather than the basket's.
            var calculation = (ArticleCalculation4)article.GetCalculation(false);
            // Each raw price value goes through ExtractSinglePrice to become a decimal.
            return new[] { calculation.GetSalesPrice(), calculation.GetNetPrice(), calculation.GetPurchasePrice(), calculation.GetGrossPurchasePrice() }
                .Select(belravelStructure.ExtractSinglePrice).ToArray();
        }

        private static string HeaderText(HostApplication app, string textId)
        {
            Basket basket = app.BasketModule.CurrentBasketView.Basket;
            // The basket-level text with that id in language de; the simple-mode test expects an
            // empty string when the import set none.
            return basket.CreateBasketTextManager().GetText(basket, textId, "de");
        }

        private static belravelAddress Address(belravelHead head, belravelAddressTypes type)
            => head.AddressData.Addresses.Single(a => a.Type == type);

        private static string[] Communications(belravelContact contact)
            => contact.Communications.Select(c => c.Type + " " + c.Value).ToArray();

        /// <summary>
        /// Matches of each XPath in the order given, each contributing all its matches or none, so
        /// an expected array must agree in both count and order.
        /// </summary>
        private static string[] Values(XmlNode node, params string[] xpaths)
            => xpaths.SelectMany(x => node.SelectNodes(x).Cast<XmlNode>().Select(n => n.InnerText)).ToArray();

        private static void Advise(IAction action, Sink sink)
        {
            // The IID of IActionEvents selects the connection point.
            Guid events = typeof(IActionEvents).GUID;
            IConnectionPoint point;
            ((IConnectionPointContainer)action).FindConnectionPoint(ref events, out point);
            int cookie;
            // The cookie is not kept; the sink stays advised for the rest of the test.
            point.Advise(sink, out cookie);
        }

        private class Sink : IActionEvents
        {
            /// <summary>
            /// Every call in arrival order, with key, property, old and new value.
            /// </summary>
            public readonly List<(string Key, ActionProp Prop, object Old, object New)> Calls = new List<(string, ActionProp, object, object)>();

            public void PropertyChanged(string key, ActionProp prop, object oldValue, object newValue) => Calls.Add((key, prop, oldValue, newValue));
        }

        /// <summary>
        /// Runs the action (needs an X display, e.g. xvfb-run); a timer on the same thread finds the message box it opens,
        /// reads its text (Mono's MessageBoxForm keeps it in the private field msgbox_text) and closes it.
        /// </summary>
        private static string CaptureMessageBox(Action action)
        {
            // Stays null unless a form with the message-box field is found, which makes the final
            // assertion fail.
            string text = null;
            int ticks = 0;
            // A Windows Forms timer ticks on the thread that created it, so every 100 ms it runs
            // inside the message box's modal loop while action() blocks.
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    ticks++;
                    // ToArray copies the list first, because closing a form changes OpenForms
                    // during the loop.
                    foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToArray())
                    {
                        FieldInfo field = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                        if (field != null)
                            text = (string)field.GetValue(form);
                        // The message box is closed once its text is read; after more than 100
                        // ticks, about 10 seconds, any open form is closed so the test cannot
                        // hang.
                        if (field != null || ticks > 100)
                            form.Close();
                    }
                };
                timer.Start();
                action();
            }
            // null here means no message box was found while the action ran.
            Assert.NotNull(text);
            return text;
        }
    }
}
