/*
 * Builds one order document in OEX XML from the current basket and saves it to a file.
 * SaveDocument is the entry point: WriteOex builds the XML tree and SaveXml writes it, and any
 * exception turns into a false result. WriteOex fills the header from the belravel document, the
 * application's locale and project settings, and the basket texts. It then walks the current
 * basket view, where ParseBasketItem, WrapBasketItem and AddDocItem turn each article into a
 * docItem. The only state shared across calls is the Application handle. Condition numbers and
 * item numbers are counted while nodes are appended, so the order of the calls decides them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using OBKServer;
using Torrilix.Utilities.BRITETEC;
using Torrilix.Utilities.BRITETEC.BELRAVEL;
using System.IO;
using Torrilix.Utilities.Xml;
using EAICOM;
using System.Globalization;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;

namespace Torrilix.Utilities.OEX
{


    /// <summary>
    /// erzeugt OEX-XMLs aus der aktuellen Basket-Ansicht
    /// </summary>
    public class SimpleOexExport
    {
        /// <summary>
        /// The application handle kept here is the single source for locale, project settings and
        /// basket access in every later call.
        /// </summary>
        public SimpleOexExport(OBKServer.Application obkApplication)
        {
            this.Application = obkApplication;
        }

        /// <summary>
        /// Returns true only when building and writing both succeed. Any exception thrown while the
        /// tree is built, such as a malformed variant code or an empty product-language list, is
        /// caught here and reported as false, and no file is written.
        /// </summary>
        public bool SaveDocument(belravelDocument belravelDoc, string Path, List<string> LanguageCodes)
        {
            try
            {
                // SaveXml signals failure by returning false, so it is turned into an exception to
                // share the single false exit below.
                if (!this.SaveXml(this.WriteOex(belravelDoc, LanguageCodes), Path))
                    throw new Exception("SaveXml failed");
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the complete XML tree. The header is filled in a fixed order: addresses, dates,
        /// project and commission org data, texts, document type, then the priced conditions. After
        /// the header, every top-level basket view item and its descendants are appended as items.
        /// </summary>
        private XmlDocument WriteOex(belravelDocument doc, List<string> LanguageCodes)
        {
            // CreateFile returns the oexFile node, and its OwnerDocument is what this method
            // finally returns.
            XmlNode nodeFile = CreateFile();
            XmlNode nodeDocument = AddDocument(nodeFile);

            string OrderNumber = doc.Head.VendorCommunicationData.OrderNumber;
            // The client number comes from the first address of type SO; with none, it stays empty
            // and SetDocHeader omits it.
            var clientAddress = doc.Head.AddressData.Addresses.Where(a => a.Type == belravelAddressTypes.SO).FirstOrDefault();
            string ClientNumber = clientAddress == null ? "" : clientAddress.AddressNumber;
            string CurrencyCode = Application.Locale.Currency;
            var productDataLanguageCode = (string[])Application.Locale.GetEffectiveProductDataLanguages();
            // Only the first effective product-data language is used for the header. An empty
            // array throws here, and SaveDocument then returns false.
            string LanguageCode = productDataLanguageCode[0];
            XmlNode nodeHeader = SetDocHeader(nodeDocument, OrderNumber, ClientNumber, CurrencyCode, LanguageCode);

            foreach (belravelAddress address in doc.Head.AddressData.Addresses)
                AddHeaderAddress(nodeHeader, address);

            DateTime now = DateTime.Now;
            // The order date is always today's local date in yyyyMMdd form, for example eight
            // digits such as 20xx0315 with the year first.
            AddHeaderDate(nodeHeader, now.ToString("yyyyMMdd"), "ORD", "D");

            try
            {
                // Characters 0 to 3 and 5 to 6 of the delivery date are joined. For example
                // "abcd-ef..." gives "abcdef". A string shorter than seven characters throws, and
                // the empty catch then leaves out the delivery date entry without stopping the
                // export.
                string date = doc.Head.VendorCommunicationData.DeliveryDate;
                if (!string.IsNullOrEmpty(date))
                    AddHeaderDate(nodeHeader, $"{date.Substring(0, 4)}{date.Substring(5, 2)}", "CDR", "W");
            }
            catch (Exception)
            {
            }

            ProjectSettings projectSettings = Application.ProjectManager.CurrentProject.ProjectSettings;
            string projectNumber = projectSettings.ProjectNumber;
            string projectName = projectSettings.ProjectName;
            // When a project name exists it is appended, so number "P1" and name "Hall" give "P1 -
            // Hall".
            if (!projectName.Equals(""))
                projectNumber = projectNumber + " - " + projectName;
            if (!string.IsNullOrEmpty(projectNumber))
                AddHeaderOrgData(nodeHeader, "PJN", projectNumber);
            Basket basket = Application.BasketModule.Basket;
            var basketTextManager = basket.CreateBasketTextManager();
            // Basket text type "20" is read separately from the loop below because it goes into
            // org data rather than into a hdrText entry.
            string commission = basketTextManager.GetText(basket, "20", LanguageCode);
            if (!string.IsNullOrEmpty(commission))
                AddHeaderOrgData(nodeHeader, "COM", commission);

            // These five codes are exactly the ones AddHeaderText maps to a vTextType; any other
            // code would produce a hdrText without a type.
            string[] headerTextTypes = new string[5]
            {
        "10",
        "30",
        "40",
        "50",
        "80"
            };
            for (int index = 0; index < headerTextTypes.Length; ++index)
            {
                var headerText = basketTextManager.GetText(basket, headerTextTypes[index], LanguageCode);
                if (!string.IsNullOrEmpty(headerText))
                    AddHeaderText(nodeHeader, headerTextTypes[index], LanguageCode, headerText);
            }
            // A failure while reading the document type only drops that org-data entry.
            try
            {
                if (!string.IsNullOrEmpty(doc.Head.VendorCommunicationData.DocumentType))
                    AddHeaderOrgData(nodeHeader, "DIC", doc.Head.VendorCommunicationData.DocumentType);
            }
            catch
            {
            }

            // Header conditions are numbered in order of creation. TPNE is 1, TGRO is 2 and TNET
            // is 3, header discounts follow from 4, and TNEH comes last. The fixed aCondRef values
            // "2" and "3" below depend on this numbering.
            int condNo = 0;

            condNo++;
            XmlNode nodeCount = XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(nodeHeader, "hdrPricing"), "aCondNo", condNo.ToString());
            XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(nodeCount, "vConditionType", "TPNE"), "aCondArea", "P");

            condNo++;
            XmlNode nodeGrossPriceTotal = XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(nodeHeader, "hdrPricing"), "aCondNo", condNo.ToString());
            XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(nodeGrossPriceTotal, "vConditionType", "TGRO"), "aCondArea", "P");
            XmlDocumentExtended.SetChildNode(nodeGrossPriceTotal, "vConditionText", "PositionGrossTotal");
            XmlDocumentExtended.SetChildNode(nodeGrossPriceTotal, "vConditionValue", doc.Head.Finance.PositionGrossPriceTotal.ToString(CultureInfo.InvariantCulture));

            condNo++;
            XmlNode nodeNetPriceTotal = XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(nodeHeader, "hdrPricing"), "aCondNo", condNo.ToString());
            XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(nodeNetPriceTotal, "vConditionType", "TNET"), "aCondArea", "P");
            XmlDocumentExtended.SetChildNode(nodeNetPriceTotal, "vConditionText", "PositionNetTotal");
            XmlDocumentExtended.SetChildNode(nodeNetPriceTotal, "vConditionValue", doc.Head.Finance.PositionNetPriceTotal.ToString(CultureInfo.InvariantCulture));

            // Discounts are written in OrderNo order, and only those of type Header produce a
            // hdrPricing entry, so other types do not use up a number.
            foreach (var discount in doc.Head.HeaderDiscountData.HeaderDiscounts.OrderBy(s => s.OrderNo))
            {
                if (discount.Type == CalculationDiscountTypes.Header)
                {
                    condNo++;
                    var nodeDiscount = XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(nodeHeader, "hdrPricing"), "aCondNo", condNo.ToString());
                    string aCondRef = "";
                    if (discount.Base == CalculationDiscountBases.Incremental)
                    {
                        // An incremental discount refers to the entry just before it. The first
                        // header discount gets number 4 and refers to 3; a second one gets 5 and
                        // refers to 4.
                        aCondRef = (condNo - 1).ToString();
                    }
                    else if(discount.Base == CalculationDiscountBases.DocumentGrossPrice)
                    {
                        // Refers to condition number 3, the TNET entry written above.
                        aCondRef = "3";
                    }
                    else if (discount.Base == CalculationDiscountBases.PositionGrossPriceTotal)
                    {
                        // Refers to condition number 2, the TGRO entry written above. A base
                        // outside these three cases leaves aCondRef as an empty string.
                        aCondRef = "2";
                    }

                    XmlDocumentExtended.SetAttribute(XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(nodeDiscount, "vConditionType", "DISH"), "aCondArea", "P"), "aCondRef", aCondRef);
                    // A rate is written only for percentage discounts, while the absolute value is
                    // always written.
                    if (discount.Method == DiscountMethods.Percentage)
                    {
                        XmlDocumentExtended.SetChildNode(nodeDiscount, "vConditionRate", discount.ValuePercentage.ToString(CultureInfo.InvariantCulture));
                    }
                    XmlDocumentExtended.SetChildNode(nodeDiscount, "vConditionText", discount.Name);
                    XmlDocumentExtended.SetChildNode(nodeDiscount, "vConditionValue", discount.ValueAbsolute.ToString(CultureInfo.InvariantCulture));
                }
            }

            // TNEH takes the next free number after the last header discount, so with two header
            // discounts it is 6.
            condNo++;
            XmlNode nodeFabricTotal = XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(nodeHeader, "hdrPricing"), "aCondNo", condNo.ToString());
            XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(nodeFabricTotal, "vConditionType", "TNEH"), "aCondArea", "P");
            XmlDocumentExtended.SetChildNode(nodeFabricTotal, "vConditionText", "ValueOfGoodsTotal");
            XmlDocumentExtended.SetChildNode(nodeFabricTotal, "vConditionValue", doc.Head.Finance.ValueOfGoods.ToString(CultureInfo.InvariantCulture));

            BasketView currentBasketView = Application.BasketModule.CurrentBasketView;
            // Only the top-level children are passed here; ParseBasketItem recurses through their
            // descendants, so items appear in depth-first order.
            foreach (BasketViewItem viewItem in (object[])currentBasketView.TopFolder.Children)
                ParseBasketItem(nodeDocument, LanguageCodes, viewItem);
            return nodeFile.OwnerDocument;
        }

        /// <summary>
        /// Writes UTF-8 without a byte-order mark. Any I/O or XML exception is caught and reported
        /// as false.
        /// </summary>
        private bool SaveXml(XmlDocument doc, string FullFilename)
        {
            try
            {
                UTF8Encoding noBom = new UTF8Encoding(false);
                using (XmlTextWriter xmlTextWriter = new XmlTextWriter(FullFilename, noBom))
                {
                    doc.Save(xmlTextWriter);
                    xmlTextWriter.Close();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Creates a new XmlDocument with a declaration and the oexDocFrame root, which holds the
        /// application block and the oexFile node. oexFile starts with aDocumentCount "0", which
        /// AddDocument raises later.
        /// </summary>
        private XmlNode CreateFile()
        {
            XmlDocument doc = new XmlDocument();
            XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(xmldecl);
            XmlNode nodeDocFrame = XmlDocumentExtended.CreateChildNode(doc, "oexDocFrame");
            XmlDocumentExtended.SetAttribute(nodeDocFrame, "aMajor", "1");
            XmlDocumentExtended.SetAttribute(nodeDocFrame, "xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
            XmlDocumentExtended.SetAttribute(nodeDocFrame, "xsi:noNamespaceSchemaLocation", "oex-orders_1.1.1.xsd");
            XmlNode nodeOexApplication = XmlDocumentExtended.CreateChildNode(nodeDocFrame, "oexApplication");
            XmlDocumentExtended.CreateChildNode(nodeOexApplication, "vAppName", "Sales Configurator Enterprise");
            XmlNode nodeOexVersion = XmlDocumentExtended.CreateChildNode(nodeOexApplication, "eAppVersion");
            XmlDocumentExtended.SetAttribute(nodeOexVersion, "aMajor", "3");
            XmlDocumentExtended.SetAttribute(nodeOexVersion, "aMinor", "5");
            XmlNode nodeFile = XmlDocumentExtended.CreateChildNode(nodeDocFrame, "oexFile");
            XmlDocumentExtended.SetAttribute(nodeFile, "aDocumentCount", "0");
            XmlNode node = XmlDocumentExtended.CreateChildNode(nodeFile, "vDocumentType", "ORDERS");
            XmlDocumentExtended.SetAttribute(node, "aMajor", "1");
            XmlDocumentExtended.SetAttribute(node, "aMinor", "1");
            XmlDocumentExtended.SetAttribute(node, "aBuild", "0");
            return nodeFile;
        }

        /// <summary>
        /// The new document number is the count of existing oexDocument children plus one, so on a
        /// fresh file it is "1". Both aDocumentCount and aDocNo are set to that number. aItemCount
        /// starts at "0" and AddDocItem keeps it current.
        /// </summary>
        private XmlNode AddDocument(XmlNode nodeFile)
        {
            string number = (XmlDocumentExtended.GetChildNodes(nodeFile, "oexDocument").Count + 1).ToString();
            XmlDocumentExtended.SetAttribute(nodeFile, "aDocumentCount", number);
            XmlNode nodeDocument = XmlDocumentExtended.CreateChildNode(nodeFile, "oexDocument");
            XmlDocumentExtended.SetAttribute(nodeDocument, "aDocNo", number);
            XmlDocumentExtended.SetAttribute(nodeDocument, "aItemCount", "0");
            XmlDocumentExtended.SetAttribute(nodeDocument, "aAction", "E");
            return nodeDocument;
        }

        /// <summary>
        /// Each header field is written only when it is not null or empty. The currency is
        /// upper-cased and the language lower-cased, so "eur" and "DE" become "EUR" and "de".
        /// </summary>
        private XmlNode SetDocHeader(
          XmlNode nodeDocument,
          string OrderNumber,
          string ClientNumber,
          string CurrencyCode,
          string LanguageCode)
        {
            XmlNode childNode = XmlDocumentExtended.SetChildNode(nodeDocument, "docHeader");
            if (!string.IsNullOrEmpty(OrderNumber))
                XmlDocumentExtended.CreateChildNode(childNode, "vOrderNumber", OrderNumber);
            if (!string.IsNullOrEmpty(ClientNumber))
                XmlDocumentExtended.CreateChildNode(childNode, "vClientNumber", ClientNumber);
            if (!string.IsNullOrEmpty(CurrencyCode))
                XmlDocumentExtended.CreateChildNode(childNode, "vDocCurrency", CurrencyCode.ToUpper());
            if (!string.IsNullOrEmpty(LanguageCode))
                XmlDocumentExtended.CreateChildNode(childNode, "vDocLanguage", LanguageCode.ToLower());
            return childNode;
        }

        /// <summary>
        /// Maps the address type to its code: OW is written as "ZS", and any type not listed falls
        /// back to "SO". Name1, Name2, Street and Location are always written, while the other
        /// fields are left out when they equal the empty string. Each contact becomes a hdrContact,
        /// with the enum member name as its type and one hdrCom per communication.
        /// </summary>
        private XmlNode AddHeaderAddress(XmlNode nodeHeader, belravelAddress address)
        {
            XmlNode nodeAddress = XmlDocumentExtended.CreateChildNode(nodeHeader, "hdrAddress");
            switch (address.Type)
            {
                case belravelAddressTypes.SO:
                    XmlDocumentExtended.CreateChildNode(nodeAddress, "vAddressType", "SO");
                    break;
                case belravelAddressTypes.EU:
                    XmlDocumentExtended.CreateChildNode(nodeAddress, "vAddressType", "EU");
                    break;
                case belravelAddressTypes.OW:
                    XmlDocumentExtended.CreateChildNode(nodeAddress, "vAddressType", "ZS");
                    break;
                case belravelAddressTypes.SH:
                    XmlDocumentExtended.CreateChildNode(nodeAddress, "vAddressType", "SH");
                    break;
                default:
                    XmlDocumentExtended.CreateChildNode(nodeAddress, "vAddressType", "SO");
                    break;
            }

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
            foreach (belravelContact contact in address.Contacts)
            {
                XmlNode nodeNewContact = XmlDocumentExtended.CreateChildNode(nodeAddress, "hdrContact");
                XmlDocumentExtended.CreateChildNode(nodeNewContact, "vContactType", Enum.GetName(typeof(belravelContactTypes), contact.Type));
                if (!contact.Title.Equals(""))
                    XmlDocumentExtended.CreateChildNode(nodeNewContact, "vTitle", contact.Title);
                if (!contact.Firstname.Equals(""))
                    XmlDocumentExtended.CreateChildNode(nodeNewContact, "vFirstName", contact.Firstname);
                if (!contact.Lastname.Equals(""))
                    XmlDocumentExtended.CreateChildNode(nodeNewContact, "vLastName", contact.Lastname);
                foreach (belravelCommunication communication in contact.Communications)
                    this.AddCommunicationType(nodeNewContact, Enum.GetName(typeof(belravelComTypes), communication.Type), communication.Value);
            }
            return nodeAddress;
        }

        /// <summary>
        /// Writes one type/value pair under the given contact node; the type is the enum member
        /// name produced by the caller.
        /// </summary>
        private XmlNode AddCommunicationType(XmlNode nodeContact, string Type, string Value)
        {
            XmlNode childNode = XmlDocumentExtended.CreateChildNode(nodeContact, "hdrCom");
            XmlDocumentExtended.CreateChildNode(childNode, "vComType", Type);
            XmlDocumentExtended.CreateChildNode(childNode, "vComValue", Value);
            return childNode;
        }

        /// <summary>
        /// Writes one header text. The lines are split at "\n" only, so a "\r" before it stays in
        /// the line content, unlike AddTextNode. Numbering starts at 1, and an empty text still
        /// yields a single empty content line.
        /// </summary>
        private XmlNode AddHeaderText(
          XmlNode nodeHeader,
          string TypeCode,
          string LangIsoCode,
          string Text)
        {
            XmlNode childNode = XmlDocumentExtended.CreateChildNode(nodeHeader, "hdrText");
            if (TypeCode == "10")
                XmlDocumentExtended.CreateChildNode(childNode, "vTextType", "HEAD");
            else if (TypeCode == "30")
                XmlDocumentExtended.CreateChildNode(childNode, "vTextType", "ADAG");
            else if (TypeCode == "40")
                XmlDocumentExtended.CreateChildNode(childNode, "vTextType", "DNOT");
            else if (TypeCode == "50")
                XmlDocumentExtended.CreateChildNode(childNode, "vTextType", "DCON");
            else if (TypeCode == "80")
                XmlDocumentExtended.CreateChildNode(childNode, "vTextType", "PAYC");
            XmlDocumentExtended.CreateChildNode(childNode, "vTextLanguage", LangIsoCode.ToLower());
            string[] lines = Text.Split(new string[1]
            {
        "\n"
            }, StringSplitOptions.None);
            // The loop index runs from 1 to Length so it can be used directly as aTextLineNo,
            // reading lines[index - 1].
            for (int index = 1; index <= lines.Length; ++index)
            {
                XmlNode nodeContent = XmlDocumentExtended.CreateChildNode(childNode, "vTextContent", lines[index - 1]);
                XmlDocumentExtended.SetAttribute(nodeContent, "aTextLineNo", index.ToString());
            }
            return childNode;
        }

        /// <summary>
        /// Writes a single header condition with its number, area, type, value and currency. The
        /// price goes through Math.Round to two places, which uses round-half-to-even by default;
        /// for example 10.126 becomes "10.13". It is formatted invariantly, so the decimal point is
        /// always ".".
        /// </summary>
        public XmlNode AddHeaderPricing(
          XmlNode nodeHeader,
          int No,
          string CondArea,
          string Type,
          double Price,
          string Currency)
        {
            XmlNode childNode = XmlDocumentExtended.CreateChildNode(nodeHeader, "hdrPricing");
            XmlDocumentExtended.SetAttribute(childNode, "aCondNo", Convert.ToString(No));
            XmlNode nodeConditionType = XmlDocumentExtended.CreateChildNode(childNode, "vConditionType");
            XmlDocumentExtended.SetAttribute(nodeConditionType, "aCondArea", CondArea);
            nodeConditionType.InnerText = Type;
            XmlDocumentExtended.CreateChildNode(childNode, "vConditionValue", Convert.ToString(Math.Round(Price, 2), CultureInfo.InvariantCulture));
            XmlDocumentExtended.CreateChildNode(childNode, "vCondCurrency", Currency);
            return childNode;
        }

        /// <summary>
        /// Appends one hdrOrgData entry holding a type code and its value.
        /// </summary>
        public XmlNode AddHeaderOrgData(XmlNode nodeHeader, string Type, string Value)
        {
            XmlNode childNode = XmlDocumentExtended.CreateChildNode(nodeHeader, "hdrOrgData");
            XmlDocumentExtended.CreateChildNode(childNode, "vOrgDataType", Type);
            XmlDocumentExtended.CreateChildNode(childNode, "vOrgDataValue", Value);
            return childNode;
        }

        /// <summary>
        /// Appends one hdrDateTime entry. Format is set as the aDateFormat attribute of the date
        /// value, and the date string is written unchanged.
        /// </summary>
        public XmlNode AddHeaderDate(XmlNode nodeHeader, string Date, string Type, string Format)
        {
            XmlNode childNode = XmlDocumentExtended.CreateChildNode(nodeHeader, "hdrDateTime");
            XmlDocumentExtended.CreateChildNode(childNode, "vDateTimeType", Type);
            XmlNode nodeDateValue = XmlDocumentExtended.CreateChildNode(childNode, "vDateValue", Date);
            XmlDocumentExtended.SetAttribute(nodeDateValue, "aDateFormat", Format);
            return childNode;
        }

        /// <summary>
        /// Appends one docItem for a wrapped article and returns it, or returns null without any
        /// change when the article or node is null. The item number is the existing docItem count
        /// plus one, and it also becomes the document's aItemCount. The node then receives the
        /// article numbers, configuration lines, texts and an ordered chain of itmPricing
        /// conditions.
        /// </summary>
        public XmlNode AddDocItem(XmlNode nodeDocument, SimpleArticle Article)
        {
            if (Article == null || nodeDocument == null)
                return null;
            string itemNumber = (XmlDocumentExtended.GetChildNodes(nodeDocument, "docItem").Count + 1).ToString();
            XmlNode nodeItem = XmlDocumentExtended.CreateChildNode(nodeDocument, "docItem");
            XmlDocumentExtended.SetAttribute(nodeDocument, "aItemCount", itemNumber);

            XmlDocumentExtended.SetAttribute(nodeItem, "aItemNo", itemNumber);
            // The article's own ItemNo wins when it is positive; otherwise the running item number
            // is reused as the order item number.
            string orderItemNumber = itemNumber;
            if (Article.ItemNo > 0)
                orderItemNumber = Article.ItemNo.ToString();
            XmlDocumentExtended.CreateChildNode(nodeItem, "vOrderItemNumber", orderItemNumber);
            if (Article.ParentNo > 0)
                XmlDocumentExtended.CreateChildNode(nodeItem, "vOrderTopLevelNo", Article.ParentNo.ToString());
            // Special maps to "S", Customized to "C", and every other type to "O".
            XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(nodeItem, "vVendorArticleNo", Article.BaseArticleNumber), "aStatus", Article.Type == SimpleArticleTypes.Special ? "S" : (Article.Type == SimpleArticleTypes.Customized ? "C" : "O"));

            int prinPropertyCount = 0;
            // Besides the configuration article number, the helper returns through
            // prinPropertyCount how many leading configurations go into the PRIN text below.
            XmlDocumentExtended.CreateChildNode(nodeItem, "vConfigurationArticleNo", AlnoraHelper.GetConfigurationArticleNo(Article.BaseArticleNumber, Article.BaseArticleNumber, Article.Configurations, out prinPropertyCount));

            XmlDocumentExtended.CreateChildNode(nodeItem, "vVendorID", Article.ManufacturerID);
            XmlDocumentExtended.CreateChildNode(nodeItem, "vVendorSeries", Article.SeriesID);
            XmlDocumentExtended.CreateChildNode(nodeItem, "vOrderQuantity", Article.Quantity.ToString());
            XmlDocumentExtended.CreateChildNode(nodeItem, "vOrderUnit", "C62");
            XmlNode nodeOrgData = XmlDocumentExtended.CreateChildNode(nodeItem, "itmOrgData");
            XmlDocumentExtended.CreateChildNode(nodeOrgData, "vOrgDataType", "SER");
            XmlDocumentExtended.CreateChildNode(nodeOrgData, "vOrgDataValue", Article.SeriesName);
            foreach (SimpleArticleConfiguration configuration in Article.Configurations)
            {
                XmlNode nodeConfiguration = XmlDocumentExtended.CreateChildNode(nodeItem, "itmConfiguration");
                XmlDocumentExtended.CreateChildNode(nodeConfiguration, "vClassID", configuration.ClassID);
                XmlDocumentExtended.CreateChildNode(nodeConfiguration, "vOptionID", configuration.OptionID);
                XmlDocumentExtended.CreateChildNode(nodeConfiguration, "vValueID", configuration.ValueID);
                foreach (SimpleArticleConfigurationText languageText in configuration.LanguageTexts)
                {
                    XmlNode nodeConfigText = XmlDocumentExtended.CreateChildNode(nodeConfiguration, "itmConfigText");
                    XmlDocumentExtended.CreateChildNode(nodeConfigText, "vTextLanguage", languageText.LanguageIso.ToLower());
                    XmlDocumentExtended.CreateChildNode(nodeConfigText, "vOptionText", languageText.OptionText);
                    XmlDocumentExtended.CreateChildNode(nodeConfigText, "vValueText", languageText.ValueText);
                }
            }
            foreach (SimpleArticleText text in Article.Texts)
                this.AddTextNode(nodeItem, text, true);
            // With prinPropertyCount 2, lastConfigIndex is 1: configurations 0 and 1 feed PRIN and
            // the rest feed ADDI. With 0, it is -1, PRIN is just the ARTS text and ADDI takes
            // every configuration.
            int lastConfigIndex = prinPropertyCount - 1;
            List<string> textLanguages = new List<string>();
            // PRIN and ADDI texts are produced only when an ARTS text exists, and only in that
            // text's language. Without one, textLanguages stays empty and no ADDI text is written.
            SimpleArticleText textArts = Article.Texts.FirstOrDefault(s => s.Type.Equals("ARTS"));
            if(textArts != null)
            {
                textLanguages.Add(textArts.LanguageIso.ToLower());
                SimpleArticleText text = new SimpleArticleText()
                {
                    LanguageIso = textArts.LanguageIso,
                    Type = "PRIN",
                    Text = textArts.Text
                };
                if (Article.Configurations.Count >= lastConfigIndex)
                {
                    // Each value text is appended on a new line, with a comma ending the previous
                    // line. ARTS "Chair" with values "Red" and "Oak" gives "Chair\nRed,\nOak",
                    // which AddTextNode writes as three content lines.
                    for (int count = 0; count <= lastConfigIndex; ++count)
                    {
                        // An exception for one configuration, such as an index past the list,
                        // skips only that configuration.
                        try
                        {
                            SimpleArticleConfiguration configuration = Article.Configurations[count];

                            SimpleArticleConfigurationText articleConfigurationText = configuration.LanguageTexts.FirstOrDefault(s => s.LanguageIso.ToLower().Equals(textArts.LanguageIso.ToLower()));

                            if (articleConfigurationText != null)
                            {
                                text.Text = text.Text + (count > 0 ? "," : "") + "\n" + articleConfigurationText.ValueText;
                            }
                        }
                        catch { }
                    }
                }
                this.AddTextNode(nodeItem, text, true);
            }
            // ADDI collects the configurations after the PRIN range, one "ValueID ValueText" line
            // each. The trailing "\n" makes AddTextNode add a final empty content line.
            if (Article.Configurations.Count > lastConfigIndex)
            {
                foreach (string lang in textLanguages)
                {
                    SimpleArticleText text = new SimpleArticleText()
                    {
                        LanguageIso = lang,
                        Type = "ADDI",
                        Text = ""
                    };
                    for (int index = lastConfigIndex + 1; index < Article.Configurations.Count; ++index)
                    {
                        try
                        {
                            SimpleArticleConfiguration configuration = Article.Configurations[index];

                            // The comparison is against the lower-cased language stored in
                            // textLanguages, so it ignores case on both sides.
                            SimpleArticleConfigurationText articleConfigurationText = configuration.LanguageTexts.FirstOrDefault(s => s.LanguageIso.ToLower().Equals(lang));


                            if (articleConfigurationText != null)
                            {
                                text.Text = text.Text + configuration.ValueID + " " + articleConfigurationText.ValueText + "\n";
                            }
                        }
                        catch { }
                    }
                    this.AddTextNode(nodeItem, text, true);
                }
            }
            // Item conditions are numbered from 1. SGRO is 1, discounts follow, then SNET, TGRO
            // and TNET. With two discounts, the numbers are 1, 2, 3, then 4, 5 and 6.
            int condNo = 0;
            int grossPriceCondNo = 0;
            bool isFirstDiscount = true;
            XmlNode nodeCondition1 = XmlDocumentExtended.CreateChildNode(nodeItem, "itmPricing");
            XmlDocumentExtended.SetAttribute(nodeCondition1, "aCondNo", (condNo = condNo + 1).ToString());
            // Non-incremental discounts refer to this gross-price condition.
            grossPriceCondNo = condNo;
            XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(nodeCondition1, "vConditionType", "SGRO"), "aCondArea", "P");
            XmlDocumentExtended.CreateChildNode(nodeCondition1, "vConditionValue", Article.PositionGrossPriceSingle.ToString("0.##", CultureInfo.InvariantCulture));
            XmlDocumentExtended.CreateChildNode(nodeCondition1, "vConditionCurrency", Article.Currency);
            XmlDocumentExtended.CreateChildNode(nodeCondition1, "vPriceUnit", "1");
            XmlDocumentExtended.CreateChildNode(nodeCondition1, "vMeasureUnit", "C62");

            foreach (SimpleArticleDiscount discount in Article.Discounts)
            {
                XmlNode nodeDiscount = XmlDocumentExtended.CreateChildNode(nodeItem, "itmPricing");
                XmlDocumentExtended.SetAttribute(nodeDiscount, "aCondNo", (condNo = condNo + 1).ToString());
                // A negative value is written as a surcharge "SURI" with sign "+", and a zero or
                // positive value as a discount "DISI" with sign "-". The value and rate below are
                // written as absolute amounts, so -5 becomes "5".
                XmlNode nodeCondition2 = XmlDocumentExtended.SetAttribute(XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(nodeDiscount, "vConditionType", discount.Value < 0M ? "SURI" : "DISI"), "aCondArea", "P"), "aCondSign", discount.Value < 0M ? "+" : "-");
                // The first discount always refers to the condition just before it, which is SGRO
                // (number 1). Later incremental discounts refer to their predecessor, and the
                // others refer back to SGRO.
                if (discount.Base == SimpleDiscountBase.Incremental || isFirstDiscount)
                    XmlDocumentExtended.SetAttribute(nodeCondition2, "aCondRef", (condNo - 1).ToString());
                else
                    XmlDocumentExtended.SetAttribute(nodeCondition2, "aCondRef", grossPriceCondNo.ToString());
                // The "0.##" format drops trailing zeros and keeps at most two decimals, so 10
                // prints as "10" and 12.5 as "12.5".
                XmlDocumentExtended.CreateChildNode(nodeDiscount, "vConditionValue", (discount.Value < 0M ? discount.Value * new decimal(-1) : discount.Value).ToString("0.##", CultureInfo.InvariantCulture));
                XmlDocumentExtended.CreateChildNode(nodeDiscount, "vConditionCurrency", Article.Currency);
                XmlDocumentExtended.CreateChildNode(nodeDiscount, "vConditionRate", (discount.Percentage < 0M ? discount.Percentage * new decimal(-1) : discount.Percentage).ToString("0.###", CultureInfo.InvariantCulture));
                XmlDocumentExtended.CreateChildNode(nodeDiscount, "vConditionText", discount.Text);
                XmlDocumentExtended.CreateChildNode(nodeDiscount, "vPriceUnit", "1");
                XmlDocumentExtended.CreateChildNode(nodeDiscount, "vMeasureUnit", "C62");
                isFirstDiscount = false;
            }

            XmlNode nodeCondition3 = XmlDocumentExtended.CreateChildNode(nodeItem, "itmPricing");
            XmlDocumentExtended.SetAttribute(nodeCondition3, "aCondNo", (condNo = condNo + 1).ToString());
            XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(nodeCondition3, "vConditionType", "SNET"), "aCondArea", "S");
            XmlDocumentExtended.CreateChildNode(nodeCondition3, "vConditionValue", Article.PositionNetPriceSingle.ToString("0.##", CultureInfo.InvariantCulture));
            XmlDocumentExtended.CreateChildNode(nodeCondition3, "vConditionCurrency", Article.Currency);
            XmlDocumentExtended.CreateChildNode(nodeCondition3, "vPriceUnit", "1");
            XmlDocumentExtended.CreateChildNode(nodeCondition3, "vMeasureUnit", "C62");
            XmlNode nodeCondition4 = XmlDocumentExtended.CreateChildNode(nodeItem, "itmPricing");
            XmlDocumentExtended.SetAttribute(nodeCondition4, "aCondNo", (condNo = condNo + 1).ToString());
            XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(nodeCondition4, "vConditionType", "TGRO"), "aCondArea", "S");
            // The gross total is the single gross price times the quantity; 12.5 with quantity 3
            // gives "37.5".
            XmlDocumentExtended.CreateChildNode(nodeCondition4, "vConditionValue", (Article.PositionGrossPriceSingle * (decimal)Article.Quantity).ToString("0.##", CultureInfo.InvariantCulture));
            XmlDocumentExtended.CreateChildNode(nodeCondition4, "vConditionCurrency", Article.Currency);
            XmlNode nodeCondition5 = XmlDocumentExtended.CreateChildNode(nodeItem, "itmPricing");
            XmlDocumentExtended.SetAttribute(nodeCondition5, "aCondNo", (condNo = condNo + 1).ToString());
            XmlDocumentExtended.SetAttribute(XmlDocumentExtended.CreateChildNode(nodeCondition5, "vConditionType", "TNET"), "aCondArea", "S");
            XmlDocumentExtended.CreateChildNode(nodeCondition5, "vConditionValue", (Article.PositionNetPriceSingle * (decimal)Article.Quantity).ToString("0.##", CultureInfo.InvariantCulture));
            XmlDocumentExtended.CreateChildNode(nodeCondition5, "vConditionCurrency", Article.Currency);
            return nodeItem;
        }

        /// <summary>
        /// Items are appended in depth-first order, parent before children. Items that
        /// WrapBasketItem turns into null produce no docItem, but their children are still visited.
        /// </summary>
        public void ParseBasketItem(
          XmlNode nodeDocument,
          List<string> LanguageIsoCodes,
          BasketViewItem BasketViewItem)
        {
            SimpleArticle simpleArticle = this.WrapBasketItem(BasketViewItem, LanguageIsoCodes);
            this.AddDocItem(nodeDocument, simpleArticle);
            foreach (object child in (object[])BasketViewItem.Children)
                this.ParseBasketItem(nodeDocument, LanguageIsoCodes, (BasketViewItem)child);
        }

        /// <summary>
        /// Turns an article-type basket view item into a SimpleArticle, or returns null for other
        /// item types and for alternative positions. It parses the variant code into configurations
        /// and reads feature and article texts in each requested language. Prices and discounts
        /// come from the item's calculation.
        /// </summary>
        public SimpleArticle WrapBasketItem(
          BasketViewItem BasketViewItem,
          List<string> LanguageIsoCodes)
        {
            BasketItem basketItem = BasketViewItem.BasketItem;
            SimpleArticle simpleArticle = null;
            if (BasketViewItem.Type == ItemType.Article || BasketViewItem.Type == ItemType.PublicationArticle || BasketViewItem.Type == ItemType.SpecialArticle)
            {
                ArticleItem articleItem = (ArticleItem)basketItem;
                if (!articleItem.AlternativePosition)
                {
                    simpleArticle = new SimpleArticle();
                    if (BasketViewItem.Type == ItemType.SpecialArticle)
                        simpleArticle.Type = SimpleArticleTypes.Special;
                    else
                        simpleArticle.Type = SimpleArticleTypes.Original;
                    simpleArticle.BaseArticleNumber = articleItem.BaseArticleNumber;
                    simpleArticle.BaseConfigurationNumber = articleItem.BaseArticleNumber;
                    simpleArticle.SeriesID = articleItem.SeriesId;
                    simpleArticle.SeriesName = articleItem.SeriesName;
                    simpleArticle.ManufacturerID = articleItem.ManufacturerId;
                    simpleArticle.ManufacturerName = articleItem.ManufacturerName;
                    // The cast to int drops any fractional part of the quantity.
                    simpleArticle.Quantity = (int)articleItem.Quantity;
                    if (!string.IsNullOrEmpty(articleItem.VariantCode))
                    {
                        // Each ';'-separated part is split at '.' and '=' into class, option and
                        // value, so "A.B=C;D.E=F" yields (A,B,C) and (D,E,F). A part with fewer
                        // than three pieces throws outside any local catch.
                        string[] variantParts = articleItem.VariantCode.Split(new char[1] { ';' });
                        for (int index = 0; index < variantParts.Length; ++index)
                        {
                            string[] variantValues = variantParts[index].Split('.', '=');
                            SimpleArticleConfiguration articleConfiguration = new SimpleArticleConfiguration();
                            articleConfiguration.ClassID = variantValues[0];
                            articleConfiguration.OptionID = variantValues[1];
                            articleConfiguration.ValueID = variantValues[2];
                            simpleArticle.Configurations.Add(articleConfiguration);
                            // Only the first two value IDs are appended, so base "100" with the
                            // parts above gives "100CF".
                            if (index < 2)
                                simpleArticle.BaseConfigurationNumber += variantValues[2];
                        }
                        // The product-data language is switched to each requested language in turn
                        // so that GetArticleFeatureTexts returns texts in it. The saved list is
                        // restored after the loop.
                        string[] LanguageCodeBackup = (string[])this.Application.Locale.GetProductDataLanguages();
                        foreach (string LanguageCode in LanguageIsoCodes)
                        {
                            this.Application.Locale.SetProductDataLanguages(new string[] { LanguageCode });
                            string[] articleFeatureTexts = (string[])articleItem.GetArticleFeatureTexts();
                            // Feature texts come as option/value pairs, so the index moves by two.
                            // Pair 2k and 2k+1 belongs to configuration k. Missing entries throw
                            // and are skipped one by one.
                            for (int index = 0; index < variantParts.Length * 2; ++index, ++index)
                            {
                                try
                                {
                                    SimpleArticleConfigurationText articleConfigurationText = new SimpleArticleConfigurationText();
                                    articleConfigurationText.LanguageIso = LanguageCode;
                                    articleConfigurationText.OptionText = articleFeatureTexts[index];
                                    articleConfigurationText.ValueText = articleFeatureTexts[index + 1];
                                    simpleArticle.Configurations[index / 2].LanguageTexts.Add(articleConfigurationText);
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                        this.Application.Locale.SetProductDataLanguages(LanguageCodeBackup);
                    }
                    TextManager textManager = this.Application.BasketModule.CurrentBasketView.Basket.CreateArticleTextManager();
                    foreach (KeyValuePair<string, string> textType in Mapper.TextTypes)
                    {
                        foreach (string languageIsoCode in LanguageIsoCodes)
                        {
                            try
                            {
                                string text = textManager.GetText(articleItem, textType.Key, languageIsoCode);
                                // Text type "21" is added even when it is empty, as long as the
                                // item has a feature text. It marks a non-special article as
                                // Customized. For a special article, the feature text and a blank
                                // line are put in front of it.
                                if (textType.Key.Equals("21"))
                                {
                                    if (!string.IsNullOrEmpty(text) || !string.IsNullOrEmpty(articleItem.FeatureText))
                                    {
                                        if (simpleArticle.Type != SimpleArticleTypes.Special)
                                        {
                                            simpleArticle.Type = SimpleArticleTypes.Customized;
                                        }
                                        SimpleArticleText articleText = new SimpleArticleText()
                                        {
                                            LanguageIso = languageIsoCode,
                                            Type = textType.Value,
                                            Text = (BasketViewItem.Type == ItemType.SpecialArticle ? articleItem.FeatureText + "\n\n" : "") + text
                                        };
                                        simpleArticle.Texts.Add(articleText);
                                    }
                                }
                                else if (!string.IsNullOrEmpty(text))
                                {
                                    SimpleArticleText articleText = new SimpleArticleText()
                                    {
                                        LanguageIso = languageIsoCode,
                                        Type = textType.Value,
                                        Text = text
                                    };
                                    simpleArticle.Texts.Add(articleText);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    // Each price is read from a nested object array: the amount is at [3][1][0],
                    // and for the net price the currency is at [3][1][1].
                    ArticleCalculation4 calculation = (ArticleCalculation4)articleItem.GetCalculation(false);
                    simpleArticle.PurchaseGrossPriceSingle = (decimal)((object[])((object[])((object[])calculation.GetGrossPurchasePrice())[3])[1])[0];
                    simpleArticle.Currency = (string)((object[])((object[])((object[])calculation.GetNetPrice())[3])[1])[1];
                    simpleArticle.PurchaseValueSingle = (decimal)((object[])((object[])((object[])calculation.GetPurchasePrice())[3])[1])[0];
                    simpleArticle.PositionGrossPriceSingle = (decimal)((object[])((object[])((object[])calculation.GetSalesPrice())[3])[1])[0];
                    simpleArticle.PositionNetPriceSingle = (decimal)((object[])((object[])((object[])calculation.GetNetPrice())[3])[1])[0];
                    int discountCount=calculation.NumDiscounts;
                    for (int index = 0; index < discountCount; ++index)
                    {
                        object discount = calculation.GetDiscount(index);
                        decimal price = (decimal)((object[])((object[])((object[])discount)[3])[1])[0];
                        // The rate is read from [2][1][0] of the same discount structure.
                        decimal rate = (decimal)((object[])((object[])((object[])discount)[2])[1])[0];
                        // Discounts whose amount is exactly zero are skipped, so each entry in
                        // Discounts carries a non-zero value.
                        if (price > 0.0M || price < 0.0M)
                        {
                            SimpleArticleDiscount simpleArticleDiscount = new SimpleArticleDiscount();
                            if (calculation.IsDiscountIncremental(index))
                                simpleArticleDiscount.Base = SimpleDiscountBase.Incremental;
                            else
                                simpleArticleDiscount.Base = SimpleDiscountBase.PositionGrossPrice;
                            simpleArticleDiscount.Text = calculation.GetDiscountLabel(index);
                            simpleArticleDiscount.Percentage = rate;
                            simpleArticleDiscount.Value = price;
                            simpleArticle.Discounts.Add(simpleArticleDiscount);
                        }
                    }
                    {
                        // Vendor discounts follow the same rules as the discounts above but go
                        // into a separate list.
                        int vendorDiscountCount=calculation.NumVendorDiscounts;
                        for (int index = 0; index < vendorDiscountCount; ++index)
                        {
                            object discount = calculation.GetVendorDiscount(index);
                            decimal price = (decimal)((object[])((object[])((object[])discount)[3])[1])[0];
                            decimal rate = (decimal)((object[])((object[])((object[])discount)[2])[1])[0];
                            if (price > 0.0M || price < 0.0M)
                            {
                                SimpleArticleDiscount simpleArticleDiscount = new SimpleArticleDiscount();
                                if (calculation.IsVendorDiscountIncremental(index))
                                    simpleArticleDiscount.Base = SimpleDiscountBase.Incremental;
                                else
                                    simpleArticleDiscount.Base = SimpleDiscountBase.PositionGrossPrice;
                                simpleArticleDiscount.Text = calculation.GetVendorDiscountLabel(index);
                                simpleArticleDiscount.Percentage = rate;
                                simpleArticleDiscount.Value = price;
                                simpleArticle.VendorDiscounts.Add(simpleArticleDiscount);
                            }
                        }
                    }
                }
            }
            return simpleArticle;
        }

        /// <summary>
        /// Writes one text node with its type and lower-cased language, splitting the text at
        /// "\r\n", "\n" or "\r" into numbered content lines starting at 1. A null or empty text
        /// gives no content lines. The item flag chooses between itmText and hdrText.
        /// </summary>
        private void AddTextNode(XmlNode father, SimpleArticleText text, bool item = true)
        {
            XmlNode childNode = XmlDocumentExtended.CreateChildNode(father, item ? "itmText" : "hdrText");
            XmlDocumentExtended.CreateChildNode(childNode, "vTextType", text.Type);
            XmlDocumentExtended.CreateChildNode(childNode, "vTextLanguage", text.LanguageIso.ToLower());
            string[] lines = string.IsNullOrEmpty(text.Text) ? new string[0] : text.Text.Split(new string[3]
            {
        "\r\n",
        "\n",
        "\r"
            }, StringSplitOptions.None);
            int lineNo = 1;
            foreach (string line in lines)
            {
                XmlNode nodeContent = XmlDocumentExtended.CreateChildNode(childNode, "vTextContent", line);
                XmlDocumentExtended.SetAttribute(nodeContent, "aTextLineNo", (lineNo++).ToString());
            }
        }


        /// <summary>
        /// Set once in the constructor and read by WriteOex and WrapBasketItem.
        /// </summary>
        private OBKServer.Application Application;
    }
}
