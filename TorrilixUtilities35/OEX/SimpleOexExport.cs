/*
 * Builds an OEX ORDERS XML document from a belravel document plus the live application's project
 * and basket, and writes it to disk as UTF-8 without a byte order mark. SaveDocument calls
 * WriteOex, which creates the frame, file and document skeleton, fills the document header with
 * numbers, addresses, dates, org data, basket texts and header pricing conditions, and then walks
 * the current basket view tree. Each basket view item is turned into a SimpleArticle by
 * WrapBasketItem, which reads the variant code, feature texts, article texts and calculation
 * prices. AddDocItem then renders that article as a docItem with configuration, text and pricing
 * children. Pricing conditions are numbered in sequence, and discounts point back to earlier
 * conditions by number through aCondRef. The Application field is the shared state: its locale,
 * project manager and basket module feed the export, and WrapBasketItem switches its product data
 * languages for a while and sets them back afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using OBKServer;
using EAICOM;
using Torrilix.Utilities.Xml;

namespace Torrilix.Utilities.OEX
{
    /// <summary>
    /// Exports a simple offer structure to an OEX XML document
    /// </summary>
    public class SimpleOexExport
    {
        /// <summary>
        /// Source of locale, currency, project settings and basket data for WriteOex and
        /// WrapBasketItem; set only by the constructor.
        /// </summary>
        private OBKServer.Application Application;

        public SimpleOexExport(OBKServer.Application obkApplication) : base()
        {
            Application = obkApplication;
        }

        #region ### EXPORT LOGIC ###

        /// <summary>
        /// Write a document as OEX and save it
        /// </summary>
        /// <param name="belravelDoc">The document to export</param>
        /// <param name="Path">Path to save the file into</param>
        /// <param name="LanguageCodes">Languages of the exported texts</param>
        /// <returns>True if succeeded</returns>
        public bool SaveDocument(BRITETEC.BELRAVEL.belravelDocument belravelDoc, string Path, List<string> LanguageCodes)
        {
            XmlDocument xmlDoc;

            // Any exception thrown while building the XML, and a false result from SaveXml, both
            // end in the catch below, so the caller only learns success or failure and not which
            // step failed.
            try
            {
                // Create the xml document
                xmlDoc = WriteOex(belravelDoc, LanguageCodes);

                // Save XML File
                if (SaveXml(xmlDoc, Path) == true)
                    return true;
                else
                    throw new Exception("SaveXml failed");
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the whole tree in memory and returns its owner document. The belravel document
        /// supplies the order number, addresses, delivery date, document type and header finance
        /// totals. Project settings, basket texts and basket items come from the current state of
        /// Application, so both sources need to describe the same offer.
        /// </summary>
        private XmlDocument WriteOex(BRITETEC.BELRAVEL.belravelDocument doc, List<string> LanguageCodes)
        {
            // CreateFile returns the oexFile node rather than the root; the finished document is
            // reached at the end through OwnerDocument.
            XmlNode nodeFile = CreateFile();
            XmlNode nodeDocument = AddDocument(nodeFile);
            string orderNumber = doc.Head.VendorCommunicationData.OrderNumber;
            // The client number comes from the first address of type SO; when there is none,
            // FirstOrDefault yields null, clientNumber stays empty and SetDocHeader leaves out
            // vClientNumber.
            BRITETEC.BELRAVEL.belravelAddress address = doc.Head.AddressData.Addresses.Where(a => a.Type == BRITETEC.BELRAVEL.belravelAddressTypes.SO).FirstOrDefault();
            string clientNumber = address == null ? "" : address.AddressNumber;

            // The first effective product data language becomes the document language and is also
            // used for the basket texts below; an empty array throws here, and SaveDocument turns
            // that into false.
            string langIsoCode = ((string[])Application.Locale.GetEffectiveProductDataLanguages())[0];

            XmlNode nodeHeader = SetDocHeader(nodeDocument, orderNumber, clientNumber, Application.Locale.Currency, langIsoCode);

            // Addresses
            foreach (BRITETEC.BELRAVEL.belravelAddress address1 in doc.Head.AddressData.Addresses)
            {
                // Every address is written in collection order, including the SO address already
                // used for the client number.
                AddHeaderAddress(nodeHeader, address1);
            }

            // Header dates
            DateTime myDate = DateTime.Now;
            // The order date is the local current date as eight digits, year then month then day,
            // tagged with type ORD and format D.
            AddHeaderDate(nodeHeader, myDate.ToString("yyyyMMdd"), "ORD", "D");
            try
            {
                // Any exception while reading or cutting the delivery date is swallowed, so the
                // CDR entry is just left out.
                string deliveryDate = doc.Head.VendorCommunicationData.DeliveryDate;
                if (!String.IsNullOrEmpty(deliveryDate))
                {
                    // Keeps the first four characters and the two at index 5 and 6, skipping index
                    // 4; for example "ABCD-EFG" becomes "ABCDEF". A value shorter than seven
                    // characters makes Substring throw, and no CDR date is written.
                    AddHeaderDate(nodeHeader, deliveryDate.Substring(0, 4) + deliveryDate.Substring(5, 2), "CDR", "W");
                }
            }
            catch (Exception)
            {
                // Do nothing
            }

            // Project & Comission
            ProjectSettings projectSetting = Application.ProjectManager.CurrentProject.ProjectSettings;
            // Project number and name are joined as "number - name" when the name is non-empty,
            // e.g. "P100" and "Office" give "P100 - Office".
            string projectNumber = projectSetting.ProjectNumber;
            string projectName = projectSetting.ProjectName;
            if (!(projectName.Equals("")))
                projectNumber += " - " + projectName;

            // If both number and name are empty, no PJN org data is written.
            if (!String.IsNullOrEmpty(projectNumber))
                AddHeaderOrgData(nodeHeader, "PJN", projectNumber);

            // Basket texts
            Basket myBasket = Application.BasketModule.Basket;
            TextManager defaultBasketText = myBasket.CreateBasketTextManager();

            // Basket text type "20" is exported as COM org data, not as an hdrText.
            string commission = defaultBasketText.GetText(myBasket, "20", langIsoCode);
            if (!String.IsNullOrEmpty(commission))
                AddHeaderOrgData(nodeHeader, "COM", commission);

            // These five codes are the ones AddHeaderText maps, to HEAD, ADAG, DNOT, DCON and
            // PAYC; empty texts are skipped.
            string[] typeCodes = { "10", "30", "40", "50", "80" };
            for (int i = 0; i < typeCodes.Length; i++)
            {
                string textBasket = defaultBasketText.GetText(myBasket, typeCodes[i], langIsoCode);
                if (!String.IsNullOrEmpty(textBasket))
                    AddHeaderText(nodeHeader, typeCodes[i], langIsoCode, textBasket);
            }

            try
            {
                // The document type becomes DIC org data; any exception while reading it is
                // ignored and DIC is left out.
                if (!String.IsNullOrEmpty(doc.Head.VendorCommunicationData.DocumentType))
                    AddHeaderOrgData(nodeHeader, "DIC", doc.Head.VendorCommunicationData.DocumentType);
            }
            catch { }

            // Header pricing
            int condNo = 0;
            // condNo is raised before each hdrPricing. The fixed conditions take 1 (TPNE), 2
            // (TGRO) and 3 (TNET), header discounts follow from 4, and TNEH comes last. Discount
            // references below rely on these fixed numbers.
            condNo++;
            // Condition 1 carries only its type and area, with no text or value.
            XmlNode nodeCondSpfr = XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(nodeHeader, "hdrPricing"), "aCondNo", condNo.ToString());
            XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(nodeCondSpfr, "vConditionType", "TPNE"), "aCondArea", "P");

            condNo++;
            XmlNode nodeCondSubt = XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(nodeHeader, "hdrPricing"), "aCondNo", condNo.ToString());
            XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(nodeCondSubt, "vConditionType", "TGRO"), "aCondArea", "P");
            XmlDocumentExtended.SetChildNode(nodeCondSubt, "vConditionText", "PositionGrossTotal");
            // InvariantCulture keeps the decimal separator a point whatever the UI culture is.
            XmlDocumentExtended.SetChildNode(nodeCondSubt, "vConditionValue", doc.Head.Finance.PositionGrossPriceTotal.ToString(System.Globalization.CultureInfo.InvariantCulture));
            
            condNo++;
            XmlNode nodeCondNetto = XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(nodeHeader, "hdrPricing"), "aCondNo", condNo.ToString());
            XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(nodeCondNetto, "vConditionType", "TNET"), "aCondArea", "P");
            XmlDocumentExtended.SetChildNode(nodeCondNetto, "vConditionText", "PositionNetTotal");
            XmlDocumentExtended.SetChildNode(nodeCondNetto, "vConditionValue", doc.Head.Finance.PositionNetPriceTotal.ToString(System.Globalization.CultureInfo.InvariantCulture));

            // Discounts
            foreach (BRITETEC.BELRAVEL.belravelHeaderDiscount discount in doc.Head.HeaderDiscountData.HeaderDiscounts.OrderBy(s => s.OrderNo))
            {
                // Only discounts of type Header become conditions; skipped ones use up no
                // condition number. The loop runs in OrderNo order, so numbering follows that
                // order.
                if (discount.Type != BRITETEC.BELRAVEL.ProcessFlow.CalculationDiscountTypes.Header)
                    continue;

                condNo++;
                XmlNode nodeDiscount = XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(nodeHeader, "hdrPricing"), "aCondNo", condNo.ToString());
                // aCondRef names the condition the discount applies to. Incremental points to the
                // previous number, which is condition 3 for the first header discount or the
                // preceding discount otherwise. DocumentGrossPrice is fixed to 3 and
                // PositionGrossPriceTotal to 2, and any other base leaves the attribute empty.
                // Example: two incremental discounts get numbers 4 and 5 with references 3 and 4.
                string aCondRef = "";
                if (discount.Base == BRITETEC.BELRAVEL.ProcessFlow.CalculationDiscountBases.Incremental)
                    aCondRef = (condNo - 1).ToString();
                else if (discount.Base == BRITETEC.BELRAVEL.ProcessFlow.CalculationDiscountBases.DocumentGrossPrice)
                    aCondRef = "3";
                else if (discount.Base == BRITETEC.BELRAVEL.ProcessFlow.CalculationDiscountBases.PositionGrossPriceTotal)
                    aCondRef = "2";
                // The helper calls return the node they were given, so attributes can be chained
                // on the new vConditionType.
                XmlDocumentExtended.SetAttribute(XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(nodeDiscount, "vConditionType", "DISH"), "aCondArea", "P"), "aCondRef", aCondRef);
                // A rate is written only for percentage discounts; the absolute value is always
                // written.
                if (discount.Method == BRITETEC.BELRAVEL.ProcessFlow.DiscountMethods.Percentage)
                    XmlDocumentExtended.SetChildNode(nodeDiscount, "vConditionRate", discount.ValuePercentage.ToString(System.Globalization.CultureInfo.InvariantCulture));
                XmlDocumentExtended.SetChildNode(nodeDiscount, "vConditionText", discount.Name);
                XmlDocumentExtended.SetChildNode(nodeDiscount, "vConditionValue", discount.ValueAbsolute.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            condNo++;
            // TNEH takes the number after the last header discount, e.g. 6 when two header
            // discounts were written.
            XmlNode nodeCondTGOO = XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(nodeHeader, "hdrPricing"), "aCondNo", condNo.ToString());
            XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(nodeCondTGOO, "vConditionType", "TNEH"), "aCondArea", "P");
            XmlDocumentExtended.SetChildNode(nodeCondTGOO, "vConditionText", "ValueOfGoodsTotal");
            XmlDocumentExtended.SetChildNode(nodeCondTGOO, "vConditionValue", doc.Head.Finance.ValueOfGoods.ToString(System.Globalization.CultureInfo.InvariantCulture));

            EAICOM.BasketView currentBasketView = Application.BasketModule.CurrentBasketView;
            // Each top-level child is cast to BasketViewItem, and ParseBasketItem recurses into
            // its children, so items are appended in depth-first order with parents before their
            // sub-items.
            foreach (object child in (object[])currentBasketView.TopFolder.Children)
            {                
                // Add Items to document
                ParseBasketItem(nodeDocument, LanguageCodes, (EAICOM.BasketViewItem)child);
            }                       

            //return xmldoc
            return nodeFile.OwnerDocument;
        }

        /// <summary>
        /// Save an XmlDocument to a new file
        /// </summary>
        /// <param name="doc">The XmlDocument</param>
        /// <param name="FullFilename">Destination path</param>
        /// <returns>True if succeeded</returns>
        private bool SaveXml(XmlDocument doc, string FullFilename)
        {
            try
            {
                // UTF8Encoding(false) writes no byte order mark, which matches the UTF-8
                // declaration; an existing file at the path is overwritten.
                using (XmlTextWriter xtw = new XmlTextWriter(FullFilename, new UTF8Encoding(false)))
                {
                    doc.Save(xtw);
                    xtw.Close();
                }
                return true;
            }
            catch (Exception)
            {
                // Any I/O or path failure is reported only as false.
                return false;
            }
        }

        #endregion

        #region ### OEX BUILD ###

        /// <summary>
        /// Creates a new document with declaration, oexDocFrame root, oexApplication block and
        /// oexFile block. It returns oexFile so that AddDocument can append documents to it.
        /// </summary>
        private XmlNode CreateFile()
        {
            XmlDocument doc = new XmlDocument();

            //add the xml-statement
            XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(xmldecl);

            //create the root node
            XmlNode nodeFrame = XmlDocumentExtended.CreateChildNode(doc, "oexDocFrame");
            XmlDocumentExtended.SetAttribute(nodeFrame, "aMajor", "1");
            XmlDocumentExtended.SetAttribute(nodeFrame, "xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
            XmlDocumentExtended.SetAttribute(nodeFrame, "xsi:noNamespaceSchemaLocation", "oex-orders_1.1.1.xsd");

            //create the application node
            XmlNode nodeApplication = XmlDocumentExtended.CreateChildNode(nodeFrame, "oexApplication");
            // The application name and the version 3.5 are fixed literals and do not come from
            // Application.
            XmlDocumentExtended.CreateChildNode(nodeApplication, "vAppName", "Sales Configurator Enterprise");
            XmlNode nodeAppVersion = XmlDocumentExtended.CreateChildNode(nodeApplication, "eAppVersion");
            XmlDocumentExtended.SetAttribute(nodeAppVersion, "aMajor", "3");
            XmlDocumentExtended.SetAttribute(nodeAppVersion, "aMinor", "5");

            //create the file node
            XmlNode nodeFile = XmlDocumentExtended.CreateChildNode(nodeFrame, "oexFile");
            // Starts at 0; AddDocument overwrites it with the running document count.
            XmlDocumentExtended.SetAttribute(nodeFile, "aDocumentCount", "0");

            // The document type is ORDERS, with version attributes 1, 1 and 0.
            XmlNode nodeDocType = XmlDocumentExtended.CreateChildNode(nodeFile, "vDocumentType", "ORDERS");
            XmlDocumentExtended.SetAttribute(nodeDocType, "aMajor", "1");
            XmlDocumentExtended.SetAttribute(nodeDocType, "aMinor", "1");
            XmlDocumentExtended.SetAttribute(nodeDocType, "aBuild", "0");

            return nodeFile;
        }

        private XmlNode AddDocument(XmlNode nodeFile)
        {
            // Counts the existing oexDocument children before the new one is added and adds one,
            // so the first call yields "1" for both aDocumentCount and aDocNo.
            String nDocs = (XmlDocumentExtended.GetChildNodes(nodeFile, "oexDocument").Count + 1).ToString();
            XmlDocumentExtended.SetAttribute(nodeFile, "aDocumentCount", nDocs);
            XmlNode nodeDocument = XmlDocumentExtended.CreateChildNode(nodeFile, "oexDocument");

            XmlDocumentExtended.SetAttribute(nodeDocument, "aDocNo", nDocs);
            // Starts at 0; each AddDocItem call overwrites it with the current item count.
            XmlDocumentExtended.SetAttribute(nodeDocument, "aItemCount", "0");
            // The document is always marked as an export.
            XmlDocumentExtended.SetAttribute(nodeDocument, "aAction", "E"); // E=export I=import

            return nodeDocument;
        }

        private XmlNode SetDocHeader(XmlNode nodeDocument, string OrderNumber, string ClientNumber, string CurrencyCode, string LanguageCode)
        {
            // Empty values are omitted; the currency is written in upper case and the language in
            // lower case.
            XmlNode nodeHeader = XmlDocumentExtended.SetChildNode(nodeDocument, "docHeader");

            if (!String.IsNullOrEmpty(OrderNumber))
                XmlDocumentExtended.CreateChildNode(nodeHeader, "vOrderNumber", OrderNumber);

            if (!String.IsNullOrEmpty(ClientNumber))
                XmlDocumentExtended.CreateChildNode(nodeHeader, "vClientNumber", ClientNumber);

            if (!String.IsNullOrEmpty(CurrencyCode))
                XmlDocumentExtended.CreateChildNode(nodeHeader, "vDocCurrency", CurrencyCode.ToUpper());
            if (!String.IsNullOrEmpty(LanguageCode))
                XmlDocumentExtended.CreateChildNode(nodeHeader, "vDocLanguage", LanguageCode.ToLower());

            return nodeHeader;
        }

        private XmlNode AddHeaderAddress(XmlNode nodeHeader, BRITETEC.BELRAVEL.belravelAddress address)
        {
            XmlNode nodeAddress = XmlDocumentExtended.CreateChildNode(nodeHeader, "hdrAddress");

            // Address types map one to one, except OW, which is exported as ZS; any other type
            // falls back to SO.
            switch (address.Type)
            {
                case BRITETEC.BELRAVEL.belravelAddressTypes.SO :
                    XmlDocumentExtended.CreateChildNode(nodeAddress, "vAddressType", "SO");
                    break;
                case BRITETEC.BELRAVEL.belravelAddressTypes.EU:
                    XmlDocumentExtended.CreateChildNode(nodeAddress, "vAddressType", "EU");
                    break;
                case BRITETEC.BELRAVEL.belravelAddressTypes.OW:
                    XmlDocumentExtended.CreateChildNode(nodeAddress, "vAddressType", "ZS");
                    break;
                case BRITETEC.BELRAVEL.belravelAddressTypes.SH:
                    XmlDocumentExtended.CreateChildNode(nodeAddress, "vAddressType", "SH");
                    break;
                default:
                    XmlDocumentExtended.CreateChildNode(nodeAddress, "vAddressType", "SO");
                    break;
            }

            // Fields equal to the empty string are omitted, while Name1, Name2, Street and
            // Location are always written, even when empty.
            if (!address.AddressNumber.Equals(""))
                XmlDocumentExtended.CreateChildNode(nodeAddress, "vAddressNumber", address.AddressNumber);
            XmlDocumentExtended.CreateChildNode(nodeAddress, "vName1", address.Name1);
            XmlDocumentExtended.CreateChildNode(nodeAddress, "vName2", address.Name2);
            XmlDocumentExtended.CreateChildNode(nodeAddress, "vStreet", address.Street);
            if (!address.StreetNo.Equals(""))
                XmlDocumentExtended.CreateChildNode(nodeAddress, "vStreetNo", address.StreetNo);
            if (!address.CountryCode.Equals(""))
                XmlDocumentExtended.CreateChildNode(nodeAddress, "vCountryCode", address.CountryCode);
            if (!address.PostalCode.Equals(""))
                XmlDocumentExtended.CreateChildNode(nodeAddress, "vPostalCode", address.PostalCode);
            XmlDocumentExtended.CreateChildNode(nodeAddress, "vLocation", address.Location);
            if (!address.CountyCode.Equals(""))
                XmlDocumentExtended.CreateChildNode(nodeAddress, "vCountyCode", address.CountyCode);
            if (!address.PostalCodePOBox.Equals(""))
                XmlDocumentExtended.CreateChildNode(nodeAddress, "vPostalCodePOBox", address.PostalCodePOBox);
            if (!address.POBox.Equals("")) 
                XmlDocumentExtended.CreateChildNode(nodeAddress, "vPOBox", address.POBox);

            //contacts
            foreach (BRITETEC.BELRAVEL.belravelContact contact in address.Contacts)
            {
                XmlNode nodeContact = XmlDocumentExtended.CreateChildNode(nodeAddress, "hdrContact");


                // The contact type is written as the enum member name; Enum.GetName gives null for
                // a value that is not defined in the enum.
                XmlDocumentExtended.CreateChildNode(nodeContact, "vContactType", Enum.GetName(typeof(BRITETEC.BELRAVEL.belravelContactTypes), contact.Type));
                if (!contact.Title.Equals(""))
                    XmlDocumentExtended.CreateChildNode(nodeContact, "vTitle", contact.Title);
                if (!contact.Firstname.Equals(""))
                    XmlDocumentExtended.CreateChildNode(nodeContact, "vFirstName", contact.Firstname);
                if (!contact.Lastname.Equals(""))
                    XmlDocumentExtended.CreateChildNode(nodeContact, "vLastName", contact.Lastname);

                //Communication types
                foreach (BRITETEC.BELRAVEL.belravelCommunication communication in contact.Communications)
                {
                    // The communication type is also written by its enum member name, with its raw
                    // value.
                    AddCommunicationType(nodeContact, Enum.GetName(typeof(BRITETEC.BELRAVEL.belravelComTypes), communication.Type), communication.Value);

                }
            }

            return nodeAddress;
        }

        private XmlNode AddCommunicationType(XmlNode nodeContact, string Type, string Value)
        {
            // Adds one hdrCom with type and value under the contact and returns it.
            XmlNode nodeText = XmlDocumentExtended.CreateChildNode(nodeContact, "hdrCom");
            XmlDocumentExtended.CreateChildNode(nodeText, "vComType", Type);
            XmlDocumentExtended.CreateChildNode(nodeText, "vComValue", Value);

            return nodeText;
        }

        private XmlNode AddHeaderText(XmlNode nodeHeader, string TypeCode, string LangIsoCode, string Text)
        {
            XmlNode nodeText = XmlDocumentExtended.CreateChildNode(nodeHeader, "hdrText");

            // A code not listed here still produces an hdrText, but without a vTextType.
            switch (TypeCode)
            {
                case "10": 
                    XmlDocumentExtended.CreateChildNode(nodeText, "vTextType", "HEAD");  // Basket Text
                    break;
                case "30" : 
                    XmlDocumentExtended.CreateChildNode(nodeText, "vTextType", "ADAG"); // Product additional Text
                    break;
                case "40" :
                    XmlDocumentExtended.CreateChildNode(nodeText, "vTextType", "DNOT"); // Delivery Text
                    break;
                case "50": 
                    XmlDocumentExtended.CreateChildNode(nodeText, "vTextType", "DCON");  // Repair Service Terms
                    break;
                case "80":
                    XmlDocumentExtended.CreateChildNode(nodeText, "vTextType", "PAYC"); // Payment Condition
                    break;
            }              

            XmlDocumentExtended.CreateChildNode(nodeText, "vTextLanguage", LangIsoCode.ToLower());

            // Splits only on "\n", so "\r\n" leaves a trailing "\r" on each line.
            // StringSplitOptions.None keeps empty parts, so "a\nb\n" gives the three lines "a",
            // "b" and "" numbered 1 to 3.
            string[] lines = Text.Split(new string[] { "\n" }, StringSplitOptions.None);
            // Line numbers start at 1, and the array index is i-1.
            for (int i = 1; i <= lines.Length; i++)
            {
                XmlNode nodeContent = XmlDocumentExtended.CreateChildNode(nodeText, "vTextContent", lines[i-1]);
                XmlDocumentExtended.SetAttribute(nodeContent, "aTextLineNo", i.ToString());
            }            

            return nodeText;
        }

        /// <summary>
        /// Adds one hdrPricing with a given number, area, type, value and currency. Math.Round uses
        /// banker's rounding by default, so 2.125 becomes 2.12, which is then formatted with a
        /// point.
        /// </summary>
        public XmlNode AddHeaderPricing(XmlNode nodeHeader, int No, string CondArea, string Type, double Price, string Currency)
        {
            XmlNode nodeItemPrice = XmlDocumentExtended.CreateChildNode(nodeHeader, "hdrPricing");
            XmlDocumentExtended.SetAttribute(nodeItemPrice, "aCondNo", System.Convert.ToString(No));
            XmlNode nodeType = XmlDocumentExtended.CreateChildNode(nodeItemPrice, "vConditionType");
            XmlDocumentExtended.SetAttribute(nodeType, "aCondArea", CondArea);
            // The condition type goes in as inner text after the aCondArea attribute is set.
            nodeType.InnerText = Type;
            XmlDocumentExtended.CreateChildNode(nodeItemPrice, "vConditionValue", System.Convert.ToString(Math.Round(Price, 2), System.Globalization.CultureInfo.InvariantCulture));
            XmlDocumentExtended.CreateChildNode(nodeItemPrice, "vCondCurrency", Currency);

            return nodeItemPrice;
        }

        public XmlNode AddHeaderOrgData(XmlNode nodeHeader, string Type, string Value)
        {
            // Appends an hdrOrgData with type and value, with no check for empty values.
            XmlNode nodeOrgData = XmlDocumentExtended.CreateChildNode(nodeHeader, "hdrOrgData");
            XmlDocumentExtended.CreateChildNode(nodeOrgData, "vOrgDataType", Type);
            XmlDocumentExtended.CreateChildNode(nodeOrgData, "vOrgDataValue", Value);
            return nodeOrgData;
        }

        public XmlNode AddHeaderDate(XmlNode nodeHeader, string Date, string Type, string Format)
        {
            // The date string is written as given; the format code goes on vDateValue as
            // aDateFormat.
            XmlNode nodeDate = XmlDocumentExtended.CreateChildNode(nodeHeader, "hdrDateTime");
            XmlDocumentExtended.CreateChildNode(nodeDate, "vDateTimeType", Type);
            XmlNode nodeDateValue = XmlDocumentExtended.CreateChildNode(nodeDate, "vDateValue", Date);
            XmlDocumentExtended.SetAttribute(nodeDateValue, "aDateFormat", Format);
            return nodeDate;
        }

        public XmlNode AddDocItem(XmlNode nodeDocument, SimpleArticle Article)
        {
            // A null article yields no docItem and returns null; ParseBasketItem still visits the
            // children of such an item.
            if (Article == null || nodeDocument == null)
                return null;

            // Item number
            int itemCount = XmlDocumentExtended.GetChildNodes(nodeDocument, "docItem").Count + 1;
            string itemNo = itemCount.ToString();

            XmlNode nodeItem = XmlDocumentExtended.CreateChildNode(nodeDocument, "docItem");

            XmlDocumentExtended.SetAttribute(nodeDocument, "aItemCount", itemNo);
            XmlDocumentExtended.SetAttribute(nodeItem, "aItemNo", itemNo);

            string seq = itemNo;
            // vOrderItemNumber uses the article's own ItemNo when positive, otherwise the running
            // item number.
            if (Article.ItemNo > 0)
                seq = Convert.ToString(Article.ItemNo);
            XmlDocumentExtended.CreateChildNode(nodeItem, "vOrderItemNumber", seq);
            // A parent reference is written only when ParentNo is positive.
            if (Article.ParentNo > 0)
            {
                XmlDocumentExtended.CreateChildNode(nodeItem, "vOrderTopLevelNo", Article.ParentNo.ToString());
            }

            XmlNode nodeArtNo = XmlDocumentExtended.CreateChildNode(nodeItem, "vVendorArticleNo", Article.BaseArticleNumber);
            // Status is S for Special, C for Customized and O for anything else.
            XmlDocumentExtended.SetAttribute(nodeArtNo, "aStatus", Article.Type == SimpleArticleTypes.Special ? "S" : Article.Type == SimpleArticleTypes.Customized ? "C" : "O");
            
            XmlDocumentExtended.CreateChildNode(nodeItem, "vConfigurationArticleNo", Article.BaseConfigurationNumber);
            XmlDocumentExtended.CreateChildNode(nodeItem, "vVendorID", Article.ManufacturerID);
            XmlDocumentExtended.CreateChildNode(nodeItem, "vVendorSeries", Article.SeriesID);

            XmlDocumentExtended.CreateChildNode(nodeItem, "vOrderQuantity", Article.Quantity.ToString());                
            // The order unit is the fixed code C62, the same one used for every price unit below.
            XmlDocumentExtended.CreateChildNode(nodeItem, "vOrderUnit", "C62");

            // Org-Data
            XmlNode nodeOrg = XmlDocumentExtended.CreateChildNode(nodeItem, "itmOrgData");
            // The series name is exported as SER item org data.
            XmlDocumentExtended.CreateChildNode(nodeOrg, "vOrgDataType", "SER");
            XmlDocumentExtended.CreateChildNode(nodeOrg, "vOrgDataValue", Article.SeriesName);

            // Configurations
            foreach (SimpleArticleConfiguration configuration in Article.Configurations)
            {
                // Every configuration is written with its class, option and value IDs, plus one
                // itmConfigText for each language that has a text.
                XmlNode nodeConfig = XmlDocumentExtended.CreateChildNode(nodeItem, "itmConfiguration");
                XmlDocumentExtended.CreateChildNode(nodeConfig, "vClassID", configuration.ClassID);
                XmlDocumentExtended.CreateChildNode(nodeConfig, "vOptionID", configuration.OptionID);
                XmlDocumentExtended.CreateChildNode(nodeConfig, "vValueID", configuration.ValueID);

                foreach (SimpleArticleConfigurationText ConfigText in configuration.LanguageTexts)
                {
                    XmlNode nodeConfigText = XmlDocumentExtended.CreateChildNode(nodeConfig, "itmConfigText");
                    XmlDocumentExtended.CreateChildNode(nodeConfigText, "vTextLanguage", ConfigText.LanguageIso.ToLower());
                    XmlDocumentExtended.CreateChildNode(nodeConfigText, "vOptionText", ConfigText.OptionText);
                    XmlDocumentExtended.CreateChildNode(nodeConfigText, "vValueText", ConfigText.ValueText);
                }
            }
            

            // Text
            foreach (SimpleArticleText articleText in Article.Texts)
            {
                // Every collected article text, ARTS included, is written under its mapped type
                // and split into numbered lines on "\n".
                XmlNode nodeItemText = XmlDocumentExtended.CreateChildNode(nodeItem, "itmText");
                XmlDocumentExtended.CreateChildNode(nodeItemText, "vTextType", articleText.Type);
                XmlDocumentExtended.CreateChildNode(nodeItemText, "vTextLanguage", articleText.LanguageIso.ToLower());

                int lineNo = 1;
                foreach (string str in articleText.Text.Split(new string[] { "\n" }, StringSplitOptions.None))
                {
                    XmlNode nodeContent = XmlDocumentExtended.CreateChildNode(nodeItemText, "vTextContent", str);
                    XmlDocumentExtended.SetAttribute(nodeContent, "aTextLineNo", lineNo.ToString());
                    lineNo++;
                }
            }

            // Number of leading configurations that are summarized on the PRIN name text; any
            // configurations after these go into the ADDI text.
            int nSubt = 2;

            // Build Article Texts: Name, Short text and Axis possibilities
            List<string> languageList = new List<string>();

            // For each ARTS name text an extra PRIN text is built in the same language, and that
            // language is recorded for the ADDI texts below.
            foreach (SimpleArticleText textARTS in Article.Texts.Where(s => s.Type.Equals("ARTS")))
            {
                XmlNode nodeItemText2 = XmlDocumentExtended.CreateChildNode(nodeItem, "itmText");

                // Name                
                XmlDocumentExtended.CreateChildNode(nodeItemText2, "vTextType", "PRIN");
                XmlDocumentExtended.CreateChildNode(nodeItemText2, "vTextLanguage", textARTS.LanguageIso.ToLower());
                languageList.Add(textARTS.LanguageIso.ToLower());

                int lineNo = 1;
                foreach (string str in textARTS.Text.Split(new string[] { "\n" }, StringSplitOptions.None))
                {
                    XmlNode nodeContent = XmlDocumentExtended.CreateChildNode(nodeItemText2, "vTextContent", str);
                    XmlDocumentExtended.SetAttribute(nodeContent, "aTextLineNo", lineNo.ToString());
                    lineNo++;
                }

                // Configurationitems
                if (Article.Configurations.Count > 0)
                {
                    // After the name lines comes one more line that collects the value texts of
                    // the first nSubt configurations, joined by ", ". Example: name "Desk" and
                    // value texts "Oak" and "120 cm" give the lines "Desk" and "Oak, 120 cm".
                    XmlNode nodeConfigContent = XmlDocumentExtended.CreateChildNode(nodeItemText2, "vTextContent", "");
                    XmlDocumentExtended.SetAttribute(nodeConfigContent, "aTextLineNo", lineNo.ToString());
                    lineNo++;

                    for (int i = 0; i <= nSubt - 1; i++)
                    {
                        // With fewer than nSubt configurations the index throws and the catch
                        // skips it, so a single configuration contributes only its own text.
                        try
                        {
                            SimpleArticleConfiguration articleConfig = Article.Configurations[i];                            
                            List<SimpleArticleConfigurationText> articleLangTexts = articleConfig.LanguageTexts;
                            SimpleArticleConfigurationText articleLangText = articleLangTexts.Where(s => s.LanguageIso.ToLower().Equals(textARTS.LanguageIso.ToLower())).FirstOrDefault();
                            if (articleLangText != null)
                            {
                                string tmpStr = nodeConfigContent.InnerText;
                                if (i > 0)
                                {
                                    tmpStr += ", ";
                                }
                                nodeConfigContent.InnerText = tmpStr + articleLangText.ValueText;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }

            // ADDI texts are built only when configurations remain beyond the first nSubt.
            if (Article.Configurations.Count > nSubt)
            {
                // Possibilities

                foreach (string lang in languageList)
                {
                    XmlNode nodeItemText2 = XmlDocumentExtended.CreateChildNode(nodeItem, "itmText");
                    // Name                
                    XmlDocumentExtended.CreateChildNode(nodeItemText2, "vTextType", "ADDI");
                    XmlDocumentExtended.CreateChildNode(nodeItemText2, "vTextLanguage", lang);

                    // Each remaining configuration with a text in this language adds one line
                    // "ValueID ValueText", numbered from 1.
                    int lineNo = 1;
                    for (int i = nSubt; i < Article.Configurations.Count; i++)
                    {
                        try
                        {
                            SimpleArticleConfiguration articleConfig = Article.Configurations[i];
                            List<SimpleArticleConfigurationText> articleLangTexts = articleConfig.LanguageTexts;
                            SimpleArticleConfigurationText articleLangText = articleLangTexts.Where(s => s.LanguageIso.ToLower().Equals(lang)).FirstOrDefault();
                            if (articleLangText != null)
                            {                                
                                XmlNode nodeContent = XmlDocumentExtended.CreateChildNode(nodeItemText2, "vTextContent");
                                XmlDocumentExtended.SetAttribute(nodeContent, "aTextLineNo", lineNo.ToString());
                                nodeContent.InnerText = articleConfig.ValueID + " " + articleLangText.ValueText;
                                lineNo++;
                            }
                        }
                        catch
                        {
                        }
                    }

                    // The ADDI node is removed again when no remaining configuration had a text in
                    // this language.
                    if (XmlDocumentExtended.GetChildNodes(nodeItemText2, "vTextContent").Count == 0)
                        nodeItem.RemoveChild(nodeItemText2);
                }
            }
            
            // Pricing & Discount
            int cond_no = 0;
            // Remembers the number of the SGRO condition, which is always 1, so that
            // non-incremental discounts can refer to it.
            int grossPriceCondNo = 0;
            bool firstDiscount = true;

            XmlNode nodePrice = XmlDocumentExtended.CreateChildNode(nodeItem, "itmPricing");
            XmlDocumentExtended.SetAttribute(nodePrice, "aCondNo", (++cond_no).ToString());
            grossPriceCondNo = cond_no;
            XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(nodePrice, "vConditionType", "SGRO"), "aCondArea", "P");
            // The format "0.##" keeps at most two decimals and drops trailing zeros, so 149.50
            // becomes "149.5" and 100.00 becomes "100".
            XmlDocumentExtended.CreateChildNode(nodePrice, "vConditionValue", Article.PositionGrossPriceSingle.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
            XmlDocumentExtended.CreateChildNode(nodePrice, "vConditionCurrency", Article.Currency);
            XmlDocumentExtended.CreateChildNode(nodePrice, "vPriceUnit", "1");
            XmlDocumentExtended.CreateChildNode(nodePrice, "vMeasureUnit", "C62");

            // Subtotal with discounts, always gross prices!
            firstDiscount = true;
            // Each discount gets the next condition number after SGRO, in list order.
            foreach (SimpleArticleDiscount discount in Article.Discounts)
            {
                nodePrice = XmlDocumentExtended.CreateChildNode(nodeItem, "itmPricing");
                XmlDocumentExtended.SetAttribute(nodePrice, "aCondNo", (++cond_no).ToString());

                // A negative value is a surcharge (SURI, sign +) and any other value is a discount
                // (DISI, sign -); value and rate are written as absolutes.
                XmlNode nodeDiscount = XmlDocumentExtended.SetAttribute(XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(
                    nodePrice, "vConditionType", discount.Value < 0 ? "SURI" : "DISI"), "aCondArea", "P"),
                    "aCondSign", discount.Value < 0 ? "+" : "-");
                
                // The first discount and incremental ones refer to the previous condition, and the
                // rest refer to the gross price. Example: A non-incremental, B incremental, C not:
                // A is 2 referring to 1, B is 3 referring to 2, C is 4 referring to 1.
                if ((discount.Base == SimpleDiscountBase.Incremental) || firstDiscount) // If "Incremental": Position gross price, else all other discounts
                    XmlDocumentExtended.SetAttribute(nodeDiscount, "aCondRef", (cond_no - 1).ToString());
                else
                    XmlDocumentExtended.SetAttribute(nodeDiscount, "aCondRef", grossPriceCondNo.ToString());
                
                XmlDocumentExtended.CreateChildNode(nodePrice, "vConditionValue", (discount.Value < 0 ? discount.Value * -1 : discount.Value).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
                XmlDocumentExtended.CreateChildNode(nodePrice, "vConditionCurrency", Article.Currency);
                // The rate keeps up to three decimals, unlike the two used for amounts.
                XmlDocumentExtended.CreateChildNode(nodePrice, "vConditionRate", (discount.Percentage < 0 ? discount.Percentage * -1 : discount.Percentage).ToString("0.###", System.Globalization.CultureInfo.InvariantCulture));
                XmlDocumentExtended.CreateChildNode(nodePrice, "vConditionText", discount.Text);
                XmlDocumentExtended.CreateChildNode(nodePrice, "vPriceUnit", "1");
                XmlDocumentExtended.CreateChildNode(nodePrice, "vMeasureUnit", "C62");
                
                firstDiscount = false;
            }            

            // Net Item single price
            nodePrice = XmlDocumentExtended.CreateChildNode(nodeItem, "itmPricing");
            // SNET takes the number after the last discount, 2 plus the discount count, and uses
            // area S.
            XmlDocumentExtended.SetAttribute(nodePrice, "aCondNo", (++cond_no).ToString());
            XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(nodePrice, "vConditionType", "SNET"), "aCondArea", "S");
            XmlDocumentExtended.CreateChildNode(nodePrice, "vConditionValue", Article.PositionNetPriceSingle.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
            XmlDocumentExtended.CreateChildNode(nodePrice, "vConditionCurrency", Article.Currency);
            XmlDocumentExtended.CreateChildNode(nodePrice, "vPriceUnit", "1");
            XmlDocumentExtended.CreateChildNode(nodePrice, "vMeasureUnit", "C62");

            // Line gross price total
            nodePrice = XmlDocumentExtended.CreateChildNode(nodeItem, "itmPricing");
            XmlDocumentExtended.SetAttribute(nodePrice, "aCondNo", (++cond_no).ToString());
            XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(nodePrice, "vConditionType", "TGRO"), "aCondArea", "S");
            // The line gross total is the single gross price times quantity, e.g. 149.50 × 3 gives
            // "448.5".
            XmlDocumentExtended.CreateChildNode(nodePrice, "vConditionValue", (Article.PositionGrossPriceSingle * (decimal)Article.Quantity).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
            XmlDocumentExtended.CreateChildNode(nodePrice, "vConditionCurrency", Article.Currency);

            // Line net price total                        
            nodePrice = XmlDocumentExtended.CreateChildNode(nodeItem, "itmPricing");
            XmlDocumentExtended.SetAttribute(nodePrice, "aCondNo", (++cond_no).ToString());
            XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(nodePrice, "vConditionType", "TNET"), "aCondArea", "S");
            // The line net total is computed the same way from the single net price.
            XmlDocumentExtended.CreateChildNode(nodePrice, "vConditionValue", (Article.PositionNetPriceSingle * (decimal)Article.Quantity).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
            XmlDocumentExtended.CreateChildNode(nodePrice, "vConditionCurrency", Article.Currency);

            return nodeItem;
        }

        #endregion

        /// <summary>
        /// Exports one basket view item and then all its descendants recursively, so each subtree
        /// follows its parent in the document. Items for which WrapBasketItem returns null add
        /// nothing, but their children are still visited.
        /// </summary>
        public void ParseBasketItem(XmlNode nodeDocument, List<string> LanguageIsoCodes, BasketViewItem BasketViewItem)
        {
            AddDocItem(nodeDocument, WrapBasketItem(BasketViewItem, LanguageIsoCodes));

            foreach (object child in (object[])BasketViewItem.Children)
            {
                // SubItems, recursive
                ParseBasketItem(nodeDocument, LanguageIsoCodes, (BasketViewItem)child);
            }
        }

        /// <summary>
        /// Turns a basket view item into a SimpleArticle, or returns null unless it is one of the
        /// three article types and not an alternative position. Configurations come from the
        /// variant code, per-language texts from the feature and article text managers, and prices
        /// and discounts from the item's calculation.
        /// </summary>
        public SimpleArticle WrapBasketItem(EAICOM.BasketViewItem BasketViewItem, List<string> LanguageIsoCodes)
        {
            
            BasketItem item = BasketViewItem.BasketItem;
            SimpleArticle wrappedArticle = null;
            
            if (BasketViewItem.Type == ItemType.Artikel || BasketViewItem.Type == ItemType.KatalogArtikel || BasketViewItem.Type == ItemType.SonderArtikel)
            {
                // The three types checked above are treated as ArticleItem; the cast would throw
                // for any other item class.
                ArticleItem artItem = (ArticleItem)item;
                if (!artItem.AlternativePosition)
                {
                    wrappedArticle = new SimpleArticle();

                    // SonderArtikel becomes Special, and other article types start as Original,
                    // which a later "21" text may change to Customized.
                    if (BasketViewItem.Type == EAICOM.ItemType.SonderArtikel)
                        wrappedArticle.Type = SimpleArticleTypes.Special;
                        
                    else
                        wrappedArticle.Type = SimpleArticleTypes.Original;

                    wrappedArticle.BaseArticleNumber = artItem.BaseArticleNumber;
                    // The configuration number starts as the base article number; the first two
                    // variant values are appended below.
                    wrappedArticle.BaseConfigurationNumber = artItem.BaseArticleNumber;
                    wrappedArticle.SeriesID = artItem.SeriesId;
                    wrappedArticle.SeriesName = artItem.SeriesName;
                    wrappedArticle.ManufacturerID = artItem.ManufacturerId;
                    wrappedArticle.ManufacturerName = artItem.ManufacturerName;
                    // The cast to int drops any fractional part of the quantity.
                    wrappedArticle.Quantity = (int)artItem.Quantity;

                    #region Configurations and Config Texts

                    if (!String.IsNullOrEmpty(artItem.VariantCode))
                    {
                        // The variant code is read as ";"-separated entries of the form
                        // class.option=value, split on both '.' and '='. Example:
                        // "A.W=120;A.C=OAK" gives (A, W, 120) and (A, C, OAK), and the
                        // configuration number gets "120OAK" appended. An entry with fewer than
                        // three parts throws here, and nothing in this method catches it.
                        string[] strVarSplit = artItem.VariantCode.Split(';');
                        for (int i = 0; i < strVarSplit.Length; i++)
                        {
                            string[] strVarVal = strVarSplit[i].Split('.', '=');

                            SimpleArticleConfiguration configuration = new SimpleArticleConfiguration();
                            configuration.ClassID = strVarVal[0];
                            configuration.OptionID = strVarVal[1];
                            configuration.ValueID = strVarVal[2];

                            wrappedArticle.Configurations.Add(configuration);

                            if (i < 2) // First class & option / type and width
                                wrappedArticle.BaseConfigurationNumber += strVarVal[2];
                        }

                        // Saves the current product data languages so they can be set back after
                        // the per-language text reads.
                        string[] languages = (string[])Application.Locale.GetProductDataLanguages();

                        foreach (string LangIsoCode in LanguageIsoCodes)
                        {
                            // Switching to a single language makes GetArticleFeatureTexts return
                            // texts in that language.
                            Application.Locale.SetProductDataLanguages(new string[] { LangIsoCode });
                            string[] texts = (string[])artItem.GetArticleFeatureTexts();

                            // The feature texts are read as option/value pairs in variant entry
                            // order, so pair i/2 belongs to configuration i/2. When pairs are
                            // missing, the index throws and the catch leaves that configuration
                            // without a text in this language.
                            for (int i = 0; i < strVarSplit.Length*2; i+=2)
                            {
                                try
                                {
                                    SimpleArticleConfigurationText configurationText = new SimpleArticleConfigurationText();
                                    configurationText.LanguageIso = LangIsoCode;
                                    configurationText.OptionText = texts[i];
                                    configurationText.ValueText = texts[i + 1];

                                    wrappedArticle.Configurations[i/2].LanguageTexts.Add(configurationText);
                                }
                                catch (Exception)
                                {
                                    // Do nothing
                                }
                                
                            }
                        }                            

                        // Sets back the languages saved above before the article texts are read.
                        Application.Locale.SetProductDataLanguages(languages);                        
                    }

                    #endregion

                    #region Texts

                    // Maps article text IDs to OEX text types; several IDs map to ITEM, so an
                    // article may carry more than one ITEM text per language.
                    Dictionary<string, string> stndTextIDs = new Dictionary<string, string>()
                {
                    {"01", "ARTS"}, // Article Name
                    {"02", "ARTL"}, // Article Long Text
                    {"21", "ADAG"}, // Product additional Text
                    {"22", "ITEM"}, // Product additional Short Text
                    {"31", "ITEM"}, // Product type text
                    {"41", "DNOT"}, // Delivery Text
                    {"51", "ITEM"}, // Guarantee Text
                    {"61", "ITEM"}, // Repair Service Terms
                    {"71", "ITEM"}, // Stock conditions
                    {"81", "PAYC"} // Payment Condition
                };

                    // Article texts come from a text manager of the current basket view's basket.
                    TextManager articleTextManager = Application.BasketModule.CurrentBasketView.Basket.CreateArticleTextManager();
                    foreach (KeyValuePair<string, string> textType in stndTextIDs)
                    {
                        foreach(string LangIsoCode in LanguageIsoCodes)
                        {
                            try
                            {
                                string strText = articleTextManager.GetText(artItem, textType.Key, LangIsoCode);
                                // Empty texts are skipped; a null text throws on Equals and is
                                // skipped by the catch.
                                if (!strText.Equals(""))
                                {
                                    SimpleArticleText articleText = new SimpleArticleText();
                                    articleText.LanguageIso = LangIsoCode;
                                    articleText.Type = textType.Value;
                                    articleText.Text = strText;

                                    wrappedArticle.Texts.Add(articleText);

                                    // A non-empty "21" text in any language marks a non-special
                                    // article as Customized, which AddDocItem exports as status C.
                                    if (textType.Key.Equals("21"))
                                    {
                                        if (wrappedArticle.Type != SimpleArticleTypes.Special)
                                            wrappedArticle.Type = SimpleArticleTypes.Customized;
                                    }
                                }
                            }
                            catch(Exception)
                            {
                                // Do nothing
                            }
                        }                       
                    }                    

                    #endregion

                    #region Pricings

                    // The calculation is cast to ArticleCalculation4; a different calculation type
                    // throws and ends the export with false.
                    ArticleCalculation4 artPrice = (ArticleCalculation4)artItem.GetCalculation(false);

                    // Positions single
                    wrappedArticle.PurchaseGrossPriceSingle = (decimal)((object[])((object[])((object[])artPrice.GetGrossPurchasePrice())[3])[1])[0];
                    // Each price getter returns nested object arrays; the amount is read at
                    // [3][1][0], and the currency is the next element, [3][1][1], of the net
                    // price.
                    wrappedArticle.Currency = (string)((object[])((object[])((object[])artPrice.GetNetPrice())[3])[1])[1];
                    wrappedArticle.PurchaseValueSingle = (decimal)((object[])((object[])((object[])artPrice.GetPurchasePrice())[3])[1])[0];
                    wrappedArticle.PositionGrossPriceSingle = (decimal)((object[])((object[])((object[])artPrice.GetSalesPrice())[3])[1])[0];
                    wrappedArticle.PositionNetPriceSingle = (decimal)((object[])((object[])((object[])artPrice.GetNetPrice())[3])[1])[0];

                    // Discounts (discounted prices)
                    int discountCount = artPrice.NumDiscounts;
                    for (int i = 0; i < discountCount; i++)
                    {
                        object entry = artPrice.GetDiscount(i);
                        // Each discount entry carries its amount at [3][1][0] and its percentage
                        // at [2][1][0], in the same nested layout as the prices.
                        decimal singleDiscount = (decimal)((object[])((object[])((object[])entry)[3])[1])[0];
                        decimal singleDiscountPercentage = (decimal)((object[])((object[])((object[])entry)[2])[1])[0];

                        // Discounts with a zero amount are dropped; negative amounts are kept and
                        // later exported as surcharges.
                        if(singleDiscount > 0.0M || singleDiscount < 0.0M)
                        {
                            SimpleArticleDiscount discount = new SimpleArticleDiscount();

                            // An incremental discount builds on the preceding condition; all
                            // others are based on the position gross price.
                            if (artPrice.IsDiscountIncremental(i))
                            {
                                discount.Base = SimpleDiscountBase.Incremental;
                            }
                            else
                            {
                                discount.Base = SimpleDiscountBase.PositionGrossPrice;
                            }

                            discount.Text = artPrice.GetDiscountLabel(i);
                            discount.Percentage = singleDiscountPercentage;
                            discount.Value = singleDiscount;

                            wrappedArticle.Discounts.Add(discount);
                        }                        
                    }

                    // Vendor Discounts

                    int vendorDiscountCount = artPrice.NumVendorDiscounts;
                    for (int i = 0; i < vendorDiscountCount; i++)
                    {
                        // Vendor discounts are read the same way as the discounts above but
                        // collected in VendorDiscounts.
                        object entry = artPrice.GetVendorDiscount(i);
                        decimal singleDiscount = (decimal)((object[])((object[])((object[])entry)[3])[1])[0];
                        decimal singleDiscountPercentage = (decimal)((object[])((object[])((object[])entry)[2])[1])[0];

                        // As above, only vendor discounts with a non-zero amount are kept.
                        if (singleDiscount > 0.0M || singleDiscount < 0.0M)
                        {
                            SimpleArticleDiscount discount = new SimpleArticleDiscount();

                            if (artPrice.IsVendorDiscountIncremental(i))
                            {
                                discount.Base = SimpleDiscountBase.Incremental;
                            }
                            else
                            {
                                discount.Base = SimpleDiscountBase.PositionGrossPrice;
                            }

                            discount.Text = artPrice.GetVendorDiscountLabel(i);
                            discount.Percentage = singleDiscountPercentage;
                            discount.Value = singleDiscount;

                            wrappedArticle.VendorDiscounts.Add(discount);
                        }
                    }  

                    #endregion
                }
            }

            // This is null for non-article items and alternative positions, which AddDocItem then
            // ignores.
            return wrappedArticle;
        }
    }
}
