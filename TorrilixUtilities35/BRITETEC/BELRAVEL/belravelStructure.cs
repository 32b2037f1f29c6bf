/*
 * Moves a belravelDocument between XML text, kept in the current project's ExternalReferenceText,
 * and the live project and basket of an OBKServer.Application. Read parses that XML section by
 * section, and guards most sections and entries so a failure is logged and skipped. It then
 * overlays project, finance, text, discount and total data from the application and marks what it
 * built as Unchanged. Write serializes the model as version 2.0 XML, pushes the project number,
 * name, currency, VAT and edited header texts back, and stores the result. WriteHistory turns
 * tracked changes into history entries with type-tagged values, and the basket walkers build
 * product and price data from nested object arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Xml;
using System.Xml.XPath;

using Devart.Data.SQLite;
using System.Security.Principal;

using System.Windows.Forms;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;
using System.Globalization;
using EAICOM;

using Torrilix.Utilities.Xml;
using NLog;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    /// <summary>
    /// Makes the static class visible to COM interop.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public static class belravelStructure
    {
        /// <summary>
        /// One named NLog logger shared by the methods here. The read paths send swallowed parse
        /// failures to it at Error or Debug level so the load can go on.
        /// </summary>
        private static NLog.Logger logger = NLog.LogManager.GetLogger("TorrilixUtilities3_5.belravelStructure");

        public static string Username
        {
            get
            {
                string[] userArray = WindowsIdentity.GetCurrent().Name.Split('\\');
                try
                {
                    return userArray[1];
                }
                catch (Exception ex)
                {
                    logger.InfoException("No domain specified", ex);
                    return userArray[0];
                }
            }
        }

        public static string Domain
        {
            get
            {
                string[] userArray = WindowsIdentity.GetCurrent().Name.Split('\\');
                if (userArray.Length != 2)
                {
                    logger.Info("No domain specified");
                    return "";
                }
                else
                    return userArray[0];
            }
        }

        /// <summary>
        /// Builds a belravelDocument for the application's current project. When XML is stored, it
        /// fills project, history, phases, vendor communication, addresses with contacts, and
        /// printing settings. After that, project fallbacks, finance, header texts and header
        /// discounts are read from the application even when nothing was stored, so a new project
        /// still gets a filled head. Most failures are logged and swallowed, so callers receive a
        /// partly filled document rather than an exception.
        /// </summary>
        public static belravelDocument Read(OBKServer.Application BELRAVEL)
        {
            // The XML round-trips through this project setting: Write stores its output here and
            // this method parses it back.
            string xml_structure = BELRAVEL.ProjectManager.CurrentProject.ProjectSettings.ExternalReferenceText;

            // Head is taken from the new document, so every section filled through it lands in the
            // returned document. A section whose XML cannot be read keeps whatever the new
            // document already holds for it.
            belravelDocument Document = new belravelDocument();
            belravelHead Head = Document.Head;

            //do not read xml if project is empty
            if (xml_structure != null && !xml_structure.Equals(""))
            {
                // LoadXml is not inside a try here, so stored text that is not well-formed XML
                // throws XmlException out of Read instead of being logged.
                XmlDocument Xml = new XmlDocument();
                Xml.LoadXml(xml_structure);
                XmlNode RootNode = Xml.GetRoot();

                // The document element holds belravelHead and Printing as siblings, which is the
                // same layout that Write produces.
                XmlNode xndDocument = RootNode.GetChildNode("belravelDocument");
                int Major = Convert.ToInt32(xndDocument.GetAttribute("Major"));
                int Minor = Convert.ToInt32(xndDocument.GetAttribute("Minor"));


                // Most head sections below read from this node inside their own try, so a missing
                // or broken section does not stop the sections after it.
                XmlNode xndHead = xndDocument.GetChildNode("belravelHead");




                // START Project Head Data--------------------------------------------------------------
                try
                {
                    // Project values from the XML take priority; empty ones fall back to the
                    // application's project settings.
                    XmlNode xndProject = xndHead.GetChildNode("Project");

                    // Status defaults to 0 and keeps that value when the node is missing or does
                    // not convert.
                    int Status = 0;
                    try
                    {
                        // Leading zeros are stripped before conversion, so 007 becomes 7. A stored
                        // 0 trims to an empty string, which Convert.ToInt32 rejects with
                        // FormatException; the empty catch then leaves Status at 0, which gives
                        // the same result.
                        Status = Convert.ToInt32(xndProject.GetChildNodeValue("Status").TrimStart('0'));
                    }
                    catch
                    {
                    }
                    // A new project is handed to SetProject and the returned object is filled
                    // below, while ValidUntil and the state are set through Head.Project.
                    belravelProject ProjectInformation = Head.SetProject(new belravelProject());

                    // Each of these three lines looks up its child value twice, once to test for
                    // null or empty and once to use it. An empty Notes, ProjectNumber or
                    // ProjectName takes ProjectDescription, ProjectNumber or ProjectName from the
                    // application's project settings.
                    ProjectInformation.Notes = string.IsNullOrEmpty(xndProject.GetChildNodeValue("Notes")) ? BELRAVEL.ProjectManager.CurrentProject.ProjectSettings.ProjectDescription : xndProject.GetChildNodeValue("Notes");
                    ProjectInformation.ProjectNumber = string.IsNullOrEmpty(xndProject.GetChildNodeValue("ProjectNumber")) ? BELRAVEL.ProjectManager.CurrentProject.ProjectSettings.ProjectNumber : xndProject.GetChildNodeValue("ProjectNumber");
                    ProjectInformation.ProjectName = string.IsNullOrEmpty(xndProject.GetChildNodeValue("ProjectName")) ? BELRAVEL.ProjectManager.CurrentProject.ProjectSettings.ProjectName : xndProject.GetChildNodeValue("ProjectName");
                    ProjectInformation.Status = Status;
                    // ValidUntil is parsed only when the stored text is non-empty. Write emits it
                    // with the invariant short date pattern (month/day/year), which DateTime.Parse
                    // reads back under the same invariant culture.
                    if (!xndProject.GetChildNodeValue("ValidUntil").Equals(string.Empty))
                    {
                        Head.Project.ValidUntil = DateTime.Parse(xndProject.GetChildNodeValue("ValidUntil"), CultureInfo.InvariantCulture);
                    }

                    // Set after all the assignments, so the project leaves this section marked
                    // Unchanged.
                    Head.Project.Context.State = belravelObjectStates.Unchanged;
                }
                catch (Exception ex)
                {
                    logger.ErrorException("Error while reading project data (xml-node,application)", ex);
                }
                // ENDE----------------------------------------------------------------------------------
                // START History Data--------------------------------------------------------------------
                try
                {
                    // Entries go into a local list that reaches the head only after the loop ends.
                    // If the History node itself cannot be read, the catch logs and the head keeps
                    // the history data it already had.
                    XmlNode xndHistory = xndHead.GetChildNode("History");

                    BindingList<belravelHistoryEntry> Entries = new BindingList<belravelHistoryEntry>();
                    // Entries are processed one at a time. A failure inside one is caught by the
                    // per-entry catch below, so only that entry is dropped and logged.
                    foreach (XmlNode xndEntry in xndHistory.GetChildNodes("Entry"))
                    {
                        try
                        {
                            // Source, Area and Action are each parsed inside their own empty
                            // catch. An unknown or missing name leaves that property at its
                            // default while the rest of the entry still loads.
                            belravelHistoryEntry currentItem = new belravelHistoryEntry();
                            try
                            {
                                // Enum.Parse matches member names case-sensitively here and also
                                // accepts numeric text. Write stores these values as member names
                                // via Enum.GetName.
                                currentItem.Source = (belravelHistorySource)Enum.Parse(typeof(belravelHistorySource), xndEntry.GetAttribute("Source"));
                            }
                            catch
                            {
                            }
                            try
                            {
                                currentItem.Area = (belravelHistoryArea)Enum.Parse(typeof(belravelHistoryArea), xndEntry.GetAttribute("Area"));
                            }
                            catch
                            {
                            }
                            try
                            {
                                currentItem.Action = (belravelHistoryAction)Enum.Parse(typeof(belravelHistoryAction), xndEntry.GetAttribute("Action"));
                            }
                            catch
                            {
                            }
                            try
                            {
                                currentItem.TargetElementType = xndEntry.GetAttribute("ElType");
                            }
                            catch
                            {
                            }
                            try
                            {
                                currentItem.TargetElementString = xndEntry.GetAttribute("ElString");
                            }
                            catch
                            {
                            }
                            try
                            {
                                // OldValue and NewValue hold type-tagged text written by
                                // GetValueContextString. GetValueContextObject turns it back into
                                // a DateTime, int, decimal, enum or string, and returns null
                                // instead of throwing when decoding fails.
                                currentItem.OldValue = GetValueContextObject(xndEntry.GetAttribute("ValueOld"));
                            }
                            catch
                            {
                            }
                            try
                            {
                                currentItem.NewValue = GetValueContextObject(xndEntry.GetAttribute("ValueNew"));
                            }
                            catch
                            {
                            }
                            try
                            {
                                currentItem.Comment = xndEntry.GetAttribute("Comment");
                            }
                            catch
                            {
                            }
                            // Created and Modified have no guard of their own, so text that does
                            // not parse throws to the per-entry catch and the whole entry is
                            // dropped. AssumeUniversal treats the text as the UTC that Write
                            // produced, and without AdjustToUniversal DateTime.Parse returns it
                            // converted to local time.
                            currentItem.Created = DateTime.Parse(xndEntry.GetAttribute("Created"), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
                            currentItem.Creator = xndEntry.GetAttribute("Creator");
                            currentItem.Modified = DateTime.Parse(xndEntry.GetAttribute("Modified"), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
                            currentItem.Modifier = xndEntry.GetAttribute("Modifier");

                            // The entry is marked Unchanged only after all its fields are set,
                            // just before it joins the list.
                            currentItem.Context.State = belravelObjectStates.Unchanged;
                            Entries.Add(currentItem);
                        }
                        catch (Exception ex)
                        {
                            logger.ErrorException("Error while reading history entry (xml-node)", ex);
                        }
                    }

                    // A fresh history data object receives the collected list and is installed in
                    // the head through SetHistoryData.
                    belravelHistoryData HistoryData = new belravelHistoryData();
                    HistoryData.SetHistoryEntries(Entries);
                    Head.SetHistoryData(HistoryData);
                }
                catch (Exception ex)
                {
                    logger.ErrorException("Error while reading history data (xml-node)", ex);
                }
                // ENDE ---------------------------------------------------------------------------------
                // START Phases Data-------------------------------------------------------------------
                try
                {
                    // Phases follow the same pattern as history, but every attribute has its own
                    // try with a Debug log, so a phase is kept even when several of its values
                    // cannot be read.
                    XmlNode xndPhases = xndHead.GetChildNode("Phases");
                    BindingList<belravelPhase> Phases = new BindingList<belravelPhase>();
                    foreach (XmlNode xndPhase in xndPhases.GetChildNodes("Phase"))
                    {
                        try
                        {
                            belravelPhase currentItem = new belravelPhase();
                            try
                            {
                                currentItem.Name = (xndPhase.GetAttribute("Name"));
                            }
                            catch (Exception ex)
                            {
                                logger.DebugException("Error while reading Phases->Phase->Name", ex);
                            }
                            try
                            {
                                currentItem.PhaseHashID = xndPhase.GetAttribute("HashID");
                            }
                            catch (Exception ex)
                            {
                                logger.DebugException("Error while reading Phases->Phase->PhaseHashID", ex);
                            }
                            try
                            {
                                currentItem.Description = (xndPhase.GetAttribute("Description"));
                            }
                            catch (Exception ex)
                            {
                                logger.DebugException("Error while reading Phases->Phase->Description", ex);
                            }
                            try
                            {
                                // From, To, Delivery, Loading, Created and Modified are written by
                                // Write in UTC only when set. Parsing with AssumeUniversal brings
                                // them back as local time, and an absent attribute fails to parse
                                // so the property keeps its default.
                                currentItem.From = (DateTime.Parse(xndPhase.GetAttribute("From"), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal));
                            }
                            catch (Exception ex)
                            {
                                logger.DebugException("Error while reading Phases->Phase->From", ex);
                            }
                            try
                            {
                                currentItem.To = (DateTime.Parse(xndPhase.GetAttribute("To"), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal));
                            }
                            catch (Exception ex)
                            {
                                logger.DebugException("Error while reading Phases->Phase->To", ex);
                            }
                            try
                            {
                                // QuantityUnit is stored as the enum member name; an unknown name
                                // leaves the default and logs at Debug level.
                                currentItem.QuantityUnit = (belravelPhaseQuantityUnit)Enum.Parse(typeof(belravelPhaseQuantityUnit), xndPhase.GetAttribute("QuantityUnit"));
                            }
                            catch (Exception ex)
                            {
                                logger.DebugException("Error while reading Phases->Phase->QuanityUnit", ex);
                            }
                            try
                            {
                                // The invariant culture makes the decimal separator a dot on every
                                // machine, which matches Convert.ToString with InvariantCulture in
                                // Write; for example, 2.5 round-trips as 2.5.
                                currentItem.Quantity = (double.Parse(xndPhase.GetAttribute("Quantity"), CultureInfo.InvariantCulture));
                            }
                            catch (Exception ex)
                            {
                                logger.DebugException("Error while reading Phases->Phase->Quantity", ex);
                            }
                            try
                            {
                                currentItem.Delivery = (DateTime.Parse(xndPhase.GetAttribute("Delivery"), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal));
                            }
                            catch (Exception ex)
                            {
                                logger.DebugException("Error while reading Phases->Phase->Delivery", ex);
                            }
                            try
                            {
                                currentItem.Loading = (DateTime.Parse(xndPhase.GetAttribute("Loading"), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal));
                            }
                            catch (Exception ex)
                            {
                                logger.DebugException("Error while reading Phases->Phase->Loading", ex);
                            }
                            try
                            {
                                currentItem.Created = (DateTime.Parse(xndPhase.GetAttribute("Created"), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal));
                            }
                            catch (Exception ex)
                            {
                                logger.DebugException("Error while reading Phases->Phase->Created", ex);
                            }
                            try
                            {
                                currentItem.Modified = (DateTime.Parse(xndPhase.GetAttribute("Modified"), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal));
                            }
                            catch (Exception ex)
                            {
                                logger.DebugException("Error while reading Phases->Phase->Modified", ex);
                            }
                            try
                            {
                                currentItem.Creator = (xndPhase.GetAttribute("Creator"));
                            }
                            catch (Exception ex)
                            {
                                logger.DebugException("Error while reading Phases->Phase->Creator", ex);
                            }
                            try
                            {
                                currentItem.Modifier = (xndPhase.GetAttribute("Modifier"));
                            }
                            catch (Exception ex)
                            {
                                logger.DebugException("Error while reading Phases->Phase->Modifier", ex);
                            }
                            // Marked Unchanged before it is added, as with history entries.
                            currentItem.Context.State = belravelObjectStates.Unchanged;
                            Phases.Add(currentItem);

                        }
                        catch (Exception ex)
                        {
                            logger.ErrorException("Error while reading phase (xml-node)", ex);
                        }
                    }

                    // The phase list reaches the head only if the Phases node could be read;
                    // otherwise the catch below logs and the head keeps its existing phases data.
                    belravelPhasesData PhasesData = new belravelPhasesData();
                    PhasesData.SetPhases(Phases);
                    Head.SetPhasesData(PhasesData);
                }
                catch (Exception ex)
                {
                    logger.ErrorException("Error while reading phases data (xml-node)", ex);
                }
                // ENDE---------------------------------------------------------------------------------
                // START Vendor communication data------------------------------------------------------
                try
                {
                    // OrderNumber, DeliveryDate and DocumentType are copied as plain strings, and
                    // DeliveryDate is not parsed as a date. The data object is then marked
                    // Unchanged before its communications are added.
                    XmlNode xndVendorComXml = xndHead.GetChildNode("VendorCommunicationData");
                    Head.VendorCommunicationData.OrderNumber = xndVendorComXml.GetChildNodeValue("OrderNumber");
                    Head.VendorCommunicationData.DeliveryDate = xndVendorComXml.GetChildNodeValue("DeliveryDate");
                    Head.VendorCommunicationData.DocumentType = xndVendorComXml.GetChildNodeValue("DocumentType");
                    Head.VendorCommunicationData.Context.State = belravelObjectStates.Unchanged;

                    XmlNode xndVendorCommunications = xndVendorComXml.GetChildNode("VendorCommunications");
                    // Each Communication element pairs a vendor name with an address type. An
                    // entry whose AddressType is neither a member name nor a number fails in
                    // Enum.Parse and is logged and skipped, and the other entries are not
                    // affected.
                    foreach (XmlNode xndVendorComm in xndVendorCommunications.GetChildNodes("Communication")) 
                    {
                        try
                        {
                            Head.VendorCommunicationData.AddVendorCommunication(new belravelVendorCommunication(
                                xndVendorComm.GetChildNodeValue("Vendor"),
                                (belravelAddressTypes)Enum.Parse(typeof(belravelAddressTypes), xndVendorComm.GetChildNodeValue("AddressType"))));
                        }
                        catch (Exception ex)
                        {
                            logger.ErrorException("Error while reading vendor communication (xml-node)", ex);
                        }
                    }
                }
                catch (Exception ex)
                {
                    logger.ErrorException("Error while reading vendor communication data (xml-node)", ex);
                }
                //ENDE----------------------------------------------------------------------------------
                // START Address Data and Contact Data--------------------------------------------------
                XmlNode xndAddresses = xndHead.GetChildNode("Addresses");
                // Each Address element becomes one belravelAddress with its contacts. If the
                // AddressType does not parse, the whole address, contacts included, is logged and
                // skipped by the catch at the end of the loop body.
                foreach (XmlNode xndAddress in xndAddresses.GetChildNodes("Address"))
                {
                    try
                    {
                        belravelAddressTypes Type = (belravelAddressTypes)Enum.Parse(typeof(belravelAddressTypes), xndAddress.GetChildNodeValue("AddressType"));

                        // SpecialAddressNumber children become a map from the Vendor attribute to
                        // the element's text, and a null text is stored as an empty string.
                        // Dictionary.Add throws ArgumentException on a repeated vendor, and that
                        // throw skips the whole address.
                        Dictionary<string, string> dicSpecialAdressNumbers = new Dictionary<string, string>();
                        foreach (XmlNode xndSpecialAddressNumber in xndAddress.GetChildNodes("SpecialAddressNumber"))
                        {
                            dicSpecialAdressNumbers.Add(xndSpecialAddressNumber.GetAttribute("Vendor"),
                                xndSpecialAddressNumber.GetValue() ?? "");
                        }

                        // The initializer copies the address fields as text with no validation.
                        // CountyCode and CountryCode are separate child elements.
                        belravelAddress Address = new belravelAddress()
                        {
                            Type = Type,
                            AddressNumber = xndAddress.GetChildNodeValue("AddressNumber"),
                            SpecialAddressNumbers = dicSpecialAdressNumbers,
                            Title = xndAddress.GetChildNodeValue("Title"),
                            Name1 = xndAddress.GetChildNodeValue("Name1"),
                            Name2 = xndAddress.GetChildNodeValue("Name2"),
                            Street = xndAddress.GetChildNodeValue("Street"),
                            StreetNo = xndAddress.GetChildNodeValue("StreetNo"),
                            PostalCode = xndAddress.GetChildNodeValue("PostalCode"),
                            Location = xndAddress.GetChildNodeValue("Location"),
                            CountyCode = xndAddress.GetChildNodeValue("CountyCode"),
                            POBox = xndAddress.GetChildNodeValue("POBox"),
                            PostalCodePOBox = xndAddress.GetChildNodeValue("PostalCodePOBox"),
                            CountryCode = xndAddress.GetChildNodeValue("CountryCode"),
                            Country = xndAddress.GetChildNodeValue("Country")
                        };
                        // DatabaseID is optional, because Write emits it only when it is above
                        // zero. A conversion failure leaves the value the new address already has.
                        try
                        {
                            Address.DatabaseID = Convert.ToInt32(xndAddress.GetChildNodeValue("DatabaseID"));
                        }
                        catch
                        {
                        }
                        // A stored HashID replaces the address's identifier only when the
                        // attribute is non-empty; otherwise the value the new object already holds
                        // is kept.
                        try
                        {
                            if (!string.IsNullOrEmpty(xndAddress.GetAttribute("HashID")))
                                Address.AddressHashID = xndAddress.GetAttribute("HashID");
                        }
                        catch
                        { 
                        }
                        // The address is marked Unchanged and added to the head before its
                        // contacts are read, so a contact that fails later leaves the address in
                        // place.
                        Address.Context.State = belravelObjectStates.Unchanged;

                        //Address Data
                        Head.AddressData.AddAddress(Address);

                        // Each contact needs a ContactType that parses; a bad one is logged and
                        // only that contact is lost.
                        foreach (XmlNode xndContact in xndAddress.GetChildNodes("Contact"))
                        {
                            try
                            {
                                belravelContactTypes ContactType = (belravelContactTypes)Enum.Parse(typeof(belravelContactTypes), xndContact.GetChildNodeValue("ContactType"));

                                //Contact Data
                                belravelContact Contact = new belravelContact()
                                {
                                    Type = ContactType,
                                    Title = xndContact.GetChildNodeValue("Title"),
                                    Firstname = xndContact.GetChildNodeValue("Firstname"),
                                    Lastname = xndContact.GetChildNodeValue("Lastname")
                                };
                                // The HashID rule is the same as for addresses: only a non-empty
                                // attribute overwrites the contact's identifier.
                                try
                                {
                                    if (!string.IsNullOrEmpty(xndContact.GetAttribute("HashID")))
                                        Contact.ContactHashID = xndContact.GetAttribute("HashID");
                                }
                                catch (Exception)
                                {
                                }

                                // Communications are read per contact. Each needs a ComType that
                                // parses, and ComValue is taken as it is. A failure drops only
                                // that communication.
                                foreach (XmlNode xndCom in xndContact.GetChildNodes("Com"))
                                {
                                    try
                                    {
                                        belravelComTypes ComType = (belravelComTypes)Enum.Parse(typeof(belravelComTypes), xndCom.GetChildNodeValue("ComType"));

                                        //Communication Date
                                        belravelCommunication Communication = Contact.AddCommunication(new belravelCommunication(ComType, xndCom.GetChildNodeValue("ComValue")));
                                        // The object returned by AddCommunication is the one
                                        // marked Unchanged.
                                        Communication.Context.State = belravelObjectStates.Unchanged;
                                    }
                                    catch (Exception ex)
                                    {
                                        logger.ErrorException("Error while reading contact communication (xml-node)", ex);
                                    }
                                }

                                // The contact is attached to its address only after all its
                                // communications have been read.
                                Contact.Context.State = belravelObjectStates.Unchanged;
                                Address.AddContact(Contact);
                            }
                            catch (Exception ex)
                            {
                                logger.ErrorException("Error while reading contact (xml-node)", ex);
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        logger.ErrorException("Error while reading address (xml-node)", ex);
                    }
                }
                // ENDE---------------------------------------------------------------------------------
                // START Printing Data------------------------------------------------------------------
                try
                {
                    // Printing settings sit beside belravelHead under the document node. Three
                    // nested tries keep failures at the Printing, PrintingHead and
                    // PrintingAddressData levels apart, each with its own log message.
                    XmlNode xndPrinting = xndDocument.GetChildNode("Printing");

                    belravelPrinting Printing = Document.Printing;


                    try
                    {
                        XmlNode xndPrintingHead = xndPrinting.GetChildNode("PrintingHead");

                        belravelPrintingHead PrintingHead = Printing.PrintingHead;

                        try
                        {
                            XmlNode xndPrintingAddressData = xndPrintingHead.GetChildNode("PrintingAddressData");

                            belravelPrintingAddressData PrintingAddressData = PrintingHead.PrintingAddressData;

                            // The AddressType parse for a PrintingAddress has no try of its own.
                            // One unparsable value therefore ends the whole printing address loop
                            // through the PrintingAddressData catch, while printing contacts below
                            // fail one at a time.
                            foreach (XmlNode xndPrintingAddress in xndPrintingAddressData.GetChildNodes("PrintingAddress"))
                            {
                                //Load existing BELRAVEL addresses

                                belravelPrintingAddress PrintingAddress = PrintingAddressData.AddPrintingAddress((belravelAddressTypes)Enum.Parse(typeof(belravelAddressTypes), xndPrintingAddress.GetChildNodeValue("AddressType")));

                                foreach (XmlNode xndPrintingContact in xndPrintingAddress.GetChildNodes("PrintingContact"))
                                {
                                    try
                                    {
                                        // AddPrintingContact is given the contact type, and only
                                        // the description text is then read from the XML.
                                        belravelPrintingContact PrintingContact = PrintingAddress.AddPrintingContact((belravelContactTypes)Enum.Parse(typeof(belravelContactTypes), xndPrintingContact.GetChildNodeValue("ContactType")));

                                        PrintingContact.ContactTypeDescription = xndPrintingContact.GetChildNodeValue("ContactTypeDescription");

                                        PrintingContact.Context.State = belravelObjectStates.Unchanged;
                                    }
                                    catch (Exception ex)
                                    {
                                        logger.ErrorException("Error while reading contact printing (xml-node)", ex);
                                    }
                                }

                            }
                        }
                        catch (Exception ex)
                        {
                            logger.ErrorException("Error while reading address printing data (xml-node)", ex);
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.ErrorException("Error while reading head printing (xml-node)", ex);
                    }
                }
                catch (Exception ex)
                {
                    logger.ErrorException("Error while reading printing (xml-node)", ex);
                }
                // ENDE-----------------------------------------------------------------------------------
            }
            // This part runs whether or not XML was stored, so a new project also gets its notes,
            // number, name and dates from the application.
            try
            {
                // Null or empty project fields are filled again here. After a good XML read they
                // are usually set already, but if the Project section failed they still receive
                // the application values.
                if (Document.Head.Project.Notes == null || Document.Head.Project.Notes.Equals(string.Empty))
                {
                    Document.Head.Project.Notes = BELRAVEL.ProjectManager.CurrentProject.ProjectSettings.ProjectDescription;
                }

                if (Document.Head.Project.ProjectNumber == null || Document.Head.Project.ProjectNumber.Equals(string.Empty))
                {
                    Document.Head.Project.ProjectNumber = BELRAVEL.ProjectManager.CurrentProject.ProjectSettings.ProjectNumber;
                }

                if (Document.Head.Project.ProjectName == null || Document.Head.Project.ProjectName.Equals(string.Empty))
                {
                    Document.Head.Project.ProjectName = BELRAVEL.ProjectManager.CurrentProject.ProjectSettings.ProjectName;
                }

                // Creation and last-edit dates come from the application project, not from the
                // XML.
                Document.Head.Project.SetCreatedOn(BELRAVEL.ProjectManager.CurrentProject.CreateDate);
                Document.Head.Project.SetEditedOn(BELRAVEL.ProjectManager.CurrentProject.LastModDate);

                // The project is reset to Unchanged after these fills, so the document leaves Read
                // in that state.
                Document.Head.Project.Context.State = belravelObjectStates.Unchanged;
            }
            catch (Exception ex)
            {
                logger.ErrorException("Error while reading project data (application)", ex);
            }
            // START Finance------------------------------------------------------------------------
            try
            {
                // Finance comes only from the application. The same basket object is cast to two
                // COM interfaces: Basket3 for its currency converter, and BasketConfig for
                // currency and VAT.
                belravelFinance Finance = Document.Head.Finance;
                Basket3 oBasket = (Basket3)BELRAVEL.ProjectManager.CurrentProject.Basket;
                BasketConfig oBasketConfig = (BasketConfig)BELRAVEL.ProjectManager.CurrentProject.Basket;
                Finance.Currency = oBasketConfig.Currency;
                // The basket's VAT is an object array and only its first element is used; if that
                // array starts with 19, the document VAT becomes 19.
                Finance.VAT = (decimal)((object[])oBasketConfig.VAT)[0];

                // The price-list currency and the VAT rate list come from the application locale,
                // and the currencies on offer come from the basket's currency converter.
                Finance.SetPricelistCurrency(BELRAVEL.Locale.Currency);
                Finance.SetVATs((decimal[])BELRAVEL.Locale.VATs);
                Finance.SetCurrencies((string[])oBasket.CurrencyConverter.AvailableCurrencies);

                Finance.Context.State = belravelObjectStates.Unchanged;
            }
            catch (Exception ex)
            {
                logger.ErrorException("Error while reading financial data (application)", ex);
            }
            // ENDE------------------------------------------------------------------------------------
            // START HeaderTextData--------------------------------------------------------------------
            try
            {
                // Header texts are rebuilt from the current basket view. A failure stops the
                // remaining texts but keeps those already added.
                belravelHeaderTextData HeaderTextData = Document.Head.HeaderTextData;

                TextManager2 tmBasketTextManager = (TextManager2)BELRAVEL.BasketModule.CurrentBasketView.Basket.CreateBasketTextManager();
                Basket oBasket = BELRAVEL.BasketModule.CurrentBasketView.Basket;

                // GetTableRows returns one object array per text row, and element 1 of each row is
                // used as the text ID for the lookups below.
                foreach (object[] oText in (object[])tmBasketTextManager.GetTableRows(oBasket))
                {
                    belravelText Text = HeaderTextData.AddText();
                    string strTextID = oText[1].ToString();
                    Text.ID = strTextID;
                    Text.Context.State = belravelObjectStates.Unchanged;

                    // For each language the basket lists for this ID, only non-empty text becomes
                    // a translation. Write clears a deleted translation by setting an empty
                    // string, so it does not come back on the next read.
                    foreach (string strIso in (object[])tmBasketTextManager.GetTextLanguages(oBasket, strTextID))
                    {
                        string strText = tmBasketTextManager.GetText(oBasket, strTextID, strIso);
                        if (!string.IsNullOrEmpty(strText))
                        {
                            belravelTextTranslation TextTranslation = Text.AddTextTranslation();
                            TextTranslation.LanguageIsoCode = strIso;
                            TextTranslation.Value = strText;
                            TextTranslation.Context.State = belravelObjectStates.Unchanged;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorException("Error while reading header texts (application)", ex);
            }
            // ENDE---------------------------------------------------------------------------------
            // START Header Discount----------------------------------------------------------------
            try
            {
                // Header discounts and upcharges are read by index from the basket's calculation,
                // with one count and one loop per type. ReadHeaderDiscount returns null when both
                // the percentage and the amount are zero, and those entries are skipped.
                belravelHeaderDiscountData HeaderDiscountData = Document.Head.HeaderDiscountData;

                EAICOM.Calculation HeaderCalc = (EAICOM.Calculation)BELRAVEL.BasketModule.CurrentBasketView.Basket.GetCalculation(true);
                int numDiscount = HeaderCalc.GetNumDiscounts(DiscountType.Discount);
                int numUpCharge = HeaderCalc.GetNumDiscounts(DiscountType.UpCharge);
                DiscountType type;
                // OrderNo comes from the per-type index, so the first discount and the first
                // upcharge both get OrderNo 1.
                for (int i = 0; i < numDiscount; i++)
                {
                    type = DiscountType.Discount;
                    belravelHeaderDiscount NewDiscount = ReadHeaderDiscount(HeaderCalc, type, i);
                    if (NewDiscount != null)
                        HeaderDiscountData.AddHeaderDiscount(NewDiscount);
                }
                for (int i = 0; i < numUpCharge; i++)
                {
                    type = DiscountType.UpCharge;
                    belravelHeaderDiscount NewDiscount = ReadHeaderDiscount(HeaderCalc, type, i);
                    if (NewDiscount != null)
                        HeaderDiscountData.AddHeaderDiscount(NewDiscount);
                }

                // The three totals reuse ExtractSinglePrice, so each is the decimal at [3][1][0]
                // of the returned array. They share the try with the discount loops, so any
                // discount read that throws also leaves them unset.
                Document.Head.Finance.PurchaseValueTotal = ExtractSinglePrice(HeaderCalc.GetPurchasePrice());
                Document.Head.Finance.ValueOfGoods = ExtractSinglePrice(HeaderCalc.GetNetPrice());
                Document.Head.Finance.PositionGrossPriceTotal = ExtractSinglePrice(HeaderCalc.GetSalesPrice()); 
            }
            catch (Exception ex)
            {
                logger.ErrorException("Error while reading header calculation (application)", ex);
            }
            // ENDE---------------------------------------------------------------------------------
            return Document;
        }

        /// <summary>
        /// Turns discount or upcharge number index of the given type into a belravelHeaderDiscount,
        /// or returns null when both its percentage and amount are zero. The raw discount is an
        /// object array: slot 2 describes the percentage and slot 3 the amount. In each slot,
        /// element 0 is an int code and element 1 is an array whose first item is the decimal
        /// value.
        /// </summary>
        private static belravelHeaderDiscount ReadHeaderDiscount(EAICOM.Calculation HeaderCalc, DiscountType type, int index)
        {
            object discount = HeaderCalc.GetDiscount(type, index);
            // These are the same paths that ExtractPercentage and ExtractSinglePrice use, written
            // inline here. A differently shaped object throws InvalidCastException or
            // IndexOutOfRangeException to the caller's try.
            decimal Percentage = (decimal)((object[])((object[])((object[])discount)[2])[1])[0];
            decimal Amount = (decimal)((object[])((object[])((object[])discount)[3])[1])[0];
            bool pctOK = false, absOK = false;
            // This method treats a code of 3 in element 0 of a part as that part being set, and
            // the two flags decide Method below.
            if ((int)((object[])((object[])discount)[2])[0] == 3)
                pctOK = true;
            if ((int)((object[])((object[])discount)[3])[0] == 3)
                absOK = true;

            // For example, percentage 0 with amount 25 continues, and percentage 0 with amount 0
            // returns null.
            if (Percentage != 0 || Amount != 0)
            {
                belravelHeaderDiscount belravelDiscount = new belravelHeaderDiscount();
                int _base = HeaderCalc.GetDiscountBase(type, index);
                // Base codes 0, 4 and 16 map to PositionGrossPriceTotal, DocumentGrossPrice and
                // Incremental. Any other code leaves Base at its default.
                switch (_base)
                {
                    case 0:
                        belravelDiscount.Base = CalculationDiscountBases.PositionGrossPriceTotal;
                        break;
                    case 4:
                        belravelDiscount.Base = CalculationDiscountBases.DocumentGrossPrice;
                        break;
                    case 16:
                        belravelDiscount.Base = CalculationDiscountBases.Incremental;
                        break;
                }

                // The requested DiscountType decides Action: Discount gives Discount and UpCharge
                // gives Upcharge.
                if (type == DiscountType.Discount)
                    belravelDiscount.Action = DiscountActions.Discount;
                else if (type == DiscountType.UpCharge)
                    belravelDiscount.Action = DiscountActions.Upcharge;
                // Both raw values are stored as doubles, whatever Method ends up being.
                belravelDiscount.ValueAbsolute = (double)Amount;
                belravelDiscount.ValuePercentage = (double)Percentage;
                // With only the amount flag set, Method is Absolute and Base is replaced with
                // NoneBecauseOfAbsoluteMethod. With only the percentage flag set, Method is
                // Percentage and the mapped Base stays. Both flags or neither give Unknown. For
                // example, amount code 3 with percentage code 0 yields Absolute.
                if (absOK && !pctOK)
                {
                    belravelDiscount.Base = CalculationDiscountBases.NoneBecauseOfAbsoluteMethod;
                    belravelDiscount.Method = DiscountMethods.Absolute;
                }
                else if (pctOK && !absOK)
                {
                    belravelDiscount.Method = DiscountMethods.Percentage;
                }
                else
                {
                    belravelDiscount.Method = DiscountMethods.Unknown;
                }
                // OrderNo is 1-based, so index 0 becomes 1.
                belravelDiscount.OrderNo = index + 1;
                belravelDiscount.Type = CalculationDiscountTypes.Header;
                belravelDiscount.Name = HeaderCalc.GetDiscountLabel(type, index);

                belravelDiscount.Context.State = belravelObjectStates.Unchanged;
                return belravelDiscount;
            }
             return null;
        }

        private static void WriteHeaderDiscount(belravelHeaderDiscount belravelDiscount, EAICOM.Calculation HeaderCalc, DiscountType type, int index)
        {
            object discount = HeaderCalc.GetDiscount(type, index);
            decimal Percentage = (decimal)((object[])((object[])((object[])discount)[2])[1])[0];
            decimal Amount = (decimal)((object[])((object[])((object[])discount)[3])[1])[0];
            bool pctOK = false, absOK = false;
            if ((int)((object[])((object[])discount)[2])[0] == 3)
                pctOK = true;
            if ((int)((object[])((object[])discount)[3])[0] == 3)
                absOK = true;

            if (Percentage != 0)
            {
                belravelHeaderDiscount headerDiscount = new belravelHeaderDiscount();
                int _base = HeaderCalc.GetDiscountBase(type, index);
                switch (_base)
                {
                    case 0:
                        headerDiscount.Base = CalculationDiscountBases.PositionGrossPriceTotal;
                        break;
                    case 4:
                        headerDiscount.Base = CalculationDiscountBases.DocumentGrossPrice;
                        break;
                    case 16:
                        headerDiscount.Base = CalculationDiscountBases.Incremental;
                        break;
                }

                if (type == DiscountType.Discount)
                    headerDiscount.Action = DiscountActions.Discount;
                else if (type == DiscountType.UpCharge)
                    headerDiscount.Action = DiscountActions.Upcharge;
                headerDiscount.ValuePercentage = (double)Percentage;
                headerDiscount.ValueAbsolute = (double)Amount;
                if (absOK && !pctOK)
                {
                    headerDiscount.Method = DiscountMethods.Absolute;
                    headerDiscount.Base = CalculationDiscountBases.NoneBecauseOfAbsoluteMethod;
                }
                else if (pctOK && !absOK)
                {
                    headerDiscount.Method = DiscountMethods.Percentage;
                }
                else
                {
                    headerDiscount.Method = DiscountMethods.Unknown;
                }
                headerDiscount.OrderNo = index + 1;
                headerDiscount.Type = CalculationDiscountTypes.Header;
                headerDiscount.Name = HeaderCalc.GetDiscountLabel(type, index);
                headerDiscount.Context.State = belravelObjectStates.Unchanged;
            }
        }

        #region Write
        /// <summary>
        /// Serializes the document into new XML, writes part of it back into the application,
        /// stores the XML text in ExternalReferenceText and returns it. The head is written twice:
        /// a flat SimpleStructure with one element per address, contact and communication type, and
        /// the full sections that Read parses. Addresses, contacts, history entries and phases
        /// marked Deleted are left out.
        /// </summary>
        public static string Write(belravelDocument Document, OBKServer.Application BELRAVEL)
        {
            // A fresh XmlDocument is built on each call, so the stored text is replaced as a whole
            // and not merged with what was there.
            XmlDocument Xml = new XmlDocument();

            Xml.CreateDeclaration("1.0", "UTF-8");
            XmlNode RootNode = Xml.GetRoot();

            XmlNode xndDocument = RootNode.CreateChildNode("belravelDocument");

            // IsValid accepts XML only when Major is at least 2, so this output passes it.
            xndDocument.SetAttribute("Major", "2");
            xndDocument.SetAttribute("Minor", "0");

            XmlNode xndHead = xndDocument.CreateChildNode("belravelHead");

            // START VendorComSimpleData------------------------------------------------------------
            XmlNode xndSimpleStructure = xndHead.CreateChildNode("SimpleStructure");
            // The flat vendor block repeats the three values that the full VendorCommunicationData
            // section below also carries.
            XmlNode xndVendorCom = xndSimpleStructure.CreateChildNode("VendorCommunication");
            xndVendorCom.CreateChildNode("OrderNumber", Document.Head.VendorCommunicationData.OrderNumber);
            xndVendorCom.CreateChildNode("DeliveryDate", Document.Head.VendorCommunicationData.DeliveryDate);
            xndVendorCom.CreateChildNode("DocumentType", Document.Head.VendorCommunicationData.DocumentType);

            // Each belravelAddressTypes member except None gets an element named Address_ plus the
            // member name, unless that address is marked Deleted. A type with no address in the
            // document gets a blank placeholder from new belravelAddress(addressType), so these
            // elements are present even when empty.
            foreach (belravelAddressTypes addressType in Enum.GetValues(typeof(belravelAddressTypes)))
            {
                if (addressType != belravelAddressTypes.None)
                {
                    // Only the first address of each type appears here; further addresses of the
                    // same type appear only in the full Addresses section.
                    belravelAddress address = Document.Head.AddressData.Addresses
                        .Where(a => a.Type == addressType)
                        .FirstOrDefault();
                    if (address == null)
                        address = new belravelAddress(addressType);

                    if (address.Context.State != belravelObjectStates.Deleted)
                    {
                        //Adressen aus SimpleStructure
                        XmlNode xndAddress = xndSimpleStructure.CreateChildNode("Address_" + Enum.GetName(typeof(belravelAddressTypes), address.Type));
                        xndAddress.CreateChildNode("AddressNumber", address.AddressNumber);
                        xndAddress.SetAttribute("HashID", address.AddressHashID);
                        // For each vendor communication tied to this address type, the address's
                        // special number for that vendor is written as SpecialCustomerNumber_ plus
                        // the vendor name. A vendor missing from SpecialAddressNumbers makes the
                        // indexer throw KeyNotFoundException, and the empty catch turns that into
                        // no element.
                        foreach (belravelVendorCommunication vendorCom in Document.Head.VendorCommunicationData.VendorCommunications.Where(s => s.AddressType == address.Type))
                        {
                            try
                            {
                                if (address.SpecialAddressNumbers[vendorCom.Vendor] != null)
                                    xndAddress.CreateChildNode("SpecialCustomerNumber_" + vendorCom.Vendor, address.SpecialAddressNumbers[vendorCom.Vendor]);
                            }
                            catch
                            {
                            }
                        }
                        xndAddress.CreateChildNode("Title", address.Title);
                        xndAddress.CreateChildNode("Name1", address.Name1);
                        xndAddress.CreateChildNode("Name2", address.Name2);
                        xndAddress.CreateChildNode("Street", address.Street);
                        xndAddress.CreateChildNode("StreetNo", address.StreetNo);
                        xndAddress.CreateChildNode("PostalCode", address.PostalCode);
                        xndAddress.CreateChildNode("Location", address.Location);
                        xndAddress.CreateChildNode("CountyCode", address.CountyCode);
                        xndAddress.CreateChildNode("PostalCodePOBox", address.PostalCodePOBox);
                        xndAddress.CreateChildNode("POBox", address.POBox);
                        xndAddress.CreateChildNode("CountryCode", address.CountryCode);
                        xndAddress.CreateChildNode("Country", address.Country);

                        // Contacts follow the same scheme: one Contact_ element per contact type
                        // except None, a blank placeholder contact when none exists, and no
                        // element when the contact is Deleted.
                        foreach (belravelContactTypes contactType in Enum.GetValues(typeof(belravelContactTypes)))
                        {
                            if (contactType != belravelContactTypes.None)
                            {
                                belravelContact contact = address.Contacts
                                    .Where(a => a.Type == contactType)
                                    .FirstOrDefault();
                                if (contact == null)
                                    contact = new belravelContact(contactType);

                                if (contact.Context.State != belravelObjectStates.Deleted)
                                {
                                    XmlNode xndContact = xndAddress.CreateChildNode("Contact_" + Enum.GetName(typeof(belravelContactTypes), contact.Type));
                                    xndContact.SetAttribute("HashID", contact.ContactHashID);
                                    // PrintDescription comes from the printing contact that has
                                    // the same address type and contact type. If no printing
                                    // address matches, FirstOrDefault returns null and the next
                                    // member access throws. The catch then writes an empty
                                    // PrintDescription, and the same happens when the printing
                                    // contact is missing.
                                    try
                                    {
                                        belravelPrintingContact printingContact = Document.Printing.PrintingHead.PrintingAddressData.PrintingAddresses
                                            .Where(s => s.AddressType == address.Type)
                                            .FirstOrDefault().PrintingContacts
                                            .Where(s => s.ContactType == contact.Type)
                                            .FirstOrDefault();
                                        xndContact.CreateChildNode("PrintDescription", printingContact.ContactTypeDescription);
                                    }
                                    catch
                                    {
                                        xndContact.CreateChildNode("PrintDescription", "");
                                    }
                                    xndContact.CreateChildNode("Title", contact.Title);
                                    xndContact.CreateChildNode("Firstname", contact.Firstname);
                                    xndContact.CreateChildNode("Lastname", contact.Lastname);

                                    // Each communication type except None produces a Com_ element.
                                    // A type the contact lacks is written with an empty value, so
                                    // the set of Com_ elements for a contact does not depend on
                                    // its data.
                                    foreach (belravelComTypes comType in Enum.GetValues(typeof(belravelComTypes)))
                                    {
                                        if (comType != belravelComTypes.None)
                                        {
                                            belravelCommunication com = contact.Communications.Where(a => a.Type == comType)
                                                .FirstOrDefault();
                                            if (com == null)
                                                com = new belravelCommunication() { Type = comType, Value = String.Empty };
                                            xndContact.CreateChildNode("Com_" + Enum.GetName(typeof(belravelComTypes), com.Type), com.Value);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // START---------------------------------------------------------------------
            // START ProjectData-----------------------------------------------------------------
            XmlNode xndProject = xndSimpleStructure.CreateChildNode("Project");
            // The project also appears in SimpleStructure. ValidUntil is written as an invariant
            // short date when it is set and later than DateTime.MinValue, and as an empty element
            // otherwise.
            belravelProject ProjectInformation = Document.Head.Project;
            if (ProjectInformation != null)
            {
                xndProject.CreateChildNode("ProjectNumber", ProjectInformation.ProjectNumber);
                xndProject.CreateChildNode("ProjectName", ProjectInformation.ProjectName);
                if (ProjectInformation.ValidUntil != null && ProjectInformation.ValidUntil > DateTime.MinValue)
                    xndProject.CreateChildNode("ValidUntil", ((DateTime)ProjectInformation.ValidUntil).ToString("d", CultureInfo.InvariantCulture));
                else
                    xndProject.CreateChildNode("ValidUntil", "");
                xndProject.CreateChildNode("Status", ProjectInformation.Status.ToString());
                xndProject.CreateChildNode("Notes", ProjectInformation.Notes);
            }
            // ENDE Simple Project------------------------------------------------------------------------
            // START Head.Project Array Data-----------------------------------------------------------------
            XmlNode xndProjectNode = xndHead.CreateChildNode("Project");
            belravelProject projectNode = Document.Head.Project;

            // The full Project node under belravelHead is what Read parses. Besides writing the
            // XML, this block pushes ProjectNumber and ProjectName into the application's project
            // settings, with null written as empty. A failure, for example in CrmData, is logged
            // and leaves the node partly filled.
            if (ProjectInformation != null)
            {
                try
                {
                    xndProjectNode.CreateChildNode("ProjectNumber", (projectNode.ProjectNumber ?? ""));
                    BELRAVEL.ProjectManager.CurrentProject.ProjectSettings.ProjectNumber = (projectNode.ProjectNumber ?? "");
                    xndProjectNode.CreateChildNode("ProjectName", (projectNode.ProjectName ?? ""));
                    BELRAVEL.ProjectManager.CurrentProject.ProjectSettings.ProjectName = (projectNode.ProjectName ?? "");
                    xndProjectNode.CreateChildNode("Status", projectNode.Status.ToString());
                    // Unlike in SimpleStructure, an unset ValidUntil is left out here rather than
                    // written empty.
                    if (projectNode.ValidUntil != null && projectNode.ValidUntil > DateTime.MinValue)
                        xndProjectNode.CreateChildNode("ValidUntil", ((DateTime)projectNode.ValidUntil).ToString("d", CultureInfo.InvariantCulture));
                    xndProjectNode.CreateChildNode("Notes", (projectNode.Notes ?? ""));

                    XmlNode xndCrmData = xndProjectNode.CreateChildNode("CrmData");
                    // CrmData holds the System and ProjectID values of the project's CrmData
                    // object.
                    xndCrmData.CreateChildNode("System", projectNode.CrmData.System);
                    xndCrmData.CreateChildNode("ProjectID", projectNode.CrmData.ProjectID);
                }
                catch (Exception ex)
                {
                    logger.ErrorException("Error while saving project data", ex);
                }
            }
            // ENDE------------------------------------------------------------------------------------
            // START VendorComData---------------------------------------------------------------
            XmlNode xndVendorComData = xndHead.CreateChildNode("VendorCommunicationData");
            // Vendor communication is written in the layout Read expects: three simple values plus
            // one Communication element per entry, with AddressType as the enum member name. These
            // entries are written regardless of their state.
            belravelVendorCommunicationData VendorCommunicationData = Document.Head.VendorCommunicationData;
            xndVendorComData.CreateChildNode("OrderNumber", VendorCommunicationData.OrderNumber);
            xndVendorComData.CreateChildNode("DeliveryDate", VendorCommunicationData.DeliveryDate);
            xndVendorComData.CreateChildNode("DocumentType", VendorCommunicationData.DocumentType);
            XmlNode xndVendorCommunications = xndVendorComData.CreateChildNode("VendorCommunications");
            foreach (belravelVendorCommunication item in VendorCommunicationData.VendorCommunications)
            {
                XmlNode xndVendorCommunication = xndVendorCommunications.CreateChildNode("Communication");
                xndVendorCommunication.CreateChildNode("Vendor", item.Vendor);
                xndVendorCommunication.CreateChildNode("AddressType", Enum.GetName(typeof(belravelAddressTypes), item.AddressType));
            }
            // ENDE------------------------------------------------------------------------------
            // START AddressData and ContactData--------------------------------------------------
            XmlNode xndAddresses = xndHead.CreateChildNode("Addresses");
            // This is the full address list in document order, without Deleted addresses. Unlike
            // in SimpleStructure, several addresses of the same type are all kept.
            foreach (belravelAddress address in Document.Head.AddressData.Addresses)
            {
                if (address.Context.State != belravelObjectStates.Deleted)
                {
                    //Adressdaten Übernehmen
                    XmlNode xndAddress = xndAddresses.CreateChildNode("Address");
                    xndAddress.CreateChildNode("AddressType", Enum.GetName(typeof(belravelAddressTypes), address.Type));
                    xndAddress.CreateChildNode("AddressNumber", address.AddressNumber);
                    // Special numbers with a null vendor key are skipped. The rest become
                    // SpecialAddressNumber elements with the vendor as an attribute, which Read
                    // turns back into the dictionary.
                    foreach (KeyValuePair<string,string> specialAddressNumber in address.SpecialAddressNumbers)
                    {
                        if (specialAddressNumber.Key != null)
                        {
                            XmlNode xndSpecialAddressNumber = xndAddress.CreateChildNode("SpecialAddressNumber", specialAddressNumber.Value);
                            xndSpecialAddressNumber.SetAttribute("Vendor", specialAddressNumber.Key);
                        }
                    }
                    xndAddress.CreateChildNode("Title", address.Title);
                    xndAddress.CreateChildNode("Name1", address.Name1);
                    xndAddress.CreateChildNode("Name2", address.Name2);
                    xndAddress.CreateChildNode("Street", address.Street);
                    xndAddress.CreateChildNode("StreetNo", address.StreetNo);
                    xndAddress.CreateChildNode("PostalCode", address.PostalCode);
                    xndAddress.CreateChildNode("Location", address.Location);
                    xndAddress.CreateChildNode("CountyCode", address.CountyCode);
                    xndAddress.CreateChildNode("PostalCodePOBox", address.PostalCodePOBox);
                    xndAddress.CreateChildNode("POBox", address.POBox);
                    xndAddress.CreateChildNode("CountryCode", address.CountryCode);
                    xndAddress.CreateChildNode("Country", address.Country);
                    // Optional values are written only when they are meaningful: DatabaseID when
                    // above zero, and CreatedOn and ModifiedOn when later than DateTime.MinValue,
                    // as invariant month/day/year dates.
                    if (address.DatabaseID > 0)
                        xndAddress.CreateChildNode("DatabaseID", address.DatabaseID.ToString());
                    xndAddress.CreateChildNode("IsDefault", address.IsDefault.ToString());
                    if (address.CreatedOn > DateTime.MinValue)
                        xndAddress.CreateChildNode("CreatedOn", address.CreatedOn.ToString("d", CultureInfo.InvariantCulture));
                    if (address.ModifiedOn > DateTime.MinValue)
                        xndAddress.CreateChildNode("ModifiedOn", address.ModifiedOn.ToString("d", CultureInfo.InvariantCulture));
                    // Contacts and their communications also leave out Deleted ones. Each writes
                    // DatabaseID only when it is above zero, which matches Read's tolerance for a
                    // missing value.
                    foreach (belravelContact contact in address.Contacts)
                    {
                        if (contact.Context.State != belravelObjectStates.Deleted)
                        {
                            XmlNode xndContact = xndAddress.CreateChildNode("Contact");
                            xndContact.CreateChildNode("ContactType", Enum.GetName(typeof(belravelContactTypes), contact.Type));
                            xndContact.CreateChildNode("Title", contact.Title);
                            xndContact.CreateChildNode("Firstname", contact.Firstname);
                            xndContact.CreateChildNode("Lastname", contact.Lastname);
                            if (contact.DatabaseID > 0)
                                xndContact.CreateChildNode("DatabaseID", contact.DatabaseID.ToString());
                            foreach (belravelCommunication Communication in contact.Communications)
                            {
                                if (Communication.Context.State != belravelObjectStates.Deleted)
                                {
                                    XmlNode xndCommunication = xndContact.CreateChildNode("Com");
                                    xndCommunication.CreateChildNode("ComType", Enum.GetName(typeof(belravelComTypes), Communication.Type));
                                    xndCommunication.CreateChildNode("ComValue", Communication.Value);
                                    if (Communication.DatabaseID > 0)
                                        xndCommunication.CreateChildNode("DatabaseID", Communication.DatabaseID.ToString());
                                }
                            }
                        }
                    }
                }
            }
            // ENDE---------------------------------------------------------------------------------
            // START Printing Data START
            XmlNode xndPrinting = xndDocument.CreateChildNode("Printing");

            // Printing data is written from the model as it is, with no state filter, as
            // PrintingAddress and PrintingContact entries keyed by enum member names.
            belravelPrinting Printing = Document.Printing;

            XmlNode xndPrintingHead = xndPrinting.CreateChildNode("PrintingHead");

            belravelPrintingHead PrintingHead = Printing.PrintingHead;

            XmlNode xndPrintingAddressData = xndPrintingHead.CreateChildNode("PrintingAddressData");

            belravelPrintingAddressData PrintingAddressData = PrintingHead.PrintingAddressData;

            foreach (belravelPrintingAddress PrintingAddress in PrintingAddressData.PrintingAddresses)
            {
                XmlNode xndPrintingAddress = xndPrintingAddressData.CreateChildNode("PrintingAddress");
                xndPrintingAddress.CreateChildNode("AddressType", Enum.GetName(typeof(belravelAddressTypes), PrintingAddress.AddressType));

                foreach (belravelPrintingContact PrintingContact in PrintingAddress.PrintingContacts)
                {
                    XmlNode xndPrintingContact = xndPrintingAddress.CreateChildNode("PrintingContact");
                    xndPrintingContact.CreateChildNode("ContactType", Enum.GetName(typeof(belravelContactTypes), PrintingContact.ContactType));
                    xndPrintingContact.CreateChildNode("ContactTypeDescription", PrintingContact.ContactTypeDescription);
                }
            }
            // ENDE Printing Data ENDE

            // START History Data--------------------------------------------------------------
            XmlNode xndHistory = xndHead.CreateChildNode("History");

            // History entries skip Deleted ones. Optional attributes are written only when not
            // null, and OldValue and NewValue pass through GetValueContextString so their type
            // survives the round trip through Read.
            belravelHistoryData HistoryData = Document.Head.HistoryData;
            foreach (belravelHistoryEntry HistoryEntry in HistoryData.HistoryEntries)
            {
                if (HistoryEntry.Context.State != belravelObjectStates.Deleted)
                {
                    XmlNode xndEntry = xndHistory.CreateChildNode("Entry");

                    if (HistoryEntry.Source != null)
                        xndEntry.SetAttribute("Source", Enum.GetName(typeof(belravelHistorySource), HistoryEntry.Source));
                    if (HistoryEntry.Area != null)
                        xndEntry.SetAttribute("Area", Enum.GetName(typeof(belravelHistoryArea), HistoryEntry.Area));
                    if (HistoryEntry.Action != null)
                        xndEntry.SetAttribute("Action", Enum.GetName(typeof(belravelHistoryAction), HistoryEntry.Action));
                    if (HistoryEntry.TargetElementType != null)
                        xndEntry.SetAttribute("ElType", HistoryEntry.TargetElementType);
                    if (HistoryEntry.TargetElementString != null)
                        xndEntry.SetAttribute("ElString", HistoryEntry.TargetElementString);
                    if (HistoryEntry.OldValue != null)
                        xndEntry.SetAttribute("ValueOld", GetValueContextString(HistoryEntry.OldValue));
                    if (HistoryEntry.NewValue != null)
                        xndEntry.SetAttribute("ValueNew", GetValueContextString(HistoryEntry.NewValue));
                    if (HistoryEntry.Comment != null)
                        xndEntry.SetAttribute("Comment", HistoryEntry.Comment);
                    // Timestamps are converted to UTC and written in the invariant general
                    // pattern, month/day/year hours:minutes:seconds, so fractions of a second are
                    // lost. Read parses them with AssumeUniversal and gets local times back.
                    xndEntry.SetAttribute("Created", (HistoryEntry.Created).ToUniversalTime().ToString(CultureInfo.InvariantCulture));
                    xndEntry.SetAttribute("Creator", (HistoryEntry.Creator));
                    xndEntry.SetAttribute("Modified", (HistoryEntry.Modified).ToUniversalTime().ToString(CultureInfo.InvariantCulture));
                    xndEntry.SetAttribute("Modifier", (HistoryEntry.Modifier));
                }
            }
            // ENDE
            // START PhasesData-------------------------------------------------------------------
            XmlNode xndPhases = xndHead.CreateChildNode("Phases");
            // Phases skip Deleted ones, and their optional text attributes are written only when
            // not null.
            belravelPhasesData PhasesData = Document.Head.PhasesData;

            foreach (belravelPhase Phase in PhasesData.Phases)
            {
                if (Phase.Context.State != belravelObjectStates.Deleted)
                {
                    XmlNode xndPhase = xndPhases.CreateChildNode("Phase");
                    if (Phase.Name != null)
                        xndPhase.SetAttribute("Name", Phase.Name);
                    if (Phase.PhaseHashID != null)
                        xndPhase.SetAttribute("HashID", Phase.PhaseHashID);
                    if (Phase.Description != null)
                        xndPhase.SetAttribute("Description", Phase.Description);
                    // Each date is written only when present and later than DateTime.MinValue, in
                    // UTC with the invariant general pattern. A missing attribute makes Read's
                    // parse fail, and the phase keeps its default for that date.
                    if (Phase.From != null)
                        if (((DateTime)Phase.From) > DateTime.MinValue)
                            xndPhase.SetAttribute("From", ((DateTime)Phase.From).ToUniversalTime().ToString(CultureInfo.InvariantCulture));
                    if (Phase.To != null)
                    {
                        if (((DateTime)Phase.To) > DateTime.MinValue)
                            xndPhase.SetAttribute("To", ((DateTime)Phase.To).ToUniversalTime().ToString(CultureInfo.InvariantCulture));
                    }
                    if (Phase.Delivery != null)
                    {
                        if (((DateTime)Phase.Delivery) > DateTime.MinValue)
                            xndPhase.SetAttribute("Delivery", ((DateTime)Phase.Delivery).ToUniversalTime().ToString(CultureInfo.InvariantCulture));
                    }
                    if (Phase.Loading != null)
                    {
                        if (((DateTime)Phase.Loading) > DateTime.MinValue)
                            xndPhase.SetAttribute("Loading", ((DateTime)Phase.Loading).ToUniversalTime().ToString(CultureInfo.InvariantCulture));
                    }
                    if (Phase.Created != null)
                    {
                        if (((DateTime)Phase.Created) > DateTime.MinValue)
                            xndPhase.SetAttribute("Created", ((DateTime)Phase.Created).ToUniversalTime().ToString(CultureInfo.InvariantCulture));
                    }
                    if (Phase.Modified != null)
                    {
                        if (((DateTime)Phase.Modified) > DateTime.MinValue)
                            xndPhase.SetAttribute("Modified", ((DateTime)Phase.Modified).ToUniversalTime().ToString(CultureInfo.InvariantCulture));
                    }
                    if (Phase.Creator != null)
                        xndPhase.SetAttribute("Creator", Phase.Creator);
                    if (Phase.Modifier != null)
                        xndPhase.SetAttribute("Modifier", Phase.Modifier);
                    // QuantityUnit and Quantity are always written. Quantity uses the invariant
                    // culture so its decimal separator is a dot, which Read's double.Parse
                    // expects.
                    xndPhase.SetAttribute("QuantityUnit", Enum.GetName(typeof(belravelPhaseQuantityUnit), Phase.QuantityUnit));
                    xndPhase.SetAttribute("Quantity", Convert.ToString(Phase.Quantity, CultureInfo.InvariantCulture));
                }
            }
            // ENDE--------------------------------------------------------------------------
            // START Financial Data

            try
            {
                // Currency and VAT are pushed back to the basket configuration. A failure here is
                // logged, and the XML is still stored and returned.
                BasketConfig oBasketConfig = (BasketConfig)BELRAVEL.ProjectManager.CurrentProject.Basket;
                belravelFinance belravelFinance = Document.Head.Finance;
                if (belravelFinance.Currency != null)
                    oBasketConfig.Currency = belravelFinance.Currency;
                if (belravelFinance.VAT != null)
                    oBasketConfig.VAT = belravelFinance.VAT;
            }
            catch (Exception ex)
            {
                logger.ErrorException("Error while saving finance", ex);
            }
            // ENDE Financial Data
            // START Texts

            try
            {
                // Header texts go straight into the basket, not into the XML. Added and Modified
                // translations send their value, Deleted ones send an empty string, and Unchanged
                // ones are not touched. Each translation has its own guard, so one failure does
                // not stop the rest.
                TextManager2 HeaderTextManager = (TextManager2)BELRAVEL.BasketModule.CurrentBasketView.Basket.CreateBasketTextManager();
                Basket oBasket = BELRAVEL.BasketModule.CurrentBasketView.Basket;
                foreach (belravelText Text in Document.Head.HeaderTextData.Texts)
                {
                    foreach (belravelTextTranslation TextTranslation in Text.TextTranslations)
                    {
                        try
                        {
                            if (TextTranslation.Context.State == belravelObjectStates.Modified || TextTranslation.Context.State == belravelObjectStates.Added)
                            {
                                HeaderTextManager.SetText(oBasket, Text.ID, TextTranslation.LanguageIsoCode, TextTranslation.Value);
                            }
                            if (TextTranslation.Context.State == belravelObjectStates.Deleted)
                            {
                                HeaderTextManager.SetText(oBasket, Text.ID, TextTranslation.LanguageIsoCode, string.Empty);
                            }
                        }
                        catch (Exception ex)
                        {
                            logger.ErrorException("Error while saving header text translation", ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.ErrorException("Error while saving header text", ex);
            }

            // ENDE

            BELRAVEL.ProjectManager.CurrentProject.ProjectSettings.ExternalReferenceText = Xml.GetXml();
            // The XML is stored in ExternalReferenceText and the setting is read back as the
            // return value, so callers get what the project setting now holds.
            return BELRAVEL.ProjectManager.CurrentProject.ProjectSettings.ExternalReferenceText;
        }
        #endregion

        /// <summary>
        /// Accepts text only when it loads as XML, has a belravelDocument node under the root, and
        /// has a Major attribute of at least 2. Any failure, such as a missing attribute, null
        /// input or a non-numeric Major, is caught and gives false.
        /// </summary>
        public static bool IsValid(string XmlStructure)
        {
            try
            {
                XmlDocument Xml = new XmlDocument();
                Xml.LoadXml(XmlStructure);
                XmlNode RootNode = Xml.GetRoot();

                XmlNode xndDocument = RootNode.GetChildNode("belravelDocument");
                // For example, Major 1 gives false, and Major 2 or 3 gives true.
                if (Convert.ToInt32(xndDocument.Attributes["Major"].InnerText) >= 2)
                    return true;
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }
        #region History
        /// <summary>
        /// A shorthand that stamps the entry with DateTime.Now, which is local time.
        /// </summary>
        private static belravelHistoryEntry AddHistoryEntry(belravelHistorySource Source, belravelHistoryArea Area, string TargetElementString, belravelHistoryAction Action, object OldValue, object NewValue, string TargetElementIdentifier)
        {
            return AddHistoryEntry(Source, Area, TargetElementString, Action, DateTime.Now, OldValue, NewValue, TargetElementIdentifier);
        }

        /// <summary>
        /// Creates a history entry without adding it anywhere. Creator is the current Windows user
        /// name without the domain, taken from Username, and Modified and Modifier keep their
        /// defaults.
        /// </summary>
        private static belravelHistoryEntry AddHistoryEntry(belravelHistorySource Source, belravelHistoryArea Area, string TargetElementString, belravelHistoryAction Action, DateTime Dt, object OldValue, object NewValue, string TargetElementIdentifier)
        {
            return new belravelHistoryEntry()
            {
                Source = Source,
                Area = Area,
                Created = Dt,
                Creator = Username,
                Action = Action,
                OldValue = OldValue,
                NewValue = NewValue,
                TargetElementString = TargetElementString,
                TargetElementIdentifier = TargetElementIdentifier
            };
        }

        /// <summary>
        /// Collects history entries that describe the changes recorded in the document, based on
        /// each object's Context.State and its per-field history lists. It returns them without
        /// adding them to the document. For a changed field, the value of the earliest-dated
        /// history record is the old value and the current property is the new one, so several
        /// edits to one field collapse into a single entry.
        /// </summary>
        public static BindingList<belravelHistoryEntry> WriteHistory(belravelDocument Document)
        {
            belravelHistoryData belravelHistory = new belravelHistoryData();
            BindingList<belravelHistoryEntry> lEntries = new BindingList<belravelHistoryEntry>();
            //Header Texts
            foreach (belravelText belravelHeaderText in Document.Head.HeaderTextData.Texts)
            {
                foreach (belravelTextTranslation belravelHeaderTextTranslation in belravelHeaderText.TextTranslations)
                {
                    // Only translations that are not Unchanged produce entries. The identifier is
                    // the text ID and the language joined by a colon, so ID 5 with language de
                    // gives 5:de.
                    if (belravelHeaderTextTranslation.Context.State != belravelObjectStates.Unchanged)
                    {
                        belravelHistoryAction action = belravelHistoryAction.Changed;
                        object oldValue = null;
                        object newValue = null;

                        // Added records only the new value, Deleted only the old one, and Modified
                        // records both. Any other state keeps the default Changed action with both
                        // values null.
                        switch (belravelHeaderTextTranslation.Context.State)
                        {
                            case belravelObjectStates.Added:
                                action = belravelHistoryAction.Created;
                                newValue = belravelHeaderTextTranslation.Value;
                                break;
                            case belravelObjectStates.Deleted:
                                action = belravelHistoryAction.Deleted;
                                oldValue = belravelHeaderTextTranslation.Value;
                                break;
                            case belravelObjectStates.Modified:
                                action = belravelHistoryAction.Changed;
                                // Ordering by Date and taking the first record picks the earliest
                                // value recorded for this translation as the old value.
                                oldValue = belravelHeaderTextTranslation.ValueHistory.OrderBy(s => s.Date).FirstOrDefault().Value;
                                newValue = belravelHeaderTextTranslation.Value;
                                break;
                        }
                        lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Texts, "Value", action, oldValue, newValue, belravelHeaderText.ID + ":" + belravelHeaderTextTranslation.LanguageIsoCode));
                    }
                }
            }
            //Project Data
            if (Document.Head.Project.ProjectNumberHistory.Count > 0)
                lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Project, "Number", belravelHistoryAction.Changed, Document.Head.Project.ProjectNumberHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Document.Head.Project.ProjectNumber, null));
            // Project fields are checked one by one, like ProjectNumber above. Each field with at
            // least one history record yields a Changed entry with a null identifier, whatever the
            // project's state. For example, ProjectName edited from A to B and then to C gives one
            // entry from the earliest record's value to C.
            if (Document.Head.Project.ProjectNameHistory.Count > 0)
                lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Project, "Name", belravelHistoryAction.Changed, Document.Head.Project.ProjectNameHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Document.Head.Project.ProjectName, null));
            if (Document.Head.Project.ValidUntilHistory.Count > 0)
                lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Project, "ValidUntil", belravelHistoryAction.Changed, Document.Head.Project.ValidUntilHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Document.Head.Project.ValidUntil, null));
            if (Document.Head.Project.NotesHistory.Count > 0)
                lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Project, "Notes", belravelHistoryAction.Changed, Document.Head.Project.NotesHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Document.Head.Project.Notes, null));
            //Finance Data
            if (Document.Head.Finance.CurrencyHistory.Count > 0)
                lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Project, "Currency", belravelHistoryAction.Changed, Document.Head.Finance.CurrencyHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Document.Head.Finance.Currency, null));
            // Currency and VAT changes follow the same rule and are filed under the Project area.
            if (Document.Head.Finance.VATHistory.Count > 0)
                lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Project, "VAT", belravelHistoryAction.Changed, Document.Head.Finance.VATHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Document.Head.Finance.VAT, null));
            //Phases
            foreach (belravelPhase Phase in Document.Head.PhasesData.Phases)
            {
                // Added and Deleted phases give one object-level entry each; only Modified phases
                // are checked field by field. Deleted entries use GetDescription as identifier
                // instead of the hash ID, and Added ones carry the hash ID with the name as new
                // value.
                switch (Phase.Context.State)
                {
                    case belravelObjectStates.Added:
                        lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Phase, "PhaseObject", belravelHistoryAction.Created, null, Phase.Name, Phase.PhaseHashID));
                        break;
                    case belravelObjectStates.Deleted:
                        lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Phase, "PhaseObject", belravelHistoryAction.Deleted, Phase.Name, null, Phase.GetDescription()));
                        break;
                    case belravelObjectStates.Modified:
                        if (Phase.NameHistory.Count > 0)
                        {
                            lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Phase, "Name", belravelHistoryAction.Changed,
                                Phase.NameHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Phase.Name, Phase.PhaseHashID));
                        }
                        if (Phase.DescriptionHistory.Count > 0)
                        {
                            lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Phase, "Description", belravelHistoryAction.Changed,
                                Phase.DescriptionHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Phase.Description, Phase.PhaseHashID));
                        }
                        if (Phase.FromHistory.Count > 0)
                        {
                            lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Phase, "From", belravelHistoryAction.Changed,
                                Phase.FromHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Phase.From, Phase.PhaseHashID));
                        }
                        if (Phase.ToHistory.Count > 0)
                        {
                            lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Phase, "To", belravelHistoryAction.Changed,
                                Phase.ToHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Phase.To, Phase.PhaseHashID));
                        }
                        if (Phase.QuantityHistory.Count > 0)
                        {
                            lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Phase, "Quantity", belravelHistoryAction.Changed,
                                Phase.QuantityHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Phase.Quantity, Phase.PhaseHashID));
                        }
                        if (Phase.QuantityUnitHistory.Count > 0)
                        {
                            lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Phase, "QuantityUnit", belravelHistoryAction.Changed,
                                Phase.QuantityUnitHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Phase.QuantityUnit, Phase.PhaseHashID));
                        }
                        if (Phase.DeliveryHistory.Count > 0)
                        {
                            lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Phase, "Delivery", belravelHistoryAction.Changed,
                                Phase.DeliveryHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Phase.Delivery, Phase.PhaseHashID));
                        }
                        if (Phase.LoadingHistory.Count > 0)
                        {
                            lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Phase, "Loading", belravelHistoryAction.Changed,
                                Phase.LoadingHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Phase.Loading, Phase.PhaseHashID));
                        }
                        break;
                }
            }
            //Address Data
            foreach (belravelAddress Address in Document.Head.AddressData.Addresses)
            {
                // Addresses mirror phases: Added and Deleted are logged as whole objects using
                // Name1, and Modified addresses are compared field by field and keyed by
                // AddressHashID.
                switch (Address.Context.State)
                {
                    case belravelObjectStates.Added:
                        lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Address, "AddressObject", belravelHistoryAction.Created, null, Address.Name1, Address.AddressHashID));
                        break;
                    case belravelObjectStates.Deleted:
                        lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Address, "AddressObject", belravelHistoryAction.Deleted, Address.Name1, null, Address.GetDescription()));
                        break;
                    case belravelObjectStates.Modified:
                        if (Address.AddressNumberHistory.Count > 0)
                        {
                            lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Address, "AddressNumber", belravelHistoryAction.Changed,
                                Address.AddressNumberHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Address.AddressNumber, Address.AddressHashID));
                        }
                        if (Address.Name1History.Count > 0)
                        {
                            lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Address, "Name1", belravelHistoryAction.Changed,
                                Address.Name1History.OrderBy(s => s.Date).FirstOrDefault().Value, Address.Name1, Address.AddressHashID));
                        }
                        if (Address.Name2History.Count > 0)
                        {
                            lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Address, "Name2", belravelHistoryAction.Changed,
                                Address.Name2History.OrderBy(s => s.Date).FirstOrDefault().Value, Address.Name2, Address.AddressHashID));
                        }
                        if (Address.TypeHistory.Count > 0)
                        {
                            lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Address, "Type", belravelHistoryAction.Changed,
                                Address.TypeHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Address.Type, Address.AddressHashID));
                        }
                        if (Address.StreetHistory.Count > 0)
                        {
                            lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Address, "Street", belravelHistoryAction.Changed,
                                Address.StreetHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Address.Street, Address.AddressHashID));
                        }
                        if (Address.StreetNoHistory.Count > 0)
                        {
                            lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Address, "StreetNo", belravelHistoryAction.Changed,
                                Address.StreetNoHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Address.StreetNo, Address.AddressHashID));
                        }
                        if (Address.PostalCodeHistory.Count > 0)
                        {
                            lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Address, "PostalCode", belravelHistoryAction.Changed,
                                Address.PostalCodeHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Address.PostalCode, Address.AddressHashID));
                        }
                        if (Address.LocationHistory.Count > 0)
                        {
                            lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Address, "Location", belravelHistoryAction.Changed,
                                Address.LocationHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Address.Location, Address.AddressHashID));
                        }
                        if (Address.PostalCodePOBoxHistory.Count > 0)
                        {
                            lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Address, "PostalCodePOBox", belravelHistoryAction.Changed,
                                Address.PostalCodePOBoxHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Address.PostalCodePOBox, Address.AddressHashID));
                        }
                        if (Address.POBoxHistory.Count > 0)
                        {
                            lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Address, "POBox", belravelHistoryAction.Changed,
                                Address.POBoxHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Address.POBox, Address.AddressHashID));
                        }
                        if (Address.CountyCodeHistory.Count > 0)
                        {
                            lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Address, "CountyCode", belravelHistoryAction.Changed,
                                Address.CountyCodeHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Address.CountyCode, Address.AddressHashID));
                        }
                        if (Address.CountryCodeHistory.Count > 0)
                        {
                            lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Address, "CountryCode", belravelHistoryAction.Changed,
                                Address.CountryCodeHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Address.CountryCode, Address.AddressHashID));
                        }
                        break;
                }

                // Looked up once per address by type and may be null, in which case print title
                // changes are not checked for this address's contacts.
                belravelPrintingAddress PrintingAddress = Document.Printing.PrintingHead.PrintingAddressData.PrintingAddresses
                    .Where(s => s.AddressType == Address.Type)
                    .FirstOrDefault();

                //Contact Data
                foreach (belravelContact Contact in Address.Contacts)
                {
                    // Contacts are checked whatever the address's own state, so contacts of an
                    // unchanged or deleted address still produce entries.
                    switch (Contact.Context.State)
                    {
                        case belravelObjectStates.Added:
                            // An Added contact whose title, first name and last name are all empty
                            // produces no entry.
                            if (!string.IsNullOrEmpty(Contact.Title) || !string.IsNullOrEmpty(Contact.Firstname) || !string.IsNullOrEmpty(Contact.Lastname))
                                lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.AddressContact, "ContactObject", belravelHistoryAction.Created, null, Contact.GetName(), Contact.ContactHashID));
                            break;
                        case belravelObjectStates.Deleted:
                            lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.AddressContact, "ContactObject", belravelHistoryAction.Deleted, Contact.GetName(), null, Contact.GetDescription()));
                            break;
                        case belravelObjectStates.Modified:
                            if (Contact.TypeHistory.Count > 0)
                            {
                                lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.AddressContact, "Type", belravelHistoryAction.Changed,
                                    Contact.TypeHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Contact.Type, Contact.ContactHashID));
                            }
                            if (Contact.TitleHistory.Count > 0)
                            {
                                lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.AddressContact, "Title", belravelHistoryAction.Changed,
                                    Contact.TitleHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Contact.Title, Contact.ContactHashID));
                            }
                            if (Contact.FirstnameHistory.Count > 0)
                            {
                                lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.AddressContact, "Firstname", belravelHistoryAction.Changed,
                                    Contact.FirstnameHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Contact.Firstname, Contact.ContactHashID));
                            }
                            if (Contact.LastnameHistory.Count > 0)
                            {
                                lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.AddressContact, "Lastname", belravelHistoryAction.Changed,
                                    Contact.LastnameHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Contact.Lastname, Contact.ContactHashID));
                            }
                            break;
                    }

                    // Communications are checked for every contact, whatever the contact's state.
                    foreach (belravelCommunication Communication in Contact.Communications)
                    {

                        string strCommunication = "";
                        // Only EMA, FAX, MOB and TEL map to a label; any other type leaves an
                        // empty string and is skipped below.
                        switch (Communication.Type)
                        {
                            case belravelComTypes.EMA:
                                strCommunication = "Email";
                                break;
                            case belravelComTypes.FAX:
                                strCommunication = "Fax";
                                break;
                            case belravelComTypes.MOB:
                                strCommunication = "Mobile";
                                break;
                            case belravelComTypes.TEL:
                                strCommunication = "Phone";
                                break;
                        }

                        if (!string.IsNullOrEmpty(strCommunication))
                        {
                            switch (Communication.Context.State)
                            {
                                case belravelObjectStates.Added:
                                    // Added and Deleted communications are both logged as Changed,
                                    // with null as the old or the new value, and they are keyed by
                                    // the contact's hash ID rather than by a communication
                                    // identifier.
                                    lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.AddressContact, strCommunication, belravelHistoryAction.Changed, null, Communication.Value, Contact.ContactHashID));
                                    break;
                                case belravelObjectStates.Deleted:
                                    lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.AddressContact, strCommunication, belravelHistoryAction.Changed, Communication.Value, null, Contact.ContactHashID));
                                    break;
                                case belravelObjectStates.Modified:
                                    if (Communication.ValueHistory.Count > 0)
                                    {
                                        lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.AddressContact, strCommunication, belravelHistoryAction.Changed,
                                            Communication.ValueHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Communication.Value, Contact.ContactHashID));
                                    }
                                    break;
                            }
                        }
                    }
                    // A change to the description of the printing contact with the same contact
                    // type is logged as PrintTitle under this contact's hash ID.
                    if (PrintingAddress != null)
                    {
                        belravelPrintingContact printingContact = PrintingAddress.PrintingContacts
                            .Where(s => s.ContactType == Contact.Type)
                            .FirstOrDefault();
                        if (printingContact != null)
                        {
                            if (printingContact.ContactTypeDescriptionHistory.Count > 0)
                            {
                                lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.AddressContact, "PrintTitle", belravelHistoryAction.Changed,
                                    printingContact.ContactTypeDescriptionHistory.OrderBy(s => s.Date).FirstOrDefault().Value, printingContact.ContactTypeDescription, Contact.ContactHashID));
                            }
                        }
                    }
                }
            }
            // Vendor communication fields follow the same earliest-record rule, with a null
            // identifier.
            belravelVendorCommunicationData belravelVendorComData = Document.Head.VendorCommunicationData;
            if (belravelVendorComData.OrderNumberHistory.Count > 0)
            {
                lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.VendorCommunication, "OrderNumber", belravelHistoryAction.Changed,
                    belravelVendorComData.OrderNumberHistory.OrderBy(s => s.Date).FirstOrDefault().Value, belravelVendorComData.OrderNumber, null));
            }

            if (belravelVendorComData.DocumentTypeHistory.Count > 0)
            {
                lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.VendorCommunication, "DocumentType", belravelHistoryAction.Changed,
                    belravelVendorComData.DocumentTypeHistory.OrderBy(s => s.Date).FirstOrDefault().Value, belravelVendorComData.DocumentType, null));
            }

            if (belravelVendorComData.DeliveryDateHistory.Count > 0)
            {
                lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.VendorCommunication, "DeliveryDate", belravelHistoryAction.Changed,
                    belravelVendorComData.DeliveryDateHistory.OrderBy(s => s.Date).FirstOrDefault().Value, belravelVendorComData.DeliveryDate, null));
            }

            //Comment Data
            var entriesComment = Document.Head.HistoryData.HistoryEntries.Where(s => s.Context.State == belravelObjectStates.Modified);
            // History entries in state Modified whose comment has history records produce a
            // Comment entry, keyed by the entry's Identifier as text.
            foreach (belravelHistoryEntry item in entriesComment)
            {
                if (item.CommentHistory.Count > 0)
                {
                    lEntries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.History, "Comment", belravelHistoryAction.Changed,
                        item.CommentHistory.OrderBy(s => s.Date).FirstOrDefault().Value, item.Comment, item.Identifier.ToString()));
                }
            }

            // The caller decides what to do with the list; neither the document nor its
            // HistoryData is changed here.
            return lEntries;
        }
        #endregion

        #region Writing Converter Helpers
        /// <summary>
        /// Encodes a value as a type tag, a pipe and text: int 42 becomes int|42, decimal 1.5
        /// becomes dec|1.5, a DateTime becomes dt| plus UTC text, an enum becomes enum=, its
        /// assembly-qualified type name, a pipe and the member name, and anything else becomes str|
        /// plus ToString(). A null input makes GetType throw, so the method returns null.
        /// </summary>
        public static string GetValueContextString(object objValue)
        {
            try
            {
                string strType = "";
                string strAssemblyName = "";
                string strValue = "";

                // The lowered Type.Name selects the branch. The name of int is Int32, so it lands
                // in the int32 case.
                switch (objValue.GetType().Name.ToLower())
                {
                    case "datetime":
                        // Dates are converted to UTC and use the invariant general pattern, so
                        // fractions of a second are lost.
                        strValue = ((DateTime)objValue).ToUniversalTime().ToString(CultureInfo.InvariantCulture);
                        strType = "dt";
                        break;
                    case "integer":
                    case "int32":
                        strValue = ((int)objValue).ToString();
                        strType = "int";
                        break;
                    case "decimal":
                        // The invariant number format keeps a dot as the decimal separator for
                        // GetValueContextObject's Decimal.Parse.
                        strValue = ((decimal)objValue).ToString(CultureInfo.InvariantCulture.NumberFormat);
                        strType = "dec";
                        break;
                    default:
                        // An enum carries its assembly-qualified type name so
                        // GetValueContextObject can load the exact type with Type.GetType.
                        if (objValue.GetType().IsEnum)
                        {
                            strAssemblyName = objValue.GetType().AssemblyQualifiedName;
                            strValue = Enum.GetName(objValue.GetType(), objValue);
                            strType = "enum";
                        }
                        else
                        {
                            // Other types, such as double, use ToString with the current culture
                            // and decode later as plain strings.
                            strValue = objValue.ToString();
                            strType = "str";
                        }
                        break;
                }
                // Only the enum branch sets an assembly name, so only enum tags gain the = part.
                if (!string.IsNullOrEmpty(strAssemblyName))
                {
                    strType = strType + "=" + strAssemblyName;
                }

                return strType + "|" + strValue;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Reverses GetValueContextString. For int|42 the pipe is at index 3, so the split point is
        /// 4, the tag is int and 42 comes back as an int. Text without a pipe gives IndexOf -1, a
        /// split point of 0, an empty tag, and the whole text back as a string. Null input or a
        /// failing parse returns null.
        /// </summary>
        public static object GetValueContextObject(string strValue)
        {
            try
            {
                // Only the first pipe splits the text, so str|a|b gives the string a|b.
                int indexSplitter = strValue.IndexOf('|') + 1;
                string strIdentifier = strValue.Substring(0, indexSplitter).TrimEnd('|');
                string strType = "";
                string strValueNormal = strValue.Remove(0, indexSplitter);
                // An equals sign in the tag separates the enum tag from the type name, so
                // enum=T|Red gives tag enum, type T and value Red.
                if (strIdentifier.Contains("="))
                {
                    int indexType = strIdentifier.IndexOf('=');
                    strType = strIdentifier.Remove(0, indexType + 1);
                    strIdentifier = strIdentifier.Substring(0, indexType);
                }
                switch (strIdentifier)
                {
                    case "str":
                        break;
                    case "dt":
                        return DateTime.Parse(strValueNormal, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
                    case "int":
                        return Int32.Parse(strValueNormal);
                    case "dec":
                        return Decimal.Parse(strValueNormal, CultureInfo.InvariantCulture.NumberFormat);
                    case "enum":
                        // Type.GetType returns null when the named type cannot be loaded;
                        // Enum.Parse then throws, and the catch returns null.
                        return Enum.Parse(System.Type.GetType(strType), strValueNormal);

                }

                // The str tag and any unknown tag fall through and return the text after the pipe
                // unchanged.
                return strValueNormal;
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion
        
        #region product prices
        /// <summary>
        /// Returns one ProductCalculation per article, alternative position or set item in the
        /// current basket view, found at any depth below the top folder. Each carries the given
        /// state and calculation id.
        /// </summary>
        public static BindingList<ProductCalculation> GetAllProductPrices(OBKServer.Application BELRAVEL, Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow.ObjectStates State, int CalculationId)
        {

            BindingList<ProductCalculation> lProductCalculations = new BindingList<ProductCalculation>();

            lProductCalculations.AddRange(ParseBasketChildPrices(BELRAVEL.BasketModule.CurrentBasketView.TopFolder, State, CalculationId));
            return lProductCalculations;
        }

        /// <summary>
        /// A recursive walk that returns one flat list. Each article child is added, then that
        /// child's own descendants are appended right after it, giving depth-first order.
        /// </summary>
        private static BindingList<ProductCalculation> ParseBasketChildPrices(BasketViewItem item, ObjectStates State, int CalculationId)
        {
            BindingList<ProductCalculation> lProductCalculations = new BindingList<ProductCalculation>();

            // Children is cast to an object array whose elements are basket view items.
            foreach (BasketViewItem CItem in (object[])item.Children)
            {
                // Folders and texts produce nothing themselves, but the recursion at the end of
                // the loop still descends into them.
                switch (CItem.Type)
                {
                    case ItemType.Article:
                    case ItemType.AlternativePosition:
                    case ItemType.SetItem:
                        ArticleViewItem4 articleRow = (ArticleViewItem4)CItem;
                        // The article's calculation supplies prices as nested object arrays, which
                        // the Extract helpers unpack.
                        ArticleCalculation4 oCalculation = (ArticleCalculation4)articleRow.GetCalculation(true);

                        ProductCalculation prodCalc = new ProductCalculation();

                        prodCalc.Context.State = State;
                        prodCalc.BelravelInternalId = CItem.ItemId;
                        prodCalc.CalculationId = CalculationId;
                        prodCalc.PricingQuantity = (int)articleRow.Quantity;
                        // The gross and net position prices, the gross and net purchase prices,
                        // the value of goods and the total each take the decimal at [3][1][0] of
                        // their calculation value.
                        prodCalc.PositionGrossPrice = ExtractSinglePrice(oCalculation.GetSalesPrice());
                        prodCalc.PositionNetPrice = ExtractSinglePrice(oCalculation.GetPositionNetPrice());
                        prodCalc.PurchaseGrossPrice = ExtractSinglePrice(oCalculation.GetGrossPurchasePrice());
                        prodCalc.PurchaseNetPrice = ExtractSinglePrice(oCalculation.GetPurchasePrice());
                        prodCalc.ValueOfGoods = ExtractSinglePrice(oCalculation.GetNetPrice2(true));
                        prodCalc.Vat = ExtractSinglePrice(oCalculation.GetVAT2(true));
                        // GetVAT2 is read twice: its amount part gives Vat and its percentage part
                        // gives VatPercentage.
                        prodCalc.VatPercentage = ExtractPercentage(oCalculation.GetVAT2(true));
                        prodCalc.TotalValue = ExtractSinglePrice(oCalculation.GetGrossPrice2(true));
                        // The currency is element 1 of the sales price's value array, right next
                        // to the price at element 0.
                        prodCalc.CurrencyIso = ExtractCurrency(oCalculation.GetSalesPrice());


                        // Vendor discounts and product discounts are numbered separately from 1
                        // and added to the calculation's Discounts in that order: vendor discounts
                        // first.
                        int numVendorDiscounts = oCalculation.NumVendorDiscounts;
                        for (int v = 0; v < numVendorDiscounts; v++)
                        {
                            object discount = oCalculation.GetVendorDiscount(v);
                            decimal Percentage = ExtractPercentage(discount);
                            decimal Amount = ExtractSinglePrice(discount);

                            ProductDiscount prodDisc = new ProductDiscount();
                            prodDisc.Context.State = State;
                            prodDisc.Name = oCalculation.GetVendorDiscountLabel(v);
                            prodDisc.CalculationId = CalculationId;
                            // The calculation's incremental flag chooses Incremental; otherwise
                            // the base is GrossPrice.
                            if (oCalculation.IsVendorDiscountIncremental(v))
                                prodDisc.Base = ProductDiscountBases.Incremental;
                            else
                                prodDisc.Base = ProductDiscountBases.GrossPrice;
                            // Method is Percentage when the percentage code is 3 and Absolute
                            // otherwise. Both raw values are stored either way.
                            if (IsPercentageSet(discount))
                                prodDisc.Method = DiscountMethods.Percentage;
                            else
                                prodDisc.Method = DiscountMethods.Absolute;
                            prodDisc.OrderNo = v + 1;
                            prodDisc.BelravelInternalId = CItem.ItemId;
                            prodDisc.Type = ProductDiscountTypes.Vendor;
                            prodDisc.ValueAmount = ExtractSinglePrice(discount);
                            prodDisc.ValuePercentage = ExtractPercentage(discount);
                            // The sign of the amount sets Action: -10 gives Upcharge, while 0 or
                            // 10 gives Discount.
                            if (prodDisc.ValueAmount < 0)
                                prodDisc.Action = DiscountActions.Upcharge;
                            else
                                prodDisc.Action = DiscountActions.Discount;
                            
                            prodCalc.Discounts.Add(prodDisc);
                        }
                        // Product discounts use the same rules as vendor discounts, read through
                        // the non-vendor accessors and typed as Product.
                        int numDisc = oCalculation.NumDiscounts;
                        for (int v = 0; v < numDisc; v++)
                        {
                            object discount = oCalculation.GetDiscount(v);
                            decimal Percentage = ExtractPercentage(discount);
                            decimal Amount = ExtractSinglePrice(discount);

                            ProductDiscount prodDisc = new ProductDiscount();
                            prodDisc.Context.State = State;
                            prodDisc.Name = oCalculation.GetDiscountLabel(v);
                            prodDisc.CalculationId = CalculationId;
                            if (oCalculation.IsDiscountIncremental(v))
                                prodDisc.Base = ProductDiscountBases.Incremental;
                            else
                                prodDisc.Base = ProductDiscountBases.GrossPrice;
                            if (IsPercentageSet(discount))
                                prodDisc.Method = DiscountMethods.Percentage;
                            else
                                prodDisc.Method = DiscountMethods.Absolute;
                            prodDisc.OrderNo = v + 1;
                            prodDisc.BelravelInternalId = CItem.ItemId;
                            prodDisc.Type = ProductDiscountTypes.Product;
                            prodDisc.ValueAmount = ExtractSinglePrice(discount);
                            prodDisc.ValuePercentage = ExtractPercentage(discount);
                            if (prodDisc.ValueAmount < 0)
                                prodDisc.Action = DiscountActions.Upcharge;
                            else
                                prodDisc.Action = DiscountActions.Discount;
                            
                            prodCalc.Discounts.Add(prodDisc);
                        }
                        lProductCalculations.Add(prodCalc);
                        break;
                    case ItemType.Folder:
                        break;
                    case ItemType.Text:
                        break;
                }
                // Recursion runs for every child type after the child itself is handled, so nested
                // results follow their parent in the list.
                lProductCalculations.AddRange(ParseBasketChildPrices(CItem, State, CalculationId));
            }

            return lProductCalculations;
        }
        #endregion
        #region products
        /// <summary>
        /// Builds a Product tree for the children of item. Each child carries a parent link, a
        /// 1-based position among its siblings, its texts and its own children. The returned list
        /// holds only direct children, and deeper levels hang off each child's ChildProducts.
        /// </summary>
        private static BindingList<Product> ParseBasketChilds(OBKServer.Application App, Product parentProduct, BasketViewItem item, ObjectStates State, int DocumentId)
        {
            BindingList<Product> lChildProducts = new BindingList<Product>();
            // The counter restarts for each call, so OrderNo counts siblings under one parent: the
            // first child gets 1.
            int Counter = 0;
            foreach (BasketViewItem Citem in (object[])item.Children)
            {
                Counter++;
                BasketViewItem3 itemExtended = (BasketViewItem3)Citem;
                Product Child = new Product();
                Child.Context.State = State;
                Child.DocumentId = DocumentId;
                Child.BelravelInternalId = Citem.ItemId;
                Child.ParentProduct = parentProduct;
                Child.OrderNo = Counter;
                Child.PositionNumber = Citem.PositionNumber;

                // Folders and lead descriptions map to Folder, texts to Text, and articles,
                // alternative positions and set items to Product with article data. Other item
                // types leave Type at its default.
                switch (Citem.Type)
                {
                    case ItemType.Folder:
                    case ItemType.LeadDescription:
                        Child.Type = ProductTypes.Folder;
                        break;
                    case ItemType.Text:
                        Child.Type = ProductTypes.Text;
                        break;
                    case ItemType.Article:
                    case ItemType.AlternativePosition:
                    case ItemType.SetItem:
                        Child.Type = ProductTypes.Product;
                        ArticleViewItem4 articleRow = (ArticleViewItem4)Citem;

                        Child.ArticleNumber = articleRow.BaseArticleNumber;
                        Child.IsAlternatePosition = articleRow.AlternativePosition;
                        Child.Manufacturer = articleRow.ManufacturerId;
                        Child.Quantity = (decimal)articleRow.Quantity;
                        Child.Series = articleRow.SeriesId;
                        Child.VariantCode = articleRow.VariantCode;
                        break;
                }

                // An article text manager is created for every child, including folders and texts,
                // and its rows drive the product texts.
                TextManager2 ProductTextManager = (TextManager2)App.BasketModule.Basket.CreateArticleTextManager();

                // Element 1 of each row is the text code, which is used for the language and text
                // lookups.
                foreach (object[] oText in (object[])ProductTextManager.GetTableRows(Citem))
                {
                    string strTextCode = oText[1].ToString();
                    string[] languages = (string[])ProductTextManager.GetTextLanguages(Citem, strTextCode);
                    // When a text code has no languages, one fallback language is tried: the first
                    // product data language, or the first effective product data language if that
                    // first list is empty. If both lists are empty, nothing is read for that code.
                    if (languages.Length == 0)
                    {
                        string[] strEffectiveLanguages = (string[])App.Locale.GetProductDataLanguages();
                        if (strEffectiveLanguages.Length == 0)
                            strEffectiveLanguages = (string[])App.Locale.GetEffectiveProductDataLanguages();
                        if (strEffectiveLanguages.Length > 0)
                        {
                            List<string> lstConfirmedLanguages = languages.ToList();
                            lstConfirmedLanguages.Add(strEffectiveLanguages[0]);

                            languages = lstConfirmedLanguages.ToArray();
                        }
                    }
                    foreach (string strLanguageIso in languages)
                    {
                        string strText = ProductTextManager.GetText(Citem, strTextCode, strLanguageIso);
                        // Only non-empty text becomes a ProductText.
                        if (!strText.Equals(string.Empty))
                        {
                            ProductText belravelProdText = new ProductText();
                            belravelProdText.Context.State = State;
                            belravelProdText.LanguageIsoCode = strLanguageIso;

                            belravelProdText.Product = Child;
                            belravelProdText.Text = strText;
                            // The text code is trimmed when stored, but the lookups above use it
                            // untrimmed.
                            belravelProdText.TextCode = strTextCode.Trim();

                            Child.ProductTexts.Add(belravelProdText);
                        }
                    }
                }

                // Recursion passes Child as the parent, so grandchildren link back to it and are
                // stored in its ChildProducts.
                Child.ChildProducts.AddRange(ParseBasketChilds(App, Child, Citem, State, DocumentId));
                lChildProducts.Add(Child);
            }
            return lChildProducts;
        }

        /// <summary>
        /// Parses the top folder's children with no parent. The returned list holds the first level
        /// of the basket, and deeper levels are nested inside each product.
        /// </summary>
        public static BindingList<Product> GetAllProducts(OBKServer.Application BELRAVEL, Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow.ObjectStates State, int DocumentId)
        {

            BindingList<Product> lProducts = new BindingList<Product>();

            lProducts.AddRange(ParseBasketChilds(BELRAVEL, null, BELRAVEL.BasketModule.CurrentBasketView.TopFolder, State, DocumentId));
            return lProducts;
        }
        #endregion
        #region Basket Data Helpers
        /// <summary>
        /// Reads the decimal at [3][1][0] of a calculation value: slot 3 is the amount part and its
        /// element 1 is the value array. It serves prices, totals, VAT amounts and discount
        /// amounts.
        /// </summary>
        public static decimal ExtractSinglePrice(object BelravelObject)
        {
            return (decimal)((object[])((object[])((object[])BelravelObject)[3])[1])[0];
        }
        /// <summary>
        /// Reads element 1 of the same value array whose element 0 ExtractSinglePrice returns, as a
        /// currency string.
        /// </summary>
        public static string ExtractCurrency(object BelravelPriceObject)
        {
            return (string)((object[])(((object[])((object[])((object[])BelravelPriceObject)[3])[1])))[1];
        }
        /// <summary>
        /// Reads the decimal at [2][1][0], the value inside the percentage part.
        /// </summary>
        public static decimal ExtractPercentage(object BelravelPriceObject)
        {
            return (decimal)((object[])((object[])((object[])BelravelPriceObject)[2])[1])[0];
        }
        /// <summary>
        /// True only when element 0 of the percentage part is the int 3; any other int gives false,
        /// and a value that is not an int throws InvalidCastException.
        /// </summary>
        public static bool IsPercentageSet(object BelravelPriceObject)
        {
            int PercentageMethod = (int)((object[])((object[])BelravelPriceObject)[2])[0];
            if (PercentageMethod == 3)
                return true;
            else
                return false;
        }
        #endregion
    }
}
