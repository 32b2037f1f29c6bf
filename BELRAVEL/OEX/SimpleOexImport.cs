/*
 * Imports an OEX XML document into the application passed to the constructor. LoadXml turns the
 * given source into an XmlDocument once, and OpenDocument walks it to fill a new project.
 * OpenDocument checks the document type and writes header data into a belravelDocument that
 * belravelStructure.Write hands to the application. It then inserts one basket item per docItem
 * with its quantity, prices and texts, and finally applies header DISH conditions as document
 * discounts. IsValidSchema checks XML against an XSD file beside the executing assembly. Most
 * per-field parsing failures are swallowed, so one bad value does not stop the import.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using Torrilix.Utilities.BRITETEC;
using Torrilix.Utilities.BRITETEC.BELRAVEL;
using OBKServer;
using EAICOM;
using Torrilix.Utilities.Xml;

namespace Torrilix.Utilities.OEX
{
    /// <summary>
    /// Holds one parsed document and its target application; create one per OEX source, then call
    /// OpenDocument and/or IsValidSchema.
    /// </summary>
    public class SimpleOexImport
    {
        /// <summary>
        /// Parsed in the constructor and only read afterwards; when the source was an XmlDocument,
        /// this is that same instance, so later outside changes to it are seen here.
        /// </summary>
        private XmlDocument Document;
        /// <summary>
        /// Target whose project manager, catalog manager, locale and basket module OpenDocument
        /// writes into.
        /// </summary>
        private OBKServer.Application Application;

        /// <summary>
        /// Parsing happens here, so a malformed or unsupported source fails at construction, before
        /// any project is created.
        /// </summary>
        public SimpleOexImport(object XmlSource, Application obkApplication)
        {
            this.Document = LoadXml(XmlSource);
            this.Application = obkApplication;
        }

        /// <summary>
        /// Picks the Load overload by the lowercased simple name of the runtime type. It then falls
        /// back to type tests, so subclasses of Stream, TextReader or XmlReader (for example a
        /// StreamReader) are still accepted. A null source throws from GetType.
        /// </summary>
        private static XmlDocument LoadXml(object XmlSource)
        {
            var document = new XmlDocument();
            // With no resolver, external resources such as DTDs or entities referenced by the XML
            // are not fetched during Load.
            document.XmlResolver = null;
            switch (XmlSource.GetType().Name.ToLower())
            {
                case "filestream":
                    document.Load((System.IO.FileStream)XmlSource);
                    break;
                case "memorystream":
                    document.Load((System.IO.MemoryStream)XmlSource);
                    break;
                case "stream":
                    document.Load((System.IO.Stream)XmlSource);
                    break;
                // XmlDocument.Load(string) treats the string as a file path or URL, not as XML
                // text.
                case "string":
                    document.Load((string)XmlSource);
                    break;
                case "textreader":
                    document.Load((System.IO.TextReader)XmlSource);
                    break;
                case "xmlreader":
                    document.Load((System.Xml.XmlReader)XmlSource);
                    break;
                case "xmldocument":
                    // Returns the caller's instance itself rather than a parsed copy; the empty
                    // document created above is discarded.
                    document = (System.Xml.XmlDocument)XmlSource;
                    break;
                default:
                    if (XmlSource is System.IO.Stream)
                        document.Load((System.IO.Stream)XmlSource);
                    else if (XmlSource is System.IO.TextReader)
                        document.Load((System.IO.TextReader)XmlSource);
                    else if (XmlSource is System.Xml.XmlReader)
                        document.Load((System.Xml.XmlReader)XmlSource);
                    else
                        throw new Exception("Wrong XmlSource type (allowed is Stream, String, TextReader, XmlReader)");
                    break;
            }
            return document;
        }



        /// <summary>
        /// ReadPrices decides whether the OGRO, VGRO, SGRO and SNET item prices are written.
        /// InAdvancedMode decides whether header texts and addresses are imported. Currency,
        /// language, project number, items and header discounts are imported in both modes.
        /// </summary>
        public void OpenDocument(bool ReadPrices, bool InAdvancedMode)
        {
            Application omsApplication = this.Application;

            // Handle document
            XMLHandler xmlHandler = new XMLHandler(Document);
            // A new project must exist before its basket is fetched. The document type is checked
            // only after this, so an unsupported type still leaves a new empty project behind.
            omsApplication.ProjectManager.NewProject();
            // Every item and header text below goes into this basket of the new project.
            EAICOM.Basket4 vDoc = (EAICOM.Basket4)omsApplication.ProjectManager.CurrentProject.Basket;
            EAICOM.CatalogManager catalogManager = omsApplication.CatalogManager;

            string strDocType = xmlHandler.SelectNode("/oexDocFrame/oexFile/vDocumentType").InnerText;
            OexSpecifications docType = OexSpecifications.None;

            // Matching is case-insensitive through ToUpper; any value other than the three listed
            // keeps None and aborts the import below.
            switch (strDocType.ToUpper())
            {
                case "QUOTES":
                    docType = OexSpecifications.QUOTES;
                    break;

                case "REQOTE":
                    docType = OexSpecifications.REQOTE;
                    break;

                case "ORDERS":
                    docType = OexSpecifications.ORDERS;
                    break;
            }

            if (docType == OexSpecifications.None)
            {
                throw new Exception("Wrong OEX-Type. Only Quotes, Requotes and Orders are allowed with this version!");
            }

            belravelDocument belravelDoc = new belravelDocument();
            // Header data collected in this head reaches the application only when
            // belravelStructure.Write runs after the header section.
            belravelHead head = belravelDoc.Head;

            // Each header lookup is optional: a missing node leaves the matching setting
            // untouched.
            XmlNode tempNode = xmlHandler.SelectNode("/oexDocFrame/oexFile/oexDocument/docHeader/vDocCurrency");
            if (tempNode != null)
            {
                // The basket object is cast to BasketConfig, and the currency is set through that
                // interface.
                EAICOM.BasketConfig basketConfig = (EAICOM.BasketConfig)vDoc;
                basketConfig.Currency = tempNode.InnerText;
            }

            tempNode = xmlHandler.SelectNode("/oexDocFrame/oexFile/oexDocument/docHeader/vDocLanguage");
            if (tempNode != null)
            {
                // The same language is used for both catalog and product data.
                omsApplication.Locale.SetCatalogLanguages(tempNode.InnerText);
                omsApplication.Locale.SetProductDataLanguages(tempNode.InnerText);
            }

            // Selects the vOrgDataValue that follows the vOrgDataType equal to PJN. The number
            // goes both to the live project settings and to the head written later.
            tempNode = xmlHandler.SelectNode("/oexDocFrame/oexFile/oexDocument/docHeader/hdrOrgData/vOrgDataType[text()='PJN']/following-sibling::vOrgDataValue");
            if (tempNode != null)
            {
                omsApplication.ProjectManager.CurrentProject.ProjectSettings.ProjectNumber = tempNode.InnerText;
                head.Project.ProjectNumber = tempNode.InnerText;
            }

            if (InAdvancedMode)
            {
                // Texts Head
                tempNode = xmlHandler.SelectNode("/oexDocFrame/oexFile/oexDocument/docHeader/hdrText/vTextType[text()='HEAD']/parent::hdrText");
                if (tempNode != null)
                {
                    string language = xmlHandler.GetChildNodeValue(tempNode, "vTextLanguage");
                    string content = string.Join("\n", xmlHandler.GetChildNodeValues(tempNode, "vTextContent"));

                    var tm = vDoc.CreateBasketTextManager();
                    tm.SetText(vDoc, "10", language, content);
                }

                // Texts Conditions
                tempNode = xmlHandler.SelectNode("/oexDocFrame/oexFile/oexDocument/docHeader/hdrText/vTextType[text()='PAYC']/parent::hdrText");
                if (tempNode != null)
                {
                    string language = xmlHandler.GetChildNodeValue(tempNode, "vTextLanguage");
                    string content = string.Join("\n", xmlHandler.GetChildNodeValues(tempNode, "vTextContent"));

                    var tm = vDoc.CreateBasketTextManager();
                    tm.SetText(vDoc, "80", language, content);
                }

                // Texts Distribution
                tempNode = xmlHandler.SelectNode("/oexDocFrame/oexFile/oexDocument/docHeader/hdrText/vTextType[text()='DCON']/parent::hdrText");
                if (tempNode != null)
                {
                    string language = xmlHandler.GetChildNodeValue(tempNode, "vTextLanguage");
                    string content = string.Join("\n", xmlHandler.GetChildNodeValues(tempNode, "vTextContent"));

                    var tm = vDoc.CreateBasketTextManager();
                    tm.SetText(vDoc, "50", language, content);
                }


                #region Adresses
                // Customer
                tempNode = xmlHandler.SelectNode("/oexDocFrame/oexFile/oexDocument/docHeader/hdrAddress/vAddressType[text()='SU']/parent::hdrAddress");
                if (tempNode != null)
                {
                	belravelAddress custInvoiceAddress = head.AddressData.AddAddress(belravelAddressTypes.SO);
                    belravelAddress custShippingAddress = head.AddressData.AddAddress(belravelAddressTypes.SH);

                    // When vVendorNumber is present in the header, it becomes the address number
                    // of both copies.
                    XmlNode vendorNumberNode = xmlHandler.SelectNode("/oexDocFrame/oexFile/oexDocument/docHeader/vVendorNumber");
                    if (vendorNumberNode != null)
                    {
                        custInvoiceAddress.AddressNumber = vendorNumberNode.InnerText;
                        custShippingAddress.AddressNumber = vendorNumberNode.InnerText;
                    }

                    string strTemp = xmlHandler.GetChildNodeValue(tempNode, "vName1");
                    custInvoiceAddress.Name1 = strTemp;
                    custShippingAddress.Name1 = strTemp;
                    strTemp = xmlHandler.GetChildNodeValue(tempNode, "vName2");
                    custInvoiceAddress.Name2 = strTemp;
                    custShippingAddress.Name2 = strTemp;
                    strTemp = xmlHandler.GetChildNodeValue(tempNode, "vStreet");
                    custInvoiceAddress.Street = strTemp;
                    custShippingAddress.Street = strTemp;
                    strTemp = xmlHandler.GetChildNodeValue(tempNode, "vStreetNo");
                    custInvoiceAddress.StreetNo = strTemp;
                    custShippingAddress.StreetNo = strTemp;
                    strTemp = xmlHandler.GetChildNodeValue(tempNode, "vCountryCode");
                    custInvoiceAddress.CountryCode = strTemp;
                    custShippingAddress.CountryCode = strTemp;
                    strTemp = xmlHandler.GetChildNodeValue(tempNode, "vPostalCode");
                    custInvoiceAddress.PostalCode = strTemp;
                    custShippingAddress.PostalCode = strTemp;
                    strTemp = xmlHandler.GetChildNodeValue(tempNode, "vLocation");
                    custInvoiceAddress.Location = strTemp;
                    custShippingAddress.Location = strTemp;
                    strTemp = xmlHandler.GetChildNodeValue(tempNode, "vPostalCodePOBox");
                    custInvoiceAddress.PostalCodePOBox = strTemp;
                    custShippingAddress.PostalCodePOBox = strTemp;
                    strTemp = xmlHandler.GetChildNodeValue(tempNode, "vPOBox");
                    custInvoiceAddress.POBox = strTemp;
                    custShippingAddress.POBox = strTemp;

                    // Communication entries become a single contact of type SU on the SH address.
                    // Enum.Parse needs vComType to match a belravelComTypes name exactly, case
                    // included; an unknown type throws and only that entry is skipped.
                    List<XmlNode> customerComNodes = xmlHandler.GetChildNodes(tempNode, "hdrCom");
                    if (customerComNodes != null && customerComNodes.Count > 0)
                    {
                        var CustomerContactPerson = custShippingAddress.AddContact(belravelContactTypes.SU);
                        foreach (System.Xml.XmlNode comNode in xmlHandler.GetChildNodes(tempNode, "hdrCom"))
                        {
                            try
                            {
                                CustomerContactPerson.AddCommunication((belravelComTypes)Enum.Parse(typeof(belravelComTypes), 
                                xmlHandler.GetChildNodeValue(comNode, "vComType")), 
                                xmlHandler.GetChildNodeValue(comNode, "vComValue"));
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }

                    // Sales Contact
                    XmlNode contactNode = xmlHandler.SelectNode("/oexDocFrame/oexFile/oexDocument/docHeader/hdrAddress/hdrContact/vContactType[text()='SC']/parent::hdrContact");
                    if (contactNode != null)
                    {
                        var salesPerson = custInvoiceAddress.AddContact(belravelContactTypes.SU);

                        string strFirstName = xmlHandler.GetChildNodeValue(contactNode, "vFirstName");
                        string strLastName = xmlHandler.GetChildNodeValue(contactNode, "vLastName");

                        salesPerson.Firstname = strFirstName;
                        salesPerson.Lastname = strLastName;

                        // PersonInCharge is the first and last name joined by a space, or the last
                        // name alone when the first is empty. For example, first "J" and last "K"
                        // give "J K", while first "" and last "K" give "K".
                        omsApplication.ProjectManager.CurrentProject.ProjectSettings.PersonInCharge = (strFirstName.Equals("")) ? strLastName : strFirstName + " " + strLastName;

                        salesPerson.Title = xmlHandler.GetChildNodeValue(contactNode, "vTitle");

                        foreach (XmlNode comNode in xmlHandler.GetChildNodes(contactNode, "hdrCom"))
                        {
                            try
                            {
                                salesPerson.AddCommunication((belravelComTypes)Enum.Parse(typeof(belravelComTypes), xmlHandler.GetChildNodeValue(comNode, "vComType")), xmlHandler.GetChildNodeValue(comNode, "vComValue"));
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }

                    // Employee
                    belravelAddress employeeData = head.AddressData.AddAddress(belravelAddressTypes.EU);
                    XmlNode employeeNode = xmlHandler.SelectNode("/oexDocFrame/oexFile/oexDocument/docHeader/hdrAddress/vAddressType[text()='EU']/parent::hdrAddress");
                    if (employeeNode != null)
                    {
                        var contactPerson = employeeData.AddContact(belravelContactTypes.SU);

                        contactPerson.Firstname = xmlHandler.GetChildNodeValue(employeeNode, "vName1");
                        contactPerson.Lastname = xmlHandler.GetChildNodeValue(employeeNode, "vName2");
                        contactPerson.Title = xmlHandler.GetChildNodeValue(employeeNode, "vTitle");

                        employeeData.Street = xmlHandler.GetChildNodeValue(employeeNode, "vStreet");
                        employeeData.StreetNo = xmlHandler.GetChildNodeValue(employeeNode, "vStreetNo");
                        employeeData.CountryCode = xmlHandler.GetChildNodeValue(employeeNode, "vCountryCode");
                        employeeData.PostalCode = xmlHandler.GetChildNodeValue(employeeNode, "vPostalCode");
                        employeeData.Location = xmlHandler.GetChildNodeValue(employeeNode, "vLocation");

                        foreach (XmlNode comNode in xmlHandler.GetChildNodes(employeeNode, "hdrCom"))
                        {
                            try
                            {
                                contactPerson.AddCommunication((belravelComTypes)Enum.Parse(typeof(belravelComTypes), xmlHandler.GetChildNodeValue(comNode, "vComType")), xmlHandler.GetChildNodeValue(comNode, "vComValue"));
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                else
                {
                    // Without an SU address, every hdrAddress becomes an address of the type
                    // parsed from vAddressType. Any exception, such as an unknown address or
                    // communication type, abandons the rest of that address. An address that
                    // AddAddress has already added stays in the head, partly filled.
                    List<XmlNode> tempNodes = xmlHandler.SelectNodes("/oexDocFrame/oexFile/oexDocument/docHeader/hdrAddress");
                    foreach (XmlNode addressNode in tempNodes)
                    {
                        try
                        {
                            belravelAddress tempAddress = head.AddressData.AddAddress((belravelAddressTypes)Enum.Parse(typeof(belravelAddressTypes), addressNode.GetChildNodeValue("vAddressType")));
                            var contactPerson = tempAddress.AddContact(belravelContactTypes.SU);

                            contactPerson.Firstname = xmlHandler.GetChildNodeValue(addressNode, "vName1");
                            contactPerson.Lastname = xmlHandler.GetChildNodeValue(addressNode, "vName2");
                            contactPerson.Title = xmlHandler.GetChildNodeValue(addressNode, "vTitle");
                            // Name1 joins the two names with a space, so two empty names give a
                            // single space.
                            tempAddress.Name1 = contactPerson.Firstname + " " + contactPerson.Lastname;

                            tempAddress.Street = xmlHandler.GetChildNodeValue(addressNode, "vStreet");
                            tempAddress.StreetNo = xmlHandler.GetChildNodeValue(addressNode, "vStreetNo");
                            tempAddress.CountryCode = xmlHandler.GetChildNodeValue(addressNode, "vCountryCode");
                            tempAddress.PostalCode = xmlHandler.GetChildNodeValue(addressNode, "vPostalCode");
                            tempAddress.Location = xmlHandler.GetChildNodeValue(addressNode, "vLocation");
                            tempAddress.PostalCodePOBox = xmlHandler.GetChildNodeValue(addressNode, "vPostalCodePOBox");
                            tempAddress.POBox = xmlHandler.GetChildNodeValue(addressNode, "vPOBox");

                            foreach (XmlNode comNode in xmlHandler.GetChildNodes(addressNode, "hdrCom"))
                            {
                                contactPerson.AddCommunication((belravelComTypes)Enum.Parse(typeof(belravelComTypes), xmlHandler.GetChildNodeValue(comNode, "vComType")), xmlHandler.GetChildNodeValue(comNode, "vComValue"));
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                #endregion
            }

            // Runs in both modes, after all header data is collected and before any item is
            // inserted.
            belravelStructure.Write(belravelDoc, omsApplication);


            // Items
            foreach (XmlNode itemNode in xmlHandler.SelectNodes("/oexDocFrame/oexFile/oexDocument/docItem"))
            {
                // Configuration entries are flattened to class.option=value and joined with ";".
                // For example, (C1,O1,V1) and (C2,O2,V2) give "C1.O1=V1;C2.O2=V2", and an item
                // without entries gives an empty string.
                List<XmlNode> cNodes = xmlHandler.GetChildNodes(itemNode, "itmConfiguration");
                List<string> CInfo = new List<string>();
                foreach (XmlNode cNode in cNodes)
                {
                    string classId = xmlHandler.GetChildNodeValue(cNode, "vClassID");
                    string optionId = xmlHandler.GetChildNodeValue(cNode, "vOptionID");
                    string valueId = xmlHandler.GetChildNodeValue(cNode, "vValueID");

                    CInfo.Add(classId + "." + optionId + "=" + valueId);
                }
                string strConfigurationInfo = string.Join(";", CInfo.ToArray());

                string strVendorID = xmlHandler.GetChildNodeValue(itemNode, "vVendorID");
                string strVendorSeries = xmlHandler.GetChildNodeValue(itemNode, "vVendorSeries");
                string strVendorArticleNo = xmlHandler.GetChildNodeValue(itemNode, "vVendorArticleNo");
                // The quantity element read depends on the document type and is parsed with the
                // invariant culture, so "2.5" works but "2,5" does not. A missing or unparsable
                // value leaves the default of 1.
                double dblQnty = 1;
                try
                {
                    string quantityElement = "";
                    switch (docType)
                    {
                        case OexSpecifications.ORDERS:
                            quantityElement = "vOrderQuantity";
                            break;
                        case OexSpecifications.QUOTES:
                            quantityElement = "vQuoteQuantity";
                            break;
                        case OexSpecifications.REQOTE:
                            quantityElement = "vRequQuantity";
                            break;
                    }
                    dblQnty = Double.Parse(xmlHandler.GetChildNodeValue(itemNode, quantityElement), CultureInfo.InvariantCulture);
                }
                catch { }

                // Null means "not given". Each itmPricing is matched by vConditionType, and a
                // later entry of the same type overwrites an earlier one. An unparsable value
                // keeps the previous state, and unrecognized condition types are ignored.
                decimal? OGRO = null;
                decimal? VGRO = null;
                decimal? SGRO = null;
                decimal? SNET = null;
                foreach (XmlNode itemPricingNode in xmlHandler.GetChildNodes(itemNode, "itmPricing"))
                {
                    XmlNode conditionTypeNode = xmlHandler.GetChildNode(itemPricingNode, "vConditionType");

                    switch (conditionTypeNode.InnerText)
                    {
                        case "OGRO":
                            try
                            {
                                OGRO = decimal.Parse(xmlHandler.GetChildNodeValue(itemPricingNode, "vConditionValue"), CultureInfo.InvariantCulture);
                            }
                            catch (Exception)
                            {
                            }
                            break;

                        case "VGRO":
                            try
                            {
                                VGRO = decimal.Parse(xmlHandler.GetChildNodeValue(itemPricingNode, "vConditionValue"), CultureInfo.InvariantCulture);
                            }
                            catch (Exception)
                            {
                            }
                            break;

                        case "SGRO":
                            try
                            {
                                SGRO = decimal.Parse(xmlHandler.GetChildNodeValue(itemPricingNode, "vConditionValue"), CultureInfo.InvariantCulture);
                            }
                            catch (Exception)
                            {
                            }
                            break;

                        case "SNET":
                            try
                            {
                                SNET = decimal.Parse(xmlHandler.GetChildNodeValue(itemPricingNode, "vConditionValue"), CultureInfo.InvariantCulture);
                            }
                            catch (Exception)
                            {
                            }
                            break;
                    }
                }

                // Create Base
                ArticleItem4 aItem;
                UserArticleItem2 UAitem = null;


                // itemId also marks how far insertion got, for the exception filter below.
                string itemId = null;

                try
                {
                    EAICOM.Catalog catalog;
                    // The article is looked up by vendor, series, article number and configuration
                    // string. Any failure up to the insert, for example an unknown article, falls
                    // through to a user article.
                    PDBNode articleInfoNode = (PDBNode)catalogManager.LookupArticle(strVendorID, 
                        strVendorSeries, strVendorArticleNo, strConfigurationInfo, out catalog);
                    ArticleInfo articleInfo = vDoc.CreateArticleInfo(catalog.Package, articleInfoNode);
                    itemId = vDoc.InsertArticle(vDoc.TopFolderId, string.Empty, articleInfo, strConfigurationInfo);

                    aItem = (ArticleItem4)vDoc.GetItem(itemId);
                    ArticleCalculation4 calculation = (ArticleCalculation4)aItem.GetCalculation(false);
                    calculation.Quantity = dblQnty;

                    // Only prices present in the file are set, and only when ReadPrices is true.
                    if (ReadPrices)
                    {
                        if (OGRO.HasValue) calculation.SetSingleGrossPurchasePrice(OGRO);
                        if (VGRO.HasValue) calculation.SetSinglePurchasePrice(VGRO);
                        if (SGRO.HasValue) calculation.SetSingleSalesPrice(SGRO);
                        if (SNET.HasValue) calculation.SetSingleNetPrice(SNET);
                    }
                }
                catch (Exception) when (itemId == null)
                {
                    // The fallback user article gets no configuration string. Quantity and prices
                    // are applied as above, and the vendor identifiers from the item are copied
                    // onto it.
                    itemId = vDoc.InsertUserArticle(vDoc.TopFolderId, string.Empty, "");
                    aItem = (ArticleItem4)vDoc.GetItem(itemId);
                    UAitem = (UserArticleItem2)aItem;
                    ArticleCalculation4 calculation = (ArticleCalculation4)aItem.GetCalculation(false);
                    calculation.Quantity = dblQnty;
                    if (ReadPrices)
                    {
                        if (OGRO.HasValue) calculation.SetSingleGrossPurchasePrice(OGRO);
                        if (VGRO.HasValue) calculation.SetSinglePurchasePrice(VGRO);
                        if (SGRO.HasValue) calculation.SetSingleSalesPrice(SGRO);
                        if (SNET.HasValue) calculation.SetSingleNetPrice(SNET);
                    }
                    UAitem.BaseArticleNumber = strVendorArticleNo;
                    UAitem.ManufacturerId = strVendorID;
                    UAitem.SeriesId = strVendorSeries;
                }

                // ITEM texts cycle through every Mapper.TextTypes key whose value is "ITEM". With
                // three such keys, the fourth ITEM text reuses the first. With none, the modulo
                // divides by zero and the catch drops that text.
                int textTypeCounter = 0;

                string[] textTypeCodes = Mapper.TextTypes.Where(t => t.Value.Equals("ITEM")).Select(t => t.Key).ToArray();

                foreach (XmlNode textNode in xmlHandler.GetChildNodes(itemNode, "itmText"))
                {
                    string strTextType = xmlHandler.GetChildNodeValue(textNode, "vTextType");
                    string strTextLanguage = xmlHandler.GetChildNodeValue(textNode, "vTextLanguage");
                    try
                    {
                        string strTextContent = string.Join("\n", xmlHandler.GetChildNodeValues(textNode, "vTextContent"));
                        // ARTS and ARTL fill only the short and long description of a user
                        // article; for catalog articles they are ignored.
                        bool userArticleExists = (UAitem != null);

                        // The text manager comes from the current basket view's basket, not from
                        // vDoc.
                        var tm = omsApplication.BasketModule.CurrentBasketView.Basket.CreateArticleTextManager();
                        switch (strTextType)
                        {
                            case "ARTS":
                                if (userArticleExists)
                                {
                                    UAitem.ShortDescription = strTextContent;
                                }
                                break;
                            case "ARTL":
                                if (userArticleExists)
                                {
                                    UAitem.LongDescription = strTextContent;
                                }
                                break;
                            case "ITEM":
                                tm.SetText(aItem, textTypeCodes[textTypeCounter++ % textTypeCodes.Length], strTextLanguage, strTextContent);
                                break;
                            default:
                                // Other types are mapped back to the first Mapper.TextTypes key
                                // whose value equals the type. Any exception skips just this text.
                                tm.SetText(aItem, Mapper.TextTypes.Where(t => t.Value.Equals(strTextType)).FirstOrDefault().Key,
                                    strTextLanguage, strTextContent);
                                break;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                try
                {
                    // Items whose aItemTypeClient attribute is "A" are added to the excluded offer
                    // list. A missing attribute gives null from the indexer, the resulting
                    // exception is caught, and the item is left as it is.
                    if (itemNode.Attributes["aItemTypeClient"].InnerText.Equals("A"))
                    {
                        vDoc.AddToExcludedOfferList(new string[] { itemId }, (BskOpMode)2, "");
                    }
                }
                catch (Exception) { } // Ignore Attributes
            }

            // Fetch document Surcharges / Discounts and Taxes
            var discountNodes = xmlHandler.SelectNodes("/oexDocFrame/oexFile/oexDocument/docHeader/hdrPricing/vConditionType[text()='DISH']" +
                "/parent::hdrPricing");
            if (discountNodes != null)
            {
                for (int i = 0; i < discountNodes.Count; i++)
                {
                    try
                    {
                        EAICOM.DiscountType docDiscountType = DiscountType.DOCCHARGE;
                        string strConditionRate = discountNodes[i].GetChildNodeValue("vConditionRate");
                        string strConditionText = discountNodes[i].GetChildNodeValue("vConditionText");
                        string strConditionValue = discountNodes[i].GetChildNodeValue("vConditionValue");

                        EAICOM.Calculation docCalculation = (EAICOM.Calculation)omsApplication.BasketModule.CurrentBasketView.Basket.GetCalculation(false);

                        int discountCount = docCalculation.GetNumDiscounts(docDiscountType);
                        // A slot is inserted only when fewer than i+1 exist, so existing discounts
                        // at lower slots are reused and overwritten. For example, with two
                        // existing discounts and three DISH entries, slots 0 and 1 are reused and
                        // slot 2 is inserted.
                        if (discountCount <= i)
                        {
                            docCalculation.InsertDiscount(docDiscountType, i);
                        }
                        if (!string.IsNullOrEmpty(strConditionText))
                        {
                            docCalculation.SetDiscountLabel(docDiscountType, i, strConditionText);
                        }

                        // A rate takes precedence over an absolute value: a rate of "5.0" becomes
                        // relative discount 5.0, and vConditionValue is then ignored. A parse
                        // failure skips the rest of this entry, but a slot already inserted or
                        // labelled stays.
                        if (!string.IsNullOrEmpty(strConditionRate))
                        {
                            decimal rate = decimal.Parse(strConditionRate, CultureInfo.InvariantCulture.NumberFormat);
                            docCalculation.SetRelativeDiscount(docDiscountType, i, rate);
                        }
                        else if (!string.IsNullOrEmpty(strConditionValue))
                        {
                            decimal value = decimal.Parse(strConditionValue, CultureInfo.InvariantCulture.NumberFormat);
                            docCalculation.SetSingleDiscount(docDiscountType, i, value);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }



        /// <summary>
        /// Passes no schema file, and the static overload returns true for a null file before any
        /// validation, so this always returns true.
        /// </summary>
        public bool IsValidSchema()
        {
            return IsValidSchema(null, this.Document);
        }

        /// <summary>
        /// Validates the OEX-Data against the XSD-Schema File
        /// </summary>
        /// <param name="XSD_SchemaFile">Name of the Schema file</param>
        /// <returns>true when OEX-Data is valid against the Schema</returns>
        public static bool IsValidSchema(string XSD_SchemaFile, object XmlSource)
        {
            try
            {
                // A null file name returns true without loading or checking the XML at all.
                if (XSD_SchemaFile == null) return true;

                // Definition of the Validator
                var validationSettings = new System.Xml.XmlReaderSettings();

                // Add the Schema definition in Documents Namespace and loads
                // those definitions
                validationSettings.Schemas.Add(null, System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\" + XSD_SchemaFile);
                // The schema path is the executing assembly's directory joined with the given file
                // name. No ValidationEventHandler is set, so the first schema error throws during
                // Read.
                validationSettings.ValidationType = System.Xml.ValidationType.Schema;

                // Load functions can only deal with <Type>, so we need to 
                // create a temporary XmlDocument
                var document = LoadXml(XmlSource);

                // Define a reader for Validating the Document
                var vReader = System.Xml.XmlReader.Create(new System.IO.StringReader(document.InnerXml), validationSettings);

                // Processing Document with the Validator
                // (Validation takes place during document content reading)
                do { } while (vReader.Read());

                // Close the Validator Reader
                vReader.Close();
                // Reaching this line means every node was read without a schema error.
                return true;
            }
            catch
            {
                // Any exception gives false, whether from a missing or invalid schema file, an
                // unloadable source or a validation error.
                return false;
            }
        }
    }
}
