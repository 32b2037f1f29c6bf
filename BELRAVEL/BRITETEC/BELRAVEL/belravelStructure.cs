/*
 * Moves the header data of the current BELRAVEL project between the application's COM objects and
 * an in-memory belravelDocument, and stores it as XML in the project's ExternalReferenceText
 * setting. Read decodes that setting and fills the document section by section. It then overlays
 * live values from the application: project settings, basket currency and VAT, header texts, and
 * header discounts and totals. Write serializes the document back to XML, pushes project number,
 * name, currency, VAT and changed header texts into the application, and stores the encoded XML.
 * Loaded objects are marked Unchanged, so later Context states drive WriteHistory and Write's
 * Deleted filters, while GetAllProducts and GetAllProductPrices walk the basket view tree
 * recursively.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using Torrilix.Utilities.BRITETEC.BELRAVEL.ProcessFlow;
using Torrilix.Utilities.Xml;
using NLog;
using Torrilix.Utilities.Helper;
using System.Collections.Generic;
using EAICOM;
using OBKServer;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    /// <summary>
    /// Utilities zur Verarbeitung von BELRAVEL-Kopfdaten
    /// </summary>
    [ComVisible(true)]
    public static class belravelStructure
    {
        /// <summary>
        /// Named logger shared by every method here. Most sections log an exception and carry on
        /// instead of rethrowing, so a malformed part of the header leaves its part of the document
        /// at defaults rather than failing the whole call.
        /// </summary>
        private static Logger logger = LogManager.GetLogger("TorrilixUtilities3_5.belravelStructure");

        /// <summary>
        /// Retourniert den aktuellen Windows-Usernamen
        /// </summary>
        /// <returns>Username</returns>
        public static string Username
        {
            get
            {
                // The identity name is split at the backslash before the try, so only the indexing
                // below has a fallback; an error while getting the identity itself is not caught
                // here.
                string[] windowsIdentity = System.Security.Principal.WindowsIdentity.GetCurrent().Name.Split('\\');
                try
                {
                    return windowsIdentity[1];
                }
                catch (Exception ex)
                {
                    logger.InfoException("No domain specified", ex);

                    return windowsIdentity[0];
                }
            }
        }
        /// <summary>
        /// Retourniert die aktuelle Windows-Domain des Users
        /// </summary>
        /// <returns>Domain</returns>
        public static string Domain
        {
            get
            {
                string[] windowsIdentity = System.Security.Principal.WindowsIdentity.GetCurrent().Name.Split('\\');
                if (windowsIdentity.Length != 2)
                {
                    logger.Info("No domain specified");

                    return "";
                }
                else
                {
                    return windowsIdentity[0];
                }
            }
        }

        /// <summary>
        /// Liest die aktuelle BELRAVEL-Kopfstruktur in eine belravelStructure-Instanz und retourniert selbige.
        /// </summary>
        /// <returns>belravelStructure-Objekt</returns>
        public static belravelDocument Read(OBKServer.Application BELRAVEL)
        {
            // The saved header XML lives in the project's ExternalReferenceText setting.
            // DecodeNonAsciiChars is the counterpart of the EncodeNonAsciiChars step that Write
            // applies before storing the text, so the XmlDocument below sees the decoded
            // characters.
            string XmlStructure = HeaderHelper.DecodeNonAsciiChars(BELRAVEL.ProjectManager.CurrentProject.ProjectSettings.ExternalReferenceText);

            // The document is created before any parsing. Even when the setting is empty or a
            // section fails, the application overlay further down has a head to fill, and the
            // method returns an object.
            belravelDocument doc = new belravelDocument();
            belravelHead head = doc.Head;

            #region Read BELRAVEL-Structure
            // Null or empty XML skips the whole XML part, and the result then holds only what the
            // application sections below supply.
            if (XmlStructure != null && !XmlStructure.Equals(""))
            {
                XmlDocument xmlStructure = new XmlDocument();
                // LoadXml is not inside a try, so malformed XML throws out of Read to the caller.
                // Most sections below have their own try, so one bad section does not stop the
                // others.
                xmlStructure.LoadXml(XmlStructure);

                XmlNode root = xmlStructure.GetRoot();
                // Sections are read from the belravelHead child of belravelDocument, the detailed
                // structure that Write emits. The flat SimpleStructure node that Write also
                // produces is not read here.
                XmlNode belravelDocument = root.GetChildNode("belravelDocument");

                int intMajor = Convert.ToInt32(belravelDocument.GetAttribute("Major"));
                int intMinor = Convert.ToInt32(belravelDocument.GetAttribute("Minor"));

                XmlNode belravelHead = belravelDocument.GetChildNode("belravelHead");

                #region SimpleStructure
                #region Project
                try
                {
                    XmlNode unterstruktur = belravelHead.GetChildNode("Project");

                    int intProjectStatus;
                    try
                    {
                        // Status is stored as text, and leading zeros are trimmed before
                        // conversion, so "0042" becomes "42" and then 42. A value made only of
                        // zeros trims to an empty string and a non-numeric value fails to convert;
                        // both land in the catch and give status 0.
                        intProjectStatus = Convert.ToInt32(unterstruktur.GetChildNodeValue("Status").TrimStart('0'));
                    }
                    catch
                    {
                        intProjectStatus = 0;
                    }

                    // SetProject takes a fresh project object and returns it. The fields below are
                    // filled on that returned instance.
                    belravelProject project = head.SetProject(new belravelProject());

                    // Notes, ProjectNumber and ProjectName each fall back to the current project's
                    // settings when the XML value is null or empty. A header saved without these
                    // fields therefore still shows the application's values.
                    project.Notes = (string.IsNullOrEmpty(unterstruktur.GetChildNodeValue("Notes")) ? BELRAVEL.ProjectManager.CurrentProject.ProjectSettings.ProjectDescription : unterstruktur.GetChildNodeValue("Notes"));
                    project.ProjectNumber = (string.IsNullOrEmpty(unterstruktur.GetChildNodeValue("ProjectNumber")) ? BELRAVEL.ProjectManager.CurrentProject.ProjectSettings.ProjectNumber : unterstruktur.GetChildNodeValue("ProjectNumber"));
                    project.ProjectName = (string.IsNullOrEmpty(unterstruktur.GetChildNodeValue("ProjectName")) ? BELRAVEL.ProjectManager.CurrentProject.ProjectSettings.ProjectName : unterstruktur.GetChildNodeValue("ProjectName"));
                    project.Status = intProjectStatus;

                    // ValidUntil is parsed only when non-empty, using the invariant culture. Write
                    // uses the same culture with the short "d" pattern (MM/dd/yyyy), so the
                    // written text parses back to the same day.
                    if (!unterstruktur.GetChildNodeValue("ValidUntil").Equals(string.Empty))
                    {
                        head.Project.ValidUntil = DateTime.Parse(unterstruktur.GetChildNodeValue("ValidUntil"), CultureInfo.InvariantCulture);
                    }

                    // Marking the project Unchanged after every assignment makes the loaded values
                    // the baseline. Only states other than Unchanged are acted on later by
                    // WriteHistory and Write.
                    head.Project.Context.State = belravelObjectStates.Unchanged;
                }
                catch (Exception ex)
                {
                    logger.ErrorException("Error while reading project data (xml-node,application)", ex);
                }
                #endregion
                #region History
                try
                {
                    XmlNode unterstruktur = belravelHead.GetChildNode("History");

                    BindingList<belravelHistoryEntry> belravelHistoryEntries = new BindingList<belravelHistoryEntry>();
                    // Each Entry element is read in its own try. An entry that fails is logged and
                    // left out, while the other entries are kept.
                    foreach (XmlNode entry in unterstruktur.GetChildNodes("Entry"))
                    {
                        try
                        {
                            belravelHistoryEntry singleHistoryEntry = new belravelHistoryEntry();

                            #region Read elements
                            // Every optional attribute has its own empty catch. A missing or
                            // unparsable Source, Area, Action, element or comment leaves that
                            // property at its default without dropping the entry.
                            try { singleHistoryEntry.Source = (belravelHistorySource)Enum.Parse(typeof(belravelHistorySource), entry.GetAttribute("Source")); }
                            catch { }
                            try { singleHistoryEntry.Area = (belravelHistoryArea)Enum.Parse(typeof(belravelHistoryArea), entry.GetAttribute("Area")); }
                            catch { }
                            try { singleHistoryEntry.Action = (belravelHistoryAction)Enum.Parse(typeof(belravelHistoryAction), entry.GetAttribute("Action")); }
                            catch { }
                            try { singleHistoryEntry.TargetElementType = entry.GetAttribute("ElType"); }
                            catch { }
                            try { singleHistoryEntry.TargetElementString = entry.GetAttribute("ElString"); }
                            catch { }
                            // ValueOld and ValueNew hold the typed "type|value" strings written by
                            // GetValueContextString. GetValueContextObject turns them back into a
                            // DateTime, int, decimal, enum or string, and gives null when the text
                            // cannot be parsed.
                            try { singleHistoryEntry.OldValue = GetValueContextObject(entry.GetAttribute("ValueOld")); }
                            catch { }
                            try { singleHistoryEntry.NewValue = GetValueContextObject(entry.GetAttribute("ValueNew")); }
                            catch { }
                            try { singleHistoryEntry.Comment = entry.GetAttribute("Comment"); }
                            catch { }

                            // Created and Modified are parsed without a guard, so an entry with a
                            // missing or invalid date is dropped through the per-entry catch.
                            // AssumeUniversal reads the text as UTC to match Write's
                            // ToUniversalTime; without AdjustToUniversal the parsed value comes
                            // back converted to local time.
                            singleHistoryEntry.Created = DateTime.Parse(entry.GetAttribute("Created"), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
                            singleHistoryEntry.Creator = entry.GetAttribute("Creator");

                            singleHistoryEntry.Modified = DateTime.Parse(entry.GetAttribute("Modified"), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
                            singleHistoryEntry.Modifier = entry.GetAttribute("Modifier");
                            #endregion
                            // Set only after every property assignment, so the loaded entry starts
                            // out Unchanged.
                            singleHistoryEntry.Context.State = belravelObjectStates.Unchanged;

                            belravelHistoryEntries.Add(singleHistoryEntry);
                        }
                        catch (Exception ex)
                        {
                            logger.ErrorException("Error while reading history entry (xml-node)", ex);
                        }
                    }

                    belravelHistoryData hd = new belravelHistoryData();
                    // The list is handed to the head only after the loop, so it holds just the
                    // entries that parsed, possibly none. If the History node itself cannot be
                    // read, the outer catch is reached and SetHistoryData is never called.
                    hd.SetHistoryEntries(belravelHistoryEntries);

                    head.SetHistoryData(hd);

                }
                catch (Exception ex)
                {
                    logger.ErrorException("Error while reading history data (xml-node)", ex);
                }
                #endregion

                #region Phases
                
                try
                {
                    XmlNode unterstruktur = belravelHead.GetChildNode("Phases");

                    BindingList<belravelPhase> belravelPhases = new BindingList<belravelPhase>();
                    // Phases follow the same per-element pattern as history entries. Here,
                    // however, every attribute, including each date, is guarded on its own and
                    // logged at Debug level, so a phase with a bad date is still kept with that
                    // field at its default.
                    foreach (XmlNode phase in unterstruktur.GetChildNodes("Phase"))
                    {
                        try
                        {
                            belravelPhase BELRAVELPhase = new belravelPhase();

                            #region Read elements
                            try { BELRAVELPhase.Name = phase.GetAttribute("Name");
                            
                            }
                            catch (Exception ex) { logger.DebugException("Error while reading Phases->Phase->Name", ex);
                            
                            }
                            try { BELRAVELPhase.PhaseHashID = phase.GetAttribute("HashID");
                            
                            }
                            catch (Exception ex) { logger.DebugException("Error while reading Phases->Phase->PhaseHashID", ex);
                            
                            }
                            try { BELRAVELPhase.Description = phase.GetAttribute("Description");
                            }
                            catch (Exception ex) { logger.DebugException("Error while reading Phases->Phase->Description", ex);
                            }
                            // Phase dates use AssumeUniversal, the counterpart of Write formatting
                            // them with ToUniversalTime and the invariant culture.
                            try { BELRAVELPhase.From = DateTime.Parse(phase.GetAttribute("From"), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal); } catch (Exception ex) { logger.DebugException("Error while reading Phases->Phase->From", ex); }
                            try { BELRAVELPhase.To = DateTime.Parse(phase.GetAttribute("To"), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal); } catch (Exception ex) { logger.DebugException("Error while reading Phases->Phase->To", ex); }
                            try { BELRAVELPhase.QuantityUnit = (belravelPhaseQuantityUnit)Enum.Parse(typeof(belravelPhaseQuantityUnit), phase.GetAttribute("QuantityUnit")); } catch (Exception ex) { logger.DebugException("Error while reading Phases->Phase->QuanityUnit", ex); }
                            // Quantity is parsed with the invariant culture to match Write's
                            // Convert.ToString with the same culture. A value such as 2.5 is
                            // therefore stored and read as "2.5" whatever the machine's decimal
                            // separator.
                            try { BELRAVELPhase.Quantity = Double.Parse(phase.GetAttribute("Quantity"), CultureInfo.InvariantCulture); } catch (Exception ex) { logger.DebugException("Error while reading Phases->Phase->Quantity", ex); }

                            try { BELRAVELPhase.Delivery = DateTime.Parse(phase.GetAttribute("Delivery"), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal); } catch (Exception ex) { logger.DebugException("Error while reading Phases->Phase->Delivery", ex); }
                            try { BELRAVELPhase.Loading = DateTime.Parse(phase.GetAttribute("Loading"), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal); } catch (Exception ex) { logger.DebugException("Error while reading Phases->Phase->Loading", ex); }

                            try { BELRAVELPhase.Created = DateTime.Parse(phase.GetAttribute("Created"), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal); } catch (Exception ex) { logger.DebugException("Error while reading Phases->Phase->Created", ex); }
                            try { BELRAVELPhase.Modified = DateTime.Parse(phase.GetAttribute("Modified"), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal); } catch (Exception ex) { logger.DebugException("Error while reading Phases->Phase->Modified", ex); }
                            try { BELRAVELPhase.Creator = phase.GetAttribute("Creator"); }
                            catch (Exception ex) { logger.DebugException("Error while reading Phases->Phase->Creator", ex); }
                            try { BELRAVELPhase.Modifier = phase.GetAttribute("Modifier"); }
                            catch (Exception ex) { logger.DebugException("Error while reading Phases->Phase->Modifier", ex); }

                            #endregion

                            // Marked Unchanged after every assignment, so WriteHistory reports
                            // this phase only once it is later added, deleted or modified.
                            BELRAVELPhase.Context.State = belravelObjectStates.Unchanged;

                            belravelPhases.Add(BELRAVELPhase);
                        }
                        catch (Exception ex)
                        {
                            logger.ErrorException("Error while reading phase (xml-node)", ex);
                        }
                    }

                    belravelPhasesData pd = new belravelPhasesData();
                    pd.SetPhases(belravelPhases);

                    // As with history, the collected phases reach the head only after the loop. A
                    // missing Phases node skips SetPhasesData altogether.
                    head.SetPhasesData(pd);
                }
                catch(Exception ex)
                {
                    logger.ErrorException("Error while reading phases data (xml-node)", ex);
                }
                #endregion

                #region VendorCommunicationData
                try
                {
                    XmlNode unterstruktur = belravelHead.GetChildNode("VendorCommunicationData");

                    // OrderNumber, DeliveryDate and DocumentType are copied as plain strings into
                    // the head's existing VendorCommunicationData object rather than into a new
                    // one.
                    head.VendorCommunicationData.OrderNumber = unterstruktur.GetChildNodeValue("OrderNumber");
                    head.VendorCommunicationData.DeliveryDate = unterstruktur.GetChildNodeValue("DeliveryDate");
                    head.VendorCommunicationData.DocumentType = unterstruktur.GetChildNodeValue("DocumentType");
                    head.VendorCommunicationData.Context.State = belravelObjectStates.Unchanged;

                    XmlNode groundStructure = unterstruktur.GetChildNode("VendorCommunications");

                    // Each Communication pairs a vendor name with an address type name. An unknown
                    // AddressType makes Enum.Parse throw, and only that communication is skipped
                    // and logged.
                    foreach (XmlNode structure in groundStructure.GetChildNodes("Communication"))
                    {
                        try
                        {
                            head.VendorCommunicationData.AddVendorCommunication(new belravelVendorCommunication(
                                structure.GetChildNodeValue("Vendor"),
                                (belravelAddressTypes)Enum.Parse(typeof(belravelAddressTypes), structure.GetChildNodeValue("AddressType"))
                                ));
                        }
                        catch (Exception ex)
                        {
                            logger.ErrorException("Error while reading vendor communication (xml-node)", ex);
                        }
                    }
                }
                catch(Exception ex)
                {
                    logger.ErrorException("Error while reading vendor communication data (xml-node)", ex);
                }
                #endregion

                #region addresses and contacts
                // The address loop has no try of its own around this lookup. An exception while
                // getting the Addresses node or its children leaves Read, while failures inside a
                // single address are still caught per address.
                XmlNode AddressesNode = belravelHead.GetChildNode("Addresses");
                foreach (XmlNode AddressNode in AddressesNode.GetChildNodes("Address"))
                {
                    try
                    {
                        // AddressType is parsed first. An unknown name throws, and the whole
                        // address, including its contacts, is skipped and logged.
                        belravelAddressTypes AddressType = (belravelAddressTypes)Enum.Parse(typeof(belravelAddressTypes), AddressNode.GetChildNodeValue("AddressType"));

                        Dictionary<string, string> dicSpecialCustomerNumbers = new Dictionary<string, string>();

                        // Each SpecialAddressNumber is keyed by its Vendor attribute, with a
                        // missing element value stored as an empty string. Two elements with the
                        // same Vendor make Dictionary.Add throw, which drops the whole address
                        // through the outer catch.
                        foreach (XmlNode SpecialCustomerNumber in AddressNode.GetChildNodes("SpecialAddressNumber"))
                        {
                            dicSpecialCustomerNumbers.Add(SpecialCustomerNumber.GetAttribute("Vendor"), SpecialCustomerNumber.GetValue() ?? "");
                        }

                        belravelAddress addAddress = new belravelAddress()
                        {
                            Type = AddressType,
                            AddressNumber = AddressNode.GetChildNodeValue("AddressNumber"),
                            SpecialAddressNumbers = dicSpecialCustomerNumbers,
                            Title = AddressNode.GetChildNodeValue("Title"),
                            Name1 = AddressNode.GetChildNodeValue("Name1"),
                            Name2 = AddressNode.GetChildNodeValue("Name2"),
                            Street = AddressNode.GetChildNodeValue("Street"),
                            StreetNo = AddressNode.GetChildNodeValue("StreetNo"),
                            PostalCode = AddressNode.GetChildNodeValue("PostalCode"),
                            Location = AddressNode.GetChildNodeValue("Location"),
                            CountyCode = AddressNode.GetChildNodeValue("CountyCode"),
                            POBox = AddressNode.GetChildNodeValue("POBox"),
                            PostalCodePOBox = AddressNode.GetChildNodeValue("PostalCodePOBox"),
                            CountryCode = AddressNode.GetChildNodeValue("CountryCode"),
                            Country = AddressNode.GetChildNodeValue("Country")
                        };

                        try
                        {
                            // DatabaseID is optional because Write emits it only when it is
                            // greater than zero. A missing or non-numeric value is ignored here,
                            // and the property keeps its default.
                            addAddress.DatabaseID = Convert.ToInt32(AddressNode.GetChildNodeValue("DatabaseID"));
                        }
                        catch
                        {
                        }

                        // HashID abrufen
                        try
                        {
                            // The HashID attribute is applied only when non-empty. An address
                            // without one keeps the identifier the new belravelAddress already
                            // holds.
                            if (!string.IsNullOrEmpty(AddressNode.GetAttribute("HashID")))
                            {
                                addAddress.AddressHashID = AddressNode.GetAttribute("HashID");
                            }
                        }
                        catch
                        {
                        }
                        // The address is marked Unchanged and registered with the head before its
                        // contacts are read. A failing contact below therefore leaves the address
                        // in place with the contacts that did parse.
                        addAddress.Context.State = belravelObjectStates.Unchanged;

                        head.AddressData.AddAddress(addAddress);

                        foreach (XmlNode ContactNode in AddressNode.GetChildNodes("Contact"))
                        {
                            try
                            {
                                // ContactType must parse, or this contact and its communications
                                // are skipped and logged. The address and its other contacts
                                // remain.
                                belravelContactTypes ContactType = (belravelContactTypes)Enum.Parse(typeof(belravelContactTypes), ContactNode.GetChildNodeValue("ContactType"));

                                belravelContact addContact = new belravelContact()
                                {
                                    Type = ContactType,
                                    Title = ContactNode.GetChildNodeValue("Title"),
                                    Firstname = ContactNode.GetChildNodeValue("Firstname"),
                                    Lastname = ContactNode.GetChildNodeValue("Lastname"),
                                    PrintTitle = ContactNode.GetChildNodeValue("PrintTitle")
                                };

                                // Kontaktdaten abrufen
                                try
                                {
                                    if (!string.IsNullOrEmpty(ContactNode.GetAttribute("HashID")))
                                    {
                                        addContact.ContactHashID = ContactNode.GetAttribute("HashID");
                                    }
                                }
                                catch
                                {
                                }

                                // Each Com element gives a communication type and a value.
                                // AddCommunication returns the added object, which is marked
                                // Unchanged at once, and an unknown ComType drops only that one
                                // communication.
                                foreach (XmlNode ComNode in ContactNode.GetChildNodes("Com"))
                                {
                                    try
                                    {
                                        belravelComTypes ComType = (belravelComTypes)Enum.Parse(typeof(belravelComTypes), ComNode.GetChildNodeValue("ComType"));

                                        belravelCommunication addCommunication = addContact.AddCommunication(new belravelCommunication(ComType, ComNode.GetChildNodeValue("ComValue")));
                                        addCommunication.Context.State = belravelObjectStates.Unchanged;
                                    }
                                    catch (Exception ex)
                                    {
                                        logger.ErrorException("Error while reading contact communication (xml-node)", ex);
                                    }
                                }
                                // The contact is marked Unchanged only after its communications
                                // are attached, and is then added to the address.
                                addContact.Context.State = belravelObjectStates.Unchanged;
                                addAddress.AddContact(addContact);
                            }
                            catch (Exception ex)
                            {
                                logger.ErrorException("Error while reading contact (xml-node)", ex);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.ErrorException("Error while reading address (xml-node)", ex);
                    }
                }
                #endregion
                # endregion

                #region Printing
                // Printing sits beside belravelHead under belravelDocument. It is read after the
                // addresses because it only adjusts contacts that already exist in the head.
                try
                {
                    // Printing-Struktur abrufen
                    XmlNode Printing = belravelDocument.GetChildNode("Printing");
                    belravelPrinting p = doc.Printing;

                    // PrintingHead einlesen
                    try
                    {
                        XmlNode PrintingHead = Printing.GetChildNode("PrintingHead");
                        belravelPrintingHead ph = p.PrintingHead;
                        
                        // PrintingAddressData einlesen
                        try
                        {
                            XmlNode PrintingAddressData = PrintingHead.GetChildNode("PrintingAddressData");

                            // alle PrintingAddress einlesen
                            foreach (XmlNode PrintingAddress in PrintingAddressData.GetChildNodes("PrintingAddress"))
                            {
                                // The address type is parsed outside the per-contact try. An
                                // unknown type ends the whole PrintingAddressData loop through the
                                // catch further out, so any remaining printing addresses are
                                // skipped.
                                belravelAddressTypes PrintingAddressType = (belravelAddressTypes)Enum.Parse(typeof(belravelAddressTypes), PrintingAddress.GetChildNodeValue("AddressType"));

                                foreach (XmlNode PrintingContact in PrintingAddress.GetChildNodes("PrintingContact"))
                                {
                                    try
                                    {
                                        belravelContactTypes PrintingContactType = (belravelContactTypes)Enum.Parse(typeof(belravelContactTypes), PrintingContact.GetChildNodeValue("ContactType"));

                                        // ph.Parent.Parent leads from the printing head back to
                                        // the document, whose head addresses were filled above.
                                        // The first address of the given type is used, and when
                                        // none exists the printing contact is ignored.
                                        belravelAddress AddressToAdd = ph.Parent.Parent.Head.AddressData.Addresses.Where(a => a.Type == PrintingAddressType).FirstOrDefault();
                                        if (AddressToAdd != null)
                                        {
                                            belravelContact ContactToAdd = AddressToAdd.Contacts.Where(s => s.Type == PrintingContactType).FirstOrDefault();
                                            // For the first contact of the matching type,
                                            // PrintTitle is replaced by the printing node's
                                            // ContactTypeDescription. This overrides the
                                            // PrintTitle read earlier with the address contacts.
                                            ContactToAdd.PrintTitle = PrintingContact.GetChildNodeValue("ContactTypeDescription");
                                        }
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
                #endregion
            }
            #endregion

            #region Read Application
            #region Application: Project
            // The application part is attempted whether or not header XML existed. A project
            // without saved header data is still offered values from the project settings.
            try
            {
                // These fallbacks repeat the ones used while reading the XML. Here they also cover
                // a header without a Project node or without any XML at all.
                if (head.Project.Notes == null
                    || head.Project.Notes.Equals(string.Empty))
                {
                    head.Project.Notes = BELRAVEL.ProjectManager.CurrentProject.ProjectSettings.ProjectDescription;
                }
                if (head.Project.ProjectNumber == null
                    || head.Project.ProjectNumber.Equals(string.Empty))
                {
                    head.Project.ProjectNumber = BELRAVEL.ProjectManager.CurrentProject.ProjectSettings.ProjectNumber;
                }
                if (head.Project.ProjectName == null
                    || head.Project.ProjectName.Equals(string.Empty))
                {
                    head.Project.ProjectName = BELRAVEL.ProjectManager.CurrentProject.ProjectSettings.ProjectName;
                }

                // Creation and last-modification dates come from the current project, never from
                // the XML. They are set through SetCreatedOn and SetEditedOn before the state is
                // reset to Unchanged.
                head.Project.SetCreatedOn(BELRAVEL.ProjectManager.CurrentProject.CreateDate);
                head.Project.SetEditedOn(BELRAVEL.ProjectManager.CurrentProject.LastModDate);
                head.Project.Context.State = belravelObjectStates.Unchanged;
            }
            catch (Exception ex)
            {
                logger.ErrorException("Error while reading project data (application)", ex);
            }
            #endregion
            #region Application: Finance
            try
            {
                // Finance für Bearbeitung vorbereiten
                belravelFinance finance = head.Finance;

                // The same Basket object is cast to two COM interfaces: Basket3 for the currency
                // converter and BasketConfig for currency and VAT. If either cast fails, the
                // finance section is logged and skipped.
                EAICOM.Basket3 basket = (EAICOM.Basket3)BELRAVEL.ProjectManager.CurrentProject.Basket;
                BasketConfig basketConfig = (BasketConfig)BELRAVEL.ProjectManager.CurrentProject.Basket;
                finance.Currency = basketConfig.Currency;
                // The basket config returns VAT as an object array, and only its first element, a
                // decimal, is taken as the document VAT.
                finance.VAT = (decimal)((object[])basketConfig.VAT)[0];
                // The price-list currency, the available VAT rates and the available currencies
                // come from the application locale and the currency converter. They give the
                // document the choices it can offer beside the current values.
                finance.SetPricelistCurrency(BELRAVEL.Locale.Currency);
                finance.SetVATs((decimal[])BELRAVEL.Locale.VATs);
                finance.SetCurrencies((string[])basket.CurrencyConverter.AvailableCurrencies);

                finance.Context.State = belravelObjectStates.Unchanged;
            }
            catch (Exception ex)
            {
                logger.ErrorException("Error while reading financial data (application)", ex);
            }
            #endregion
            #region Application: HeaderTextData + HeaderCalculation
            {
                #region HeaderTextData
                try
                {
                    // Headertexte für Bearbeitung vorbereiten
                    belravelHeaderTextData ht = head.HeaderTextData;
                    TextManager2 textManager = (TextManager2)BELRAVEL.BasketModule.CurrentBasketView.Basket.CreateBasketTextManager();
                    Basket basket = BELRAVEL.BasketModule.CurrentBasketView.Basket;

                    // alle Texte auslesen
                    foreach (object[] row in (object[])textManager.GetTableRows(basket))
                    {
                        // Each table row becomes one belravelText whose ID is the row's second
                        // column (index 1). A text entry is created even when no language has any
                        // text for it.
                        belravelText addText = ht.AddText();

                        // ID auslesen
                        string strTextID = row[1].ToString();

                        // ID setzen
                        addText.ID = strTextID;
                        addText.Context.State = belravelObjectStates.Unchanged;

                        // Texte auslesen
                        foreach (string strLanguageIso in (object[])textManager.GetTextLanguages(basket, strTextID))
                        {
                            // Only languages with a non-empty text become translations. A language
                            // whose text was cleared produces no translation on the next Read,
                            // which is how Write's handling of Deleted translations, setting an
                            // empty text, takes effect.
                            string strText = textManager.GetText(basket, strTextID, strLanguageIso);

                            if (!string.IsNullOrEmpty(strText))
                            {
                                belravelTextTranslation addTextTranslation = addText.AddTextTranslation();

                                addTextTranslation.LanguageIsoCode = strLanguageIso;
                                addTextTranslation.Value = strText;

                                // Every translation starts Unchanged, so Write later sends back to
                                // the text manager only those that became Modified, Added or
                                // Deleted.
                                addTextTranslation.Context.State = belravelObjectStates.Unchanged;

                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    logger.ErrorException("Error while reading header texts (application)", ex);
                }
                #endregion
                #region HeaderCalculation
                try
                {
                    // GetCalculation(true) returns the header calculation of the current basket.
                    // Discounts and upcharges are counted separately by type, and each type is
                    // read with its own zero-based index.
                    EAICOM.Calculation HeaderCalc = (EAICOM.Calculation)BELRAVEL.BasketModule.CurrentBasketView.Basket.GetCalculation(true);

                    int numHeaderDiscount = HeaderCalc.GetNumDiscounts(DiscountType.EAI_DISCOUNT_VALUE);
                    int numHeaderUpcharge = HeaderCalc.GetNumDiscounts(DiscountType.EAI_DISCOUNT_CHARGE);

                    // ReadHeaderDiscount returns null for a slot whose percentage and absolute
                    // value are both zero, and such slots are not added. The index becomes the
                    // 1-based OrderNo, so a skipped slot leaves a gap, for example OrderNo 1 and
                    // 3.
                    for (int index = 0; index < numHeaderDiscount; index++)
                    {
                        belravelHeaderDiscount discount = ReadHeaderDiscount(HeaderCalc, DiscountType.EAI_DISCOUNT_VALUE, index);
                        if (discount != null)
                        {
                            head.HeaderDiscountData.AddHeaderDiscount(discount);
                        }
                    }

                    // Upcharges are read the same way and appended to the same HeaderDiscountData
                    // list after all discounts; their Action tells them apart.
                    for (int index = 0; index < numHeaderUpcharge; index++)
                    {
                        belravelHeaderDiscount discount = ReadHeaderDiscount(HeaderCalc, DiscountType.EAI_DISCOUNT_CHARGE, index);
                        if (discount != null)
                        {
                            head.HeaderDiscountData.AddHeaderDiscount(discount);
                        }
                    }
                    // Totals are unpacked from the price objects with ExtractSinglePrice. An
                    // unexpected layout throws and ends this section, keeping the discounts
                    // already added.
                    head.Finance.PurchaseValueTotal = ExtractSinglePrice(HeaderCalc.GetPurchasePrice());
                    head.Finance.ValueOfGoods = ExtractSinglePrice(HeaderCalc.GetNetPrice());
                    head.Finance.PositionGrossPriceTotal = ExtractSinglePrice(HeaderCalc.GetSalesPrice());
                }
                catch (Exception ex)
                {
                    logger.ErrorException("Error while reading header calculation (application)", ex);
                }
                #endregion

                // The document is returned even when every section failed. Callers get whatever
                // parts could be read, and the errors appear only in the log.
                return doc;
            }
            #endregion
            #endregion
        }

        /// <summary>
        /// Reads one header discount or upcharge at a zero-based index and converts it into a
        /// belravelHeaderDiscount, or returns null when both its percentage and its absolute value
        /// are zero.
        /// </summary>
        private static belravelHeaderDiscount ReadHeaderDiscount(EAICOM.Calculation HeaderCalc, EAICOM.DiscountType type, int index)
        {
            object discount = HeaderCalc.GetDiscount(type, index);

            // The discount object is a nested object array. Element 2 holds the percentage part
            // and element 3 the absolute part, each shaped as [flag, [value, ...]], the same
            // layout that ExtractPercentage and ExtractSinglePrice read.
            decimal DiscountPercentage = (decimal)((object[])((object[])(((object[])discount)[2]))[1])[0];
            decimal AbsoluteValue = (decimal)((object[])((object[])(((object[])discount)[3]))[1])[0];

            bool pIsPercentageSet = false;
            bool pIsAbsoluteSet = false;

            // A part counts as set only when its flag equals 3; any other flag leaves it unset.
            if ((int)((object[])((object[])discount)[2])[0] == 3)
            {
                pIsPercentageSet = true;
            }
            if ((int)((object[])((object[])discount)[3])[0] == 3)
            {
                pIsAbsoluteSet = true;
            }
            // Example: a percentage part [3, [10]] and an absolute part [0, [0]] give 10 and 0.
            // The entry is kept because 10 is non-zero, and it is later classed as Percentage.
            if (DiscountPercentage != 0 || AbsoluteValue != 0)
            {
                belravelHeaderDiscount belravelDiscount = new belravelHeaderDiscount();
                int DiscountBase = HeaderCalc.GetDiscountBase(type, index);

                // Base codes 0, 4 and 16 map to the three base values. Any other code leaves Base
                // at its default.
                switch (DiscountBase)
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

                // The action comes from the list the entry was read from, not from the sign of its
                // value.
                if (type == EAICOM.DiscountType.EAI_DISCOUNT_VALUE)
                {
                    belravelDiscount.Action = DiscountActions.Discount;
                }
                else if (type == EAICOM.DiscountType.EAI_DISCOUNT_CHARGE)
                {
                    belravelDiscount.Action = DiscountActions.Upcharge;
                }

                belravelDiscount.ValueAbsolute = (double)AbsoluteValue;
                belravelDiscount.ValuePercentage = (double)DiscountPercentage;

                // Exactly one set flag decides the method. Absolute-only also replaces the base
                // chosen above with NoneBecauseOfAbsoluteMethod; when both flags or neither is set
                // the method is Unknown and the switch's base stays.
                if (pIsAbsoluteSet && !pIsPercentageSet)
                {
                    belravelDiscount.Base = CalculationDiscountBases.NoneBecauseOfAbsoluteMethod;
                    belravelDiscount.Method = DiscountMethods.Absolute;
                }
                else if (pIsPercentageSet && !pIsAbsoluteSet)
                {
                    belravelDiscount.Method = DiscountMethods.Percentage;
                }
                else
                {
                    belravelDiscount.Method = DiscountMethods.Unknown;
                }

                // OrderNo is the 1-based position within its own list, so the first discount and
                // the first upcharge both get OrderNo 1.
                belravelDiscount.OrderNo = index + 1;
                belravelDiscount.Type = CalculationDiscountTypes.Header;
                belravelDiscount.Name = HeaderCalc.GetDiscountLabel(type, index);
                belravelDiscount.Context.State = belravelObjectStates.Unchanged;

                return belravelDiscount;
            }
            return null;
        }

        private static void WriteHeaderDiscount(belravelHeaderDiscount belravelDiscount, EAICOM.Calculation HeaderCalc, EAICOM.DiscountType type, int index)
        {
            object discount = HeaderCalc.GetDiscount(type, index);

            decimal DiscountPercentage = (decimal)((object[])((object[])(((object[])discount)[2]))[1])[0];
            decimal AbsoluteValue = (decimal)((object[])((object[])(((object[])discount)[3]))[1])[0];

            bool pIsPercentageSet = false;
            bool pIsAbsoluteSet = false;

            if ((int)((object[])((object[])discount)[2])[0] == 3)
            {
                pIsPercentageSet = true;
            }
            if ((int)((object[])((object[])discount)[3])[0] == 3)
            {
                pIsAbsoluteSet = true;
            }
            if (DiscountPercentage != 0)
            {

                belravelHeaderDiscount headerDiscount = new belravelHeaderDiscount();
                int DiscountBase = HeaderCalc.GetDiscountBase(type, index);

                switch (DiscountBase)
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

                if (type == EAICOM.DiscountType.EAI_DISCOUNT_VALUE)
                {
                    headerDiscount.Action = DiscountActions.Discount;
                }
                else if (type == EAICOM.DiscountType.EAI_DISCOUNT_CHARGE)
                {
                    headerDiscount.Action = DiscountActions.Upcharge;
                }

                headerDiscount.ValuePercentage = (double)DiscountPercentage;
                headerDiscount.ValueAbsolute = (double)AbsoluteValue;
                if (pIsAbsoluteSet && !pIsPercentageSet)
                {
                    headerDiscount.Method = DiscountMethods.Absolute;
                    headerDiscount.Base = CalculationDiscountBases.NoneBecauseOfAbsoluteMethod;
                }
                else if (pIsPercentageSet && !pIsAbsoluteSet)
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

        /// <summary>
        /// Schreibt die aktuelle BELRAVEL-Kopfstruktur aus einem belravelStructure-Objekt wieder zurück
        /// </summary>
        /// <returns>Aktuelle Xml-Kopfstruktur</returns>
        public static string Write(belravelDocument Document, OBKServer.Application BELRAVEL)
        {
            #region Erzeugung XmlStructure in Headerdaten
            // Write builds a fresh XmlDocument every time. Nothing from the previously stored text
            // is merged in, so anything the document does not represent is absent from the saved
            // header.
            XmlDocument xmlStructure = new XmlDocument();
            xmlStructure.CreateDeclaration("1.0", "UTF-8");
            XmlNode root = xmlStructure.GetRoot();

            #region Erkennungsknoten
            XmlNode belravelDocument = root.CreateChildNode("belravelDocument");
            // Major 2 and Minor 1 mark the format. IsValid accepts any header whose Major is at
            // least 2, so this output passes it.
            belravelDocument.SetAttribute("Major", "2");
            belravelDocument.SetAttribute("Minor", "1");
            XmlNode belravelHeadData = belravelDocument.CreateChildNode("belravelHead");
            // SimpleStructure is a flat view with one node per enum value (Address_<type>,
            // Contact_<type>, Com_<type>). Read does not parse it; it reads the detailed nodes
            // written further down.
            XmlNode SimpleStructure = belravelHeadData.CreateChildNode("SimpleStructure");

            #region VendorCommunication
            XmlNode VendorCommunication = SimpleStructure.CreateChildNode("VendorCommunication");
            VendorCommunication.CreateChildNode("OrderNumber", Document.Head.VendorCommunicationData.OrderNumber);
            VendorCommunication.CreateChildNode("DeliveryDate", Document.Head.VendorCommunicationData.DeliveryDate);
            VendorCommunication.CreateChildNode("DocumentType", Document.Head.VendorCommunicationData.DocumentType);

            // Every address type except None gets a node, even when the head has no address of
            // that type; a new empty belravelAddress then serves as placeholder. Only the first
            // address of each type is written, unless it is marked Deleted.
            foreach (belravelAddressTypes addressType in Enum.GetValues(typeof(belravelAddressTypes)))
            {
                if (addressType != belravelAddressTypes.None)
                {
                    belravelAddress address = Document.Head.AddressData.Addresses.Where<belravelAddress>(a=>a.Type == addressType).FirstOrDefault<belravelAddress>();
                    if (address == null)
                    {
                        address = new belravelAddress(addressType);
                    }
                    if (address.Context.State != belravelObjectStates.Deleted)
                    {
                        XmlNode Address = SimpleStructure.CreateChildNode("Address_" + Enum.GetName(typeof(belravelAddressTypes), address.Type));
                        Address.CreateChildNode("AddressNumber", address.AddressNumber);
                        Address.SetAttribute("HashID", address.AddressHashID);

                        // SpecialCustomerNumber_<vendor> nodes are written only for vendors whose
                        // communication uses this address type. A vendor missing from
                        // SpecialAddressNumbers makes the dictionary indexer throw
                        // KeyNotFoundException, which the empty catch turns into no node.
                        foreach(belravelVendorCommunication vc in Document.Head.VendorCommunicationData.VendorCommunications.Where(s=>s.AddressType == address.Type))
                        {
                            try
                            {
                                if (address.SpecialAddressNumbers[vc.Vendor] != null)
                                {
                                    Address.CreateChildNode("SpecialCustomerNumber_" + vc.Vendor, address.SpecialAddressNumbers[vc.Vendor]);
                                }
                            }
                            catch
                            {
                            }
                        }

                        Address.CreateChildNode("Title", address.Title);
                        Address.CreateChildNode("Name1", address.Name1);
                        Address.CreateChildNode("Name2", address.Name2);
                        Address.CreateChildNode("Street", address.Street);
                        Address.CreateChildNode("StreetNo", address.StreetNo);
                        Address.CreateChildNode("PostalCode", address.PostalCode);
                        Address.CreateChildNode("Location", address.Location);
                        Address.CreateChildNode("CountyCode", address.CountyCode);
                        Address.CreateChildNode("PostalCodePOBox", address.PostalCodePOBox);
                        Address.CreateChildNode("POBox", address.POBox);
                        Address.CreateChildNode("CountryCode", address.CountryCode);
                        Address.CreateChildNode("Country", address.Country);

                        // Contacts use the same placeholder scheme: one Contact_<type> node per
                        // contact type except None, taken from the first contact of that type or
                        // from an empty one.
                        foreach (belravelContactTypes contactType in Enum.GetValues(typeof(belravelContactTypes)))
                        {
                            if (contactType != belravelContactTypes.None)
                            {
                                belravelContact contact = address.Contacts.Where<belravelContact>(a => a.Type == contactType).FirstOrDefault<belravelContact>();
                                if (contact == null)
                                {
                                    contact = new belravelContact(contactType);
                                }
                                if (contact.Context.State != belravelObjectStates.Deleted)
                                {
                                    XmlNode Contact = Address.CreateChildNode("Contact_" + Enum.GetName(typeof(belravelContactTypes), contact.Type));

                                    // Header-Kontaktdaten setzen
                                    Contact.SetAttribute("HashID", contact.ContactHashID);

                                    Contact.CreateChildNode("PrintDescription", contact.PrintTitle);
                                    Contact.CreateChildNode("Title", contact.Title);
                                    Contact.CreateChildNode("Firstname", contact.Firstname);
                                    Contact.CreateChildNode("Lastname", contact.Lastname);
                                    // Each communication type except None gets a Com_<type> node,
                                    // and a missing one is written with an empty value, so every
                                    // contact node carries the full set.
                                    foreach (belravelComTypes comType in Enum.GetValues(typeof(belravelComTypes)))
                                    {
                                        if (comType != belravelComTypes.None)
                                        {
                                            belravelCommunication ContactDetails = contact.Communications.Where<belravelCommunication>(a => a.Type == comType).FirstOrDefault<belravelCommunication>();
                                            if (ContactDetails == null)
                                            {
                                                ContactDetails = new belravelCommunication() { Type = comType, Value = string.Empty };
                                            }

                                            Contact.CreateChildNode("Com_" + Enum.GetName(typeof(belravelComTypes), ContactDetails.Type), ContactDetails.Value);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            #region project
            // The flat Project node always writes ValidUntil, empty when no date is set. The
            // detailed Project node below omits that element in the same case.
            XmlNode Project = SimpleStructure.CreateChildNode("Project");

            {
                belravelProject project = Document.Head.Project;

                if (project != null)
                {
                    Project.CreateChildNode("ProjectNumber", project.ProjectNumber);
                    Project.CreateChildNode("ProjectName", project.ProjectName);
                    if (project.ValidUntil != null && project.ValidUntil > DateTime.MinValue)
                    {
                        // The "d" format with the invariant culture yields the short date pattern
                        // MM/dd/yyyy, which DateTime.Parse with the same culture reads back.
                        Project.CreateChildNode("ValidUntil", project.ValidUntil.GetValueOrDefault().ToString("d", CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        Project.CreateChildNode("ValidUntil", "");
                    }
                    Project.CreateChildNode("Status", project.Status.ToString());
                    Project.CreateChildNode("Notes", project.Notes);
                }

                // This second Project node, directly under belravelHead, is the one Read parses.
                // It is written from the same project object and also pushes number and name into
                // the application's project settings, with null written as an empty string.
                XmlNode Project2 = belravelHeadData.CreateChildNode("Project");
                belravelProject project2 = Document.Head.Project;
                if (project2 != null)
                {

                    try
                    {
                        Project2.CreateChildNode("ProjectNumber", (project2.ProjectNumber == null ? "" : project2.ProjectNumber));
                        // Saving therefore also changes the application's project number and name.
                        // Read uses those settings as fallbacks, so they stay in step with the
                        // header.
                        BELRAVEL.ProjectManager.CurrentProject.ProjectSettings.ProjectNumber = (project2.ProjectNumber == null ? "" : project2.ProjectNumber);

                        Project2.CreateChildNode("ProjectName", (project2.ProjectName == null ? "" : project2.ProjectName));
                        BELRAVEL.ProjectManager.CurrentProject.ProjectSettings.ProjectName = (project2.ProjectName == null ? "" : project2.ProjectName);

                        Project2.CreateChildNode("Status", project2.Status.ToString());

                        if (project2.ValidUntil != null && project2.ValidUntil > DateTime.MinValue)
                        {
                            Project2.CreateChildNode("ValidUntil", project2.ValidUntil.GetValueOrDefault().ToString("d", CultureInfo.InvariantCulture));
                        }

                        Project2.CreateChildNode("Notes", (project2.Notes == null ? "" : project2.Notes));

                        // CrmData is written here, but Read does not read it back.
                        XmlNode CrmData = Project2.CreateChildNode("CrmData");
                        CrmData.CreateChildNode("System", project2.CrmData.System);
                        CrmData.CreateChildNode("ProjectID", project2.CrmData.ProjectID);
                    }
                    catch (Exception ex)
                    {
                        logger.ErrorException("Error while saving project data", ex);
                    }
                }
            }
            #endregion
            #endregion
            #endregion

            #region VendorCommunicationData
            // The detailed VendorCommunicationData node has the shape Read expects: three text
            // children and a VendorCommunications list of Communication elements, each with a
            // Vendor and an AddressType name.
            XmlNode xmlVendorCommunicationData = belravelHeadData.CreateChildNode("VendorCommunicationData");
            belravelVendorCommunicationData vendorCommunicationData = Document.Head.VendorCommunicationData;
            xmlVendorCommunicationData.CreateChildNode("OrderNumber", vendorCommunicationData.OrderNumber);
            xmlVendorCommunicationData.CreateChildNode("DeliveryDate", vendorCommunicationData.DeliveryDate);
            xmlVendorCommunicationData.CreateChildNode("DocumentType", vendorCommunicationData.DocumentType);

            XmlNode xmlVendorCommunications = xmlVendorCommunicationData.CreateChildNode("VendorCommunications");
            foreach (belravelVendorCommunication vendorCommunication in vendorCommunicationData.VendorCommunications)
            {
                XmlNode xmlVendorCommunication = xmlVendorCommunications.CreateChildNode("Communication");
                xmlVendorCommunication.CreateChildNode("Vendor", vendorCommunication.Vendor);
                xmlVendorCommunication.CreateChildNode("AddressType", Enum.GetName(typeof(belravelAddressTypes), vendorCommunication.AddressType));
            }
            #endregion

            #region Addresses
            XmlNode Addresses = belravelHeadData.CreateChildNode("Addresses");
            // All head addresses are written in list order, not one per type as in the flat view,
            // and Deleted ones are left out. The same rule applies to the contacts and
            // communications below.
            foreach (var Address in Document.Head.AddressData.Addresses)
            {
                if (Address.Context.State != belravelObjectStates.Deleted)
                {
                    XmlNode xmlAddress = Addresses.CreateChildNode("Address");
                    xmlAddress.CreateChildNode("AddressType", Enum.GetName(typeof(belravelAddressTypes), Address.Type));
                    xmlAddress.CreateChildNode("AddressNumber", Address.AddressNumber);
                    xmlAddress.SetAttribute("HashID", Address.AddressHashID);

                    // Each SpecialAddressNumber becomes an element with the vendor as an
                    // attribute, the shape Read turns back into a dictionary. Entries with a null
                    // key are skipped.
                    foreach(var SpecialAddressNumber in Address.SpecialAddressNumbers)
                    {
                        if (SpecialAddressNumber.Key != null)
                        {
                            XmlNode SANode = xmlAddress.CreateChildNode("SpecialAddressNumber", SpecialAddressNumber.Value);
                            SANode.SetAttribute("Vendor", SpecialAddressNumber.Key);
                        }
                    }

                    xmlAddress.CreateChildNode("Title", Address.Title);
                    xmlAddress.CreateChildNode("Name1", Address.Name1);
                    xmlAddress.CreateChildNode("Name2", Address.Name2);
                    xmlAddress.CreateChildNode("Street", Address.Street);
                    xmlAddress.CreateChildNode("StreetNo", Address.StreetNo);
                    xmlAddress.CreateChildNode("PostalCode", Address.PostalCode);
                    xmlAddress.CreateChildNode("Location", Address.Location);
                    xmlAddress.CreateChildNode("CountyCode", Address.CountyCode);
                    xmlAddress.CreateChildNode("PostalCodePOBox", Address.PostalCodePOBox);
                    xmlAddress.CreateChildNode("POBox", Address.POBox);
                    xmlAddress.CreateChildNode("CountryCode", Address.CountryCode);
                    xmlAddress.CreateChildNode("Country", Address.Country);
                    // DatabaseID is written only when positive. A new address without a database
                    // identity has no node, and Read leaves the property at its default.
                    if (Address.DatabaseID > 0)
                    {
                        xmlAddress.CreateChildNode("DatabaseID", Address.DatabaseID.ToString());
                    }
                    // IsDefault, CreatedOn and ModifiedOn are written but not read back by Read.
                    // The dates use the invariant short date pattern and are omitted when equal to
                    // DateTime.MinValue.
                    xmlAddress.CreateChildNode("IsDefault", Address.IsDefault.ToString());
                    if (Address.CreatedOn > DateTime.MinValue)
                    {
                        xmlAddress.CreateChildNode("CreatedOn", Address.CreatedOn.ToString("d", CultureInfo.InvariantCulture));
                    }
                    if (Address.ModifiedOn > DateTime.MinValue)
                    {
                        xmlAddress.CreateChildNode("ModifiedOn", Address.ModifiedOn.ToString("d", CultureInfo.InvariantCulture));
                    }
                    
                    foreach(var Contact in Address.Contacts)
                    {
                        if (Contact.Context.State != belravelObjectStates.Deleted)
                        {
                            XmlNode xmlContact = xmlAddress.CreateChildNode("Contact");
                            xmlContact.CreateChildNode("ContactType", Enum.GetName(typeof(belravelContactTypes), Contact.Type));
                            xmlContact.SetAttribute("HashID", Contact.ContactHashID);
                            xmlContact.CreateChildNode("Title", Contact.Title);
                            xmlContact.CreateChildNode("Firstname", Contact.Firstname);
                            xmlContact.CreateChildNode("Lastname", Contact.Lastname);
                            xmlContact.CreateChildNode("PrintTitle", Contact.PrintTitle);
                            // As for addresses, the DatabaseID of a contact or a communication is
                            // emitted only when it is greater than zero.
                            if (Contact.DatabaseID > 0)
                            {
                                xmlContact.CreateChildNode("DatabaseID", Contact.DatabaseID.ToString());
                            }

                            foreach(var Communication in Contact.Communications)
                            {
                                if (Communication.Context.State != belravelObjectStates.Deleted)
                                {
                                    XmlNode xmlCommunication = xmlContact.CreateChildNode("Com");
                                    xmlCommunication.CreateChildNode("ComType", Enum.GetName(typeof(belravelComTypes), Communication.Type));
                                    xmlCommunication.CreateChildNode("ComValue", Communication.Value);
                                    if (Communication.DatabaseID > 0)
                                    {
                                        xmlCommunication.CreateChildNode("DatabaseID", Communication.DatabaseID.ToString());
                                    }
                                }
                            }
                        }
                    }
                }
            }
            #endregion
            #region Printing
            // Sicherstellen, dass der Knoten an der richtigen Stelle eingefügt wird (nach Head)
            XmlNode xmlPrinting = belravelDocument.CreateChildNode("Printing");

            belravelPrinting belravelPrinting = Document.Printing;

            XmlNode xmlPrintingHead = xmlPrinting.CreateChildNode("PrintingHead");
            belravelPrintingHead belravelPrintingHead = belravelPrinting.PrintingHead;
            #endregion
            #region History
            // Sicherstellen, dass der Knoten an der richtigen Stelle eingefügt wird (nach Head)
            XmlNode xmlHistory = belravelHeadData.CreateChildNode("History");

            // HistoryEntries abrufen
            belravelHistoryData belravelHistoryData = Document.Head.HistoryData;

            // History entries are written as attributes on Entry elements, and Deleted entries are
            // dropped. Each optional attribute is omitted when its value is null, so Read leaves
            // that property at its default.
            foreach (belravelHistoryEntry historyEntry in belravelHistoryData.HistoryEntries)
            {
                if (historyEntry.Context.State != belravelObjectStates.Deleted)
                {
                    XmlNode singleEntry = xmlHistory.CreateChildNode("Entry");

                    // Attribute setzen
                    singleEntry.SetAttribute("Source", Enum.GetName(typeof(belravelHistorySource), historyEntry.Source));

                    singleEntry.SetAttribute("Area", Enum.GetName(typeof(belravelHistoryArea), historyEntry.Area));

                    singleEntry.SetAttribute("Action", Enum.GetName(typeof(belravelHistoryAction), historyEntry.Action));

                    if (historyEntry.TargetElementType != null)
                        singleEntry.SetAttribute("ElType", historyEntry.TargetElementType);

                    if (historyEntry.TargetElementString != null)
                        singleEntry.SetAttribute("ElString", historyEntry.TargetElementString);

                    // Old and new values are stored in the typed "type|value" format so Read can
                    // restore their original types. GetValueContextString returns null for a value
                    // it cannot format.
                    if (historyEntry.OldValue != null)
                        singleEntry.SetAttribute("ValueOld", GetValueContextString(historyEntry.OldValue));

                    if (historyEntry.NewValue != null)
                        singleEntry.SetAttribute("ValueNew", GetValueContextString(historyEntry.NewValue));

                    if (historyEntry.Comment != null)
                        singleEntry.SetAttribute("Comment", historyEntry.Comment);


                    // Timestamps are converted to UTC and formatted with the invariant culture's
                    // general pattern (MM/dd/yyyy HH:mm:ss), which drops fractions of a second.
                    // ToUniversalTime treats a DateTime of unspecified kind as local time, and
                    // Read parses the text with AssumeUniversal.
                    singleEntry.SetAttribute("Created", historyEntry.Created.ToUniversalTime().ToString(CultureInfo.InvariantCulture));
                    singleEntry.SetAttribute("Creator", historyEntry.Creator);
                    singleEntry.SetAttribute("Modified", historyEntry.Modified.ToUniversalTime().ToString(CultureInfo.InvariantCulture));
                    singleEntry.SetAttribute("Modifier", historyEntry.Modifier);
                }
            }
            #endregion

            #region Phases

            // Sicherstellen, dass der Knoten an der richtigen Stelle eingefügt wird (nach Head)
            XmlNode xmlPhases = belravelHeadData.CreateChildNode("Phases");

            // Phases abrufen
            belravelPhasesData phaseData = Document.Head.PhasesData;

            // Alle Phasen abrufen

            foreach (belravelPhase phase in phaseData.Phases)
            {
                // For phases, each date is written only when it has a value later than
                // DateTime.MinValue, as UTC text. QuantityUnit and Quantity are always written.
                if (phase.Context.State != belravelObjectStates.Deleted)
                {
                    XmlNode singlePhase = xmlPhases.CreateChildNode("Phase");

                    // Attribute
                    if (phase.Name != null)
                        singlePhase.SetAttribute("Name", phase.Name);

                    if (phase.PhaseHashID != null)
                        singlePhase.SetAttribute("HashID", phase.PhaseHashID);

                    if (phase.Description != null)
                        singlePhase.SetAttribute("Description", phase.Description);

                    if (phase.From != null && phase.From > DateTime.MinValue)
                        singlePhase.SetAttribute("From", phase.From.GetValueOrDefault().ToUniversalTime().ToString(CultureInfo.InvariantCulture));

                    if (phase.To != null && phase.To > DateTime.MinValue)
                        singlePhase.SetAttribute("To", phase.To.GetValueOrDefault().ToUniversalTime().ToString(CultureInfo.InvariantCulture));

                    if (phase.Delivery != null && phase.Delivery > DateTime.MinValue)
                        singlePhase.SetAttribute("Delivery", phase.Delivery.GetValueOrDefault().ToUniversalTime().ToString(CultureInfo.InvariantCulture));

                    if (phase.Loading != null && phase.Loading > DateTime.MinValue)
                        singlePhase.SetAttribute("Loading", phase.Loading.GetValueOrDefault().ToUniversalTime().ToString(CultureInfo.InvariantCulture));

                    if (phase.Created != null && phase.Created > DateTime.MinValue)
                        singlePhase.SetAttribute("Created", phase.Created.GetValueOrDefault().ToUniversalTime().ToString(CultureInfo.InvariantCulture));

                    if (phase.Modified != null && phase.Modified > DateTime.MinValue)
                        singlePhase.SetAttribute("Modified", phase.Modified.GetValueOrDefault().ToUniversalTime().ToString(CultureInfo.InvariantCulture));
                    if (phase.Creator != null)
                        singlePhase.SetAttribute("Creator", phase.Creator);

                    if (phase.Modifier != null)
                        singlePhase.SetAttribute("Modifier", phase.Modifier);

                    singlePhase.SetAttribute("QuantityUnit", Enum.GetName(typeof(belravelPhaseQuantityUnit), phase.QuantityUnit));
                    // Quantity uses the invariant culture, so the decimal separator is always a
                    // dot, matching Read's Double.Parse with the same culture.
                    singlePhase.SetAttribute("Quantity", Convert.ToString(phase.Quantity, CultureInfo.InvariantCulture));
                }
            }
            #endregion


            #region Update Application
            #region Application: Finance
            // The application updates run after the XML has been built. A failure in either block
            // is logged and does not stop the XML from being stored.
            try
            {
                // Finance abrufen
                EAICOM.BasketConfig basketConfig = (BasketConfig)BELRAVEL.ProjectManager.CurrentProject.Basket;
                belravelFinance newFinance = Document.Head.Finance;

                // Currency and VAT are written to the basket only when set, so a document without
                // finance values leaves the basket's values alone.
                if (newFinance.Currency != null)
                {
                    basketConfig.Currency = newFinance.Currency;
                }
                if (newFinance.VAT != null)
                {
                    basketConfig.VAT = newFinance.VAT;
                }
            }
            catch (Exception ex)
            {
                logger.ErrorException("Error while saving finance", ex);
            }
            #endregion
            #region Application: HeaderTextData
            try
            {
                // Headertexte für Bearbeitung vorbereiten
                EAICOM.TextManager textManager = BELRAVEL.BasketModule.CurrentBasketView.Basket.CreateBasketTextManager();
                EAICOM.Basket basket = BELRAVEL.BasketModule.CurrentBasketView.Basket;

                // alle Texte auslesen
                foreach (belravelText text in Document.Head.HeaderTextData.Texts)
                {
                    foreach (belravelTextTranslation translation in text.TextTranslations)
                    {
                        try
                        {
                            // Only translations marked Modified or Added are sent to the text
                            // manager, and Deleted ones are cleared by setting an empty text;
                            // Unchanged translations are not touched. Each translation has its own
                            // try, so one failed SetText does not stop the rest.
                            if (translation.Context.State == belravelObjectStates.Modified
                                || translation.Context.State == belravelObjectStates.Added)
                            {
                                textManager.SetText(basket, text.ID, translation.LanguageIsoCode, translation.Value);
                            }
                            if (translation.Context.State == belravelObjectStates.Deleted)
                            {
                                textManager.SetText(basket, text.ID, translation.LanguageIsoCode, string.Empty);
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
            #endregion
            #endregion

            #region Umwandlung Headerdaten in AnsiCodierung
            // The XML text goes through EncodeNonAsciiChars, the counterpart of the
            // DecodeNonAsciiChars call in Read.
            string strAnsi = xmlStructure.GetXml();
            string strConvertedAnsi = HeaderHelper.EncodeNonAsciiChars(strAnsi);

            // The bytes from the system default encoding are then decoded as UTF-8. Characters in
            // the ASCII range produce the same bytes in both encodings and pass through unchanged;
            // any other character would be reinterpreted.
            byte[] bytesAnsi = Encoding.Default.GetBytes(strConvertedAnsi);
            string strAnsi2 = Encoding.UTF8.GetString(bytesAnsi);

            BELRAVEL.ProjectManager.CurrentProject.ProjectSettings.ExternalReferenceText = strAnsi2;
            #endregion

            // The setting is read back instead of returning the local string, so the caller
            // receives the value as the application holds it.
            return BELRAVEL.ProjectManager.CurrentProject.ProjectSettings.ExternalReferenceText;
            #endregion
        }

        /// <summary>
        /// Überprüft anhand des Dokumententyps, ob die übergebene xml-Struktur in den Kopfdaten gültig ist.
        /// </summary>
        /// <param name="XmlStructure">BELRAVEL-XmlKopfdatenstruktur</param>
        /// <returns>Boolean</returns>
        public static bool IsValid(string XmlStructure)
        {
            // Any failure is caught and reported as invalid: malformed XML, a missing
            // belravelDocument node, a missing Major attribute or a non-numeric Major. For
            // example, Major "2" passes, Major "1" fails, and an empty string fails because
            // LoadXml throws.
            try
            {
                XmlDocument xmlStructure = new XmlDocument();
                xmlStructure.LoadXml(XmlStructure);

                XmlNode root = xmlStructure.GetRoot();
                XmlNode belravelDocument = root.GetChildNode("belravelDocument");

                if (Convert.ToInt32(belravelDocument.Attributes["Major"].InnerText) >= 2)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Fügt ein neues HistoryEntry hinzu
        /// </summary>
        /// <param name="Source">Objekt der Quelle</param>
        /// <param name="Area">Kopfbereich</param>
        /// <param name="TargetElementString">Elementname</param>
        /// <param name="Action">Änderung/Löschung/etc.</param>
        /// <param name="OldValue">Alter Wert</param>
        /// <param name="NewValue">Neuer Wert</param>
        /// <param name="TargetElementIdentifier">Identifier des Parent-Elements</param>
        private static belravelHistoryEntry AddHistoryEntry(belravelHistorySource Source, belravelHistoryArea Area, string TargetElementString, belravelHistoryAction Action, object OldValue, object NewValue, string TargetElementIdentifier)
        {
            // Stamps the entry with the current local time from DateTime.Now; the other overload
            // takes an explicit date.
            return AddHistoryEntry(Source, Area, TargetElementString, Action, DateTime.Now, OldValue, NewValue, TargetElementIdentifier);
        }
        /// <summary>
        /// Fügt ein neues HistoryEntry hinzu
        /// </summary>
        /// <param name="Source">Objekt der Quelle</param>
        /// <param name="Area">Kopfbereich</param>
        /// <param name="TargetElementString">Elementname</param>
        /// <param name="Action">Änderung/Löschung/etc.</param>
        /// <param name="Dt">Datum der Durchführung</param>
        /// <param name="OldValue">Alter Wert</param>
        /// <param name="NewValue">Neuer Wert</param>
        /// <param name="TargetElementIdentifier">Identifier des Parent-Elements</param>
        private static belravelHistoryEntry AddHistoryEntry(belravelHistorySource Source, belravelHistoryArea Area, string TargetElementString, belravelHistoryAction Action, DateTime Dt, object OldValue, object NewValue, string TargetElementIdentifier)
        {
            // Creator is the Windows user name without the domain, taken from Username. Modified
            // and Modifier are not set, and the entry is only returned, not added to any document.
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
        /// Ermittelt anhand der übergebenen Struktur mögliche Änderungen/Löschungen und schreibt diese in die HistoryData.
        /// </summary>
        public static BindingList<belravelHistoryEntry> WriteHistory(belravelDocument Document)
        {
            belravelHistoryData newHistoryData = new belravelHistoryData();

            // Builds a new list of entries from the document's change tracking. The document
            // itself, including its existing HistoryData, is not modified here.
            BindingList<belravelHistoryEntry> entries = new BindingList<belravelHistoryEntry>();

            #region HeaderTextDataHistory
            foreach (belravelText textEntry in Document.Head.HeaderTextData.Texts)
            {
                foreach (belravelTextTranslation translationEntry in textEntry.TextTranslations)
                {
                    // Unchanged translations produce nothing. Added records only the new value and
                    // Deleted only the old one, while Modified pairs the oldest ValueHistory entry
                    // by Date with the current value, so several edits collapse into a single
                    // entry.
                    if (translationEntry.Context.State != belravelObjectStates.Unchanged)
                    {
                        belravelHistoryAction actiontype = belravelHistoryAction.Changed;
                        object oldvalue = null;
                        object newvalue = null;

                        switch (translationEntry.Context.State)
                        {
                            case belravelObjectStates.Added:
                                actiontype = belravelHistoryAction.Created;
                                newvalue = translationEntry.Value;
                                break;
                            case belravelObjectStates.Deleted:
                                actiontype = belravelHistoryAction.Deleted;
                                oldvalue = translationEntry.Value;
                                break;
                            case belravelObjectStates.Modified:
                                actiontype = belravelHistoryAction.Changed;
                                oldvalue = translationEntry.ValueHistory.OrderBy(s => s.Date).FirstOrDefault().Value;
                                newvalue = translationEntry.Value;
                                break;
                        }

                        // The identifier joins text ID and language as "ID:language", for example
                        // "T1:de", so each translation of a text is identified separately.
                        entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Texts,
                            "Value", actiontype, oldvalue, newvalue, textEntry.ID + ":" + translationEntry.LanguageIsoCode));
                    }
                }
            }
            #endregion
            #region ProjectHistory
            // Project fields are judged by their history lists, not by their state. Any recorded
            // change yields one Changed entry from the oldest value by Date to the current value;
            // with history values X (earlier) and Y (later) and current value Z, the entry reads X
            // to Z.
            if (Document.Head.Project.ProjectNumberHistory.Count > 0)
            {
                entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Project,
                        "Number", belravelHistoryAction.Changed, Document.Head.Project.ProjectNumberHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Document.Head.Project.ProjectNumber, null));
            }
            if (Document.Head.Project.ProjectNameHistory.Count > 0)
            {
                entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Project,
                        "Name", belravelHistoryAction.Changed, Document.Head.Project.ProjectNameHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Document.Head.Project.ProjectName, null));
            }
            if (Document.Head.Project.ValidUntilHistory.Count > 0)
            {
                entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Project,
                        "ValidUntil", belravelHistoryAction.Changed, Document.Head.Project.ValidUntilHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Document.Head.Project.ValidUntil, null));
            }

            if (Document.Head.Project.NotesHistory.Count > 0)
            {
                entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Project,
                        "Notes", belravelHistoryAction.Changed, Document.Head.Project.NotesHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Document.Head.Project.Notes, null));
            }
            #endregion
            #region Finance
            // Finance changes are logged under the Project area and, like project fields, carry no
            // element identifier.
            if (Document.Head.Finance.CurrencyHistory.Count > 0)
            {
                entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Project,
                        "Currency", belravelHistoryAction.Changed, Document.Head.Finance.CurrencyHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Document.Head.Finance.Currency, null));
            }
            if (Document.Head.Finance.VATHistory.Count > 0)
            {
                entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Project,
                        "VAT", belravelHistoryAction.Changed, Document.Head.Finance.VATHistory.OrderBy(s => s.Date).FirstOrDefault().Value, Document.Head.Finance.VAT, null));
            }
            #endregion
            #region PhaseHistory
            foreach (belravelPhase phase in Document.Head.PhasesData.Phases)
            {
                // An added phase yields one Created entry identified by its HashID, and a deleted
                // phase one Deleted entry identified by GetDescription(). A modified phase yields
                // one Changed entry per field whose history list is non-empty.
                switch(phase.Context.State)
                {
                    case belravelObjectStates.Added:
                            entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Phase,
                            "PhaseObject", belravelHistoryAction.Created, null, phase.Name, phase.PhaseHashID));
                        break;
                    case belravelObjectStates.Deleted:
                            entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Phase,
                            "PhaseObject", belravelHistoryAction.Deleted, phase.Name, null, phase.GetDescription()));
                        break;
                    case belravelObjectStates.Modified:
                        if (phase.NameHistory.Count > 0)
                                entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Phase,
                            "Name", belravelHistoryAction.Changed, phase.NameHistory.OrderBy(s => s.Date).FirstOrDefault().Value, phase.Name, phase.PhaseHashID));
                        
                        if (phase.DescriptionHistory.Count > 0)
                                entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Phase,
                            "Description", belravelHistoryAction.Changed, phase.DescriptionHistory.OrderBy(s => s.Date).FirstOrDefault().Value, phase.Description, phase.PhaseHashID));
                        
                        if (phase.FromHistory.Count > 0)
                                entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Phase,
                            "From", belravelHistoryAction.Changed, phase.FromHistory.OrderBy(s => s.Date).FirstOrDefault().Value, phase.From, phase.PhaseHashID));
                        
                        if (phase.ToHistory.Count > 0)
                                entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Phase,
                            "To", belravelHistoryAction.Changed, phase.ToHistory.OrderBy(s => s.Date).FirstOrDefault().Value, phase.To, phase.PhaseHashID));
                        
                        if (phase.QuantityHistory.Count > 0)
                            entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Phase,
                          "Quantity", belravelHistoryAction.Changed, phase.QuantityHistory.OrderBy(s => s.Date).FirstOrDefault().Value, phase.Quantity, phase.PhaseHashID));

                        if (phase.QuantityUnitHistory.Count > 0)
                                entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Phase,
                            "QuantityUnit", belravelHistoryAction.Changed, phase.QuantityUnitHistory.OrderBy(s => s.Date).FirstOrDefault().Value, phase.QuantityUnit, phase.PhaseHashID));
                        
                        if (phase.DeliveryHistory.Count > 0)
                                entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Phase,
                            "Delivery", belravelHistoryAction.Changed, phase.DeliveryHistory.OrderBy(s => s.Date).FirstOrDefault().Value, phase.Delivery, phase.PhaseHashID));
                        
                        if (phase.LoadingHistory.Count > 0 )
                                entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Phase,
                            "Loading", belravelHistoryAction.Changed, phase.LoadingHistory.OrderBy(s => s.Date).FirstOrDefault().Value, phase.Loading, phase.PhaseHashID));
                        break;
                }
            }
            #endregion
            #region AddressHistory
            // Addresses use the same three-way scheme. Name1 is the value for Created and Deleted
            // entries, and AddressHashID identifies modified fields.
            foreach (belravelAddress address in Document.Head.AddressData.Addresses)
            {
                switch(address.Context.State)
                {
                    case belravelObjectStates.Added:
                            entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Address,
                            "AddressObject", belravelHistoryAction.Created, null, address.Name1, address.AddressHashID));
                        break;
                    case belravelObjectStates.Deleted:
                            entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Address,
                            "AddressObject", belravelHistoryAction.Deleted, address.Name1, null, address.GetDescription()));
                        break;
                    case belravelObjectStates.Modified:
                        if (address.AddressNumberHistory.Count > 0)
                            entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Address,
                            "AddressNumber", belravelHistoryAction.Changed, address.AddressNumberHistory.OrderBy(s => s.Date).FirstOrDefault().Value, address.AddressNumber, address.AddressHashID));
                        if (address.Name1History.Count > 0)
                                entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Address,
                            "Name1", belravelHistoryAction.Changed, address.Name1History.OrderBy(s => s.Date).FirstOrDefault().Value, address.Name1, address.AddressHashID));
                        
                        if (address.Name2History.Count > 0)
                                entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Address,
                            "Name2", belravelHistoryAction.Changed, address.Name2History.OrderBy(s => s.Date).FirstOrDefault().Value, address.Name2, address.AddressHashID));
                        
                        if (address.TypeHistory.Count > 0)
                                entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Address,
                            "Type", belravelHistoryAction.Changed, address.TypeHistory.OrderBy(s => s.Date).FirstOrDefault().Value, address.Type, address.AddressHashID));
                        
                        if (address.StreetHistory.Count > 0)
                                entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Address,
                            "Street", belravelHistoryAction.Changed, address.StreetHistory.OrderBy(s => s.Date).FirstOrDefault().Value, address.Street, address.AddressHashID));
                        
                        if (address.StreetNoHistory.Count > 0)
                                entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Address,
                            "StreetNo", belravelHistoryAction.Changed, address.StreetNoHistory.OrderBy(s => s.Date).FirstOrDefault().Value, address.StreetNo, address.AddressHashID));
                        
                        if (address.PostalCodeHistory.Count > 0)
                                entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Address,
                            "PostalCode", belravelHistoryAction.Changed, address.PostalCodeHistory.OrderBy(s => s.Date).FirstOrDefault().Value, address.PostalCode, address.AddressHashID));
                        
                        if (address.LocationHistory.Count > 0)
                                entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Address,
                            "Location", belravelHistoryAction.Changed, address.LocationHistory.OrderBy(s => s.Date).FirstOrDefault().Value, address.Location, address.AddressHashID));
                        
                        if (address.PostalCodePOBoxHistory.Count > 0)
                                entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Address,
                            "PostalCodePOBox", belravelHistoryAction.Changed, address.PostalCodePOBoxHistory.OrderBy(s => s.Date).FirstOrDefault().Value, address.PostalCodePOBox, address.AddressHashID));
                        
                        if (address.POBoxHistory.Count > 0)
                                entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Address,
                            "POBox", belravelHistoryAction.Changed, address.POBoxHistory.OrderBy(s => s.Date).FirstOrDefault().Value, address.POBox, address.AddressHashID));
                        
                        if (address.CountyCodeHistory.Count > 0)
                                entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Address,
                            "CountyCode", belravelHistoryAction.Changed, address.CountyCodeHistory.OrderBy(s => s.Date).FirstOrDefault().Value, address.CountyCode, address.AddressHashID));
                        
                        if (address.CountryCodeHistory.Count > 0)
                                entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.Address,
                            "CountryCode", belravelHistoryAction.Changed, address.CountryCodeHistory.OrderBy(s => s.Date).FirstOrDefault().Value, address.CountryCode, address.AddressHashID));
                        
                        break;
                }

                // Contacts are checked for every address whatever the address's own state, so a
                // change inside an unchanged address is still recorded.
                foreach (belravelContact contact in address.Contacts)
                {
                    switch(contact.Context.State)
                    {
                        case belravelObjectStates.Added:
                            // An added contact is logged only if it has a title, first name or
                            // last name, so empty placeholder contacts do not create history.
                            if (!string.IsNullOrEmpty(contact.Title)
                                    || !string.IsNullOrEmpty(contact.Firstname)
                                    || !string.IsNullOrEmpty(contact.Lastname))
                            {
                                   entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.AddressContact,
                                        "ContactObject", belravelHistoryAction.Created, null, contact.GetName(), contact.ContactHashID));
                            }
                            break;
                        case belravelObjectStates.Deleted:
                                    entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.AddressContact,
                                       "ContactObject", belravelHistoryAction.Deleted, contact.GetName(), null, contact.GetDescription()));
                            break;
                        case belravelObjectStates.Modified:

                            if (contact.TypeHistory.Count > 0)
                                    entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.AddressContact,
                                        "Type", belravelHistoryAction.Changed, contact.TypeHistory.OrderBy(s => s.Date).FirstOrDefault().Value, contact.Type, contact.ContactHashID));
                            
                            if (contact.TitleHistory.Count > 0)
                                    entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.AddressContact,
                                        "Title", belravelHistoryAction.Changed, contact.TitleHistory.OrderBy(s => s.Date).FirstOrDefault().Value, contact.Title, contact.ContactHashID));
                            
                            if (contact.PrintTitleHistory.Count > 0)
                                    entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.AddressContact,
                                        "PrintTitle", belravelHistoryAction.Changed, contact.PrintTitleHistory.OrderBy(s => s.Date).FirstOrDefault().Value, contact.PrintTitle, contact.ContactHashID));
                            
                            if (contact.FirstnameHistory.Count > 0)
                                    entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.AddressContact,
                                        "Firstname", belravelHistoryAction.Changed, contact.FirstnameHistory.OrderBy(s => s.Date).FirstOrDefault().Value, contact.Firstname, contact.ContactHashID));
                            
                            if (contact.LastnameHistory.Count > 0)
                                    entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.AddressContact,
                                        "Lastname", belravelHistoryAction.Changed, contact.LastnameHistory.OrderBy(s => s.Date).FirstOrDefault().Value, contact.Lastname, contact.ContactHashID));
                            break;
                    }

                    foreach (belravelCommunication communication in contact.Communications)
                    {
                        // Only the four communication types mapped here produce history. For any
                        // other type the label stays empty and the communication is ignored.
                        string type = "";
                        switch (communication.Type)
                        {
                            case belravelComTypes.EMA:
                                type = "Email";
                                break;
                            case belravelComTypes.FAX:
                                type = "Fax";
                                break;
                            case belravelComTypes.MOB:
                                type = "Mobile";
                                break;
                            case belravelComTypes.TEL:
                                type = "Phone";
                                break;
                        }

                        if (!string.IsNullOrEmpty(type))
                        {
                            switch(communication.Context.State)
                            {
                                // Added and Deleted communications are both logged as Changed,
                                // with null as the old or the new value, under the contact's
                                // HashID.
                                case belravelObjectStates.Added:
                                    entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.AddressContact, type,
                                        belravelHistoryAction.Changed, null, communication.Value, contact.ContactHashID));
                                    break;
                                case belravelObjectStates.Deleted:
                                    entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.AddressContact, type,
                                        belravelHistoryAction.Changed, communication.Value, null, contact.ContactHashID));
                                    break;
                                case belravelObjectStates.Modified:
                                    if (communication.ValueHistory.Count > 0)
                                            entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.AddressContact, type,
                                                belravelHistoryAction.Changed, communication.ValueHistory.OrderBy(s => s.Date).FirstOrDefault().Value, communication.Value, contact.ContactHashID));
                                    break;
                            }
                        }
                    }
                }
            }
            #endregion
           #region VendorCommunicationHistory
            {
                belravelVendorCommunicationData vcd = Document.Head.VendorCommunicationData;

                if (vcd.OrderNumberHistory.Count > 0)
                    entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.VendorCommunication,
                            "OrderNumber", belravelHistoryAction.Changed, vcd.OrderNumberHistory.OrderBy(s => s.Date).FirstOrDefault().Value, vcd.OrderNumber, null));
                
                if (vcd.DocumentTypeHistory.Count > 0)
                        entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.VendorCommunication,
                            "DocumentType", belravelHistoryAction.Changed, vcd.DocumentTypeHistory.OrderBy(s => s.Date).FirstOrDefault().Value, vcd.DocumentType, null));
                
                if (vcd.DeliveryDateHistory.Count > 0)
                        entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.VendorCommunication,
                            "DeliveryDate", belravelHistoryAction.Changed, vcd.DeliveryDateHistory.OrderBy(s => s.Date).FirstOrDefault().Value, vcd.DeliveryDate, null));

                // Alle HistoryEntries des Typs History
                IEnumerable<belravelHistoryEntry> historyEntries = Document.Head.HistoryData.HistoryEntries.Where(s => s.Context.State == belravelObjectStates.Modified);

                // Only existing history entries marked Modified are checked. An edited comment
                // yields a Changed entry identified by that entry's Identifier.
                foreach (belravelHistoryEntry entry in historyEntries)
                {
                    if (entry.CommentHistory.Count > 0)
                            entries.Add(AddHistoryEntry(belravelHistorySource.Header, belravelHistoryArea.History,
                            "Comment", belravelHistoryAction.Changed, entry.CommentHistory.OrderBy(s => s.Date).FirstOrDefault().Value, entry.Comment, entry.Identifier.ToString()));
                }

                // Entries come in the order built above: texts, project, finance, phases,
                // addresses with their contacts and communications, vendor communication data,
                // then history comments.
                return entries;
            }
            #endregion
        }

        /// <summary>
        /// Retourniert den String zur Übergabe an die Dokumenteigenschaften
        /// </summary>
        /// <param name="objValue"></param>
        /// <returns></returns>
        public static string GetValueContextString(object objValue)
        {
            // Builds "type|value", adding the enum type's assembly-qualified name after "=" when
            // needed. For example, 42 gives "int|42", 1.5m gives "dec|1.5" and "abc" gives
            // "str|abc". A null argument fails at GetType, and the catch returns null.
            try
            {
                string strType = "";
                string strTypeObj = "";
                string strValue = "";

                // The switch tests the lower-cased CLR type name, so an int arrives as "int32".
                switch (objValue.GetType().Name.ToLower())
                {
                    case "datetime":
                        // Dates are converted to UTC and written with the invariant culture,
                        // losing fractions of a second. GetValueContextObject parses them back
                        // with AssumeUniversal.
                        strValue = ((DateTime)objValue).ToUniversalTime().ToString(CultureInfo.InvariantCulture);
                        strType = "dt";
                        break;
                    case "integer":
                    case "int32":
                        strValue = objValue.ToString();
                        strType = "int";
                        break;
                    case "decimal":
                        strValue = ((decimal)objValue).ToString(CultureInfo.InvariantCulture.NumberFormat);
                        strType = "dec";
                        break;
                    default:
                        // Enums keep their assembly-qualified type name so the reader can load the
                        // type again. Any other type, such as bool, falls back to ToString and is
                        // read back as a string: true becomes "str|True" and returns as the string
                        // "True".
                        if (objValue.GetType().IsEnum)
                        {
                            strTypeObj = objValue.GetType().AssemblyQualifiedName;
                            // Enum.GetName returns null for a value without a named member, and
                            // the concatenation below then leaves the value part empty.
                            strValue = Enum.GetName(objValue.GetType(), objValue);
                            strType = "enum";
                        }
                        else
                        {
                            strValue = objValue.ToString();
                            strType = "str";
                        }
                        break;
                }

                string retString;
                if (!string.IsNullOrEmpty(strTypeObj))
                {
                    retString = strType + "=" + strTypeObj;
                }
                else
                {
                    retString = strType;
                }

                return retString + "|" + strValue;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Liest aus dem String das Value-Objekt über den Context
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public static object GetValueContextObject(string strValue)
        {
            // Splits at the first '|' only: the text before it is the type tag and everything
            // after it is the value, so a value may itself contain '|'. Without any '|' the index
            // is -1, the tag becomes empty and the whole input comes back as a string.
            try
            {
                // Value und Type abfangen
                int indexOfValueSeparator = strValue.IndexOf('|');
                string strType = strValue.Substring(0, indexOfValueSeparator + 1).TrimEnd('|');
                string strTypeObj = "";
                string strValueConverted = strValue.Remove(0, indexOfValueSeparator + 1);

                // The enum tag holds the type after the first '=', so the '=' signs inside the
                // assembly-qualified name (such as Version= and Culture=) stay part of strTypeObj.
                if (strType.Contains("="))
                {
                    int pos = strType.IndexOf('=');
                    strTypeObj = strType.Remove(0, pos + 1);
                    strType = strType.Substring(0, pos);
                }

                switch (strType)
                {
                    case "dt":
                        return DateTime.Parse(strValueConverted, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
                    case "int":
                        // Int32.Parse uses the current culture here, unlike the dt and dec
                        // branches, which use the invariant culture.
                        return Int32.Parse(strValueConverted);
                    case "dec":
                        return Decimal.Parse(strValueConverted, CultureInfo.InvariantCulture.NumberFormat);
                    case "enum":
                        // If Type.GetType cannot load the named type it returns null; Enum.Parse
                        // then throws, and the catch returns null.
                        Type enumType = Type.GetType(strTypeObj);
                        return Enum.Parse(enumType, strValueConverted);
                    case "str":
                    default:
                        // Unknown tags, including an empty one, fall back to returning the value
                        // text unchanged.
                        return strValueConverted;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Liest die Preise und Nachlässe aller Produkte des aktuellen Warenkorbs aus.
        /// </summary>
        /// <param name="BELRAVEL">Applikation</param>
        /// <param name="State">Status der erzeugten Objekte</param>
        /// <param name="CalculationId">Kalkulations-ID</param>
        /// <returns>Liste der Produktkalkulationen</returns>
        public static BindingList<ProductCalculation> GetAllProductPrices(OBKServer.Application BELRAVEL, ObjectStates State, int CalculationId)
        {
            // Starts at the current view's top folder. The result is one flat list covering every
            // article at any depth of the basket.
            BindingList<ProductCalculation> retProductCalculations = new BindingList<ProductCalculation>();

            retProductCalculations.AddRange(ParseBasketChildPrices(BELRAVEL.BasketModule.CurrentBasketView.TopFolder, State, CalculationId));

            return retProductCalculations;
        }
        /// <summary>
        /// Walks the children of a basket view item depth-first and returns one ProductCalculation
        /// per article item (BETA, ZUKAUF and KLON). Each item's own result comes before the
        /// results of its descendants.
        /// </summary>
        private static BindingList<ProductCalculation> ParseBasketChildPrices(EAICOM.BasketViewItem item, ObjectStates State, int CalculationId)
        {
            BindingList<ProductCalculation> productCalculations = new BindingList<ProductCalculation>();

            foreach (EAICOM.BasketViewItem childViewItem in (object[])item.Children)
            {
                // Folders, texts and page breaks add nothing themselves, and other item types
                // match no case. The recursion at the end of the loop still runs for every child,
                // whatever its type.
                switch (childViewItem.Type)
                {
                    case EAICOM.ItemType.EAI_BASKETITEM_BETA:
                    case EAICOM.ItemType.EAI_BASKETITEM_ZUKAUF:
                    case EAICOM.ItemType.EAI_BASKETITEM_KLON:
                        EAICOM.ArticleViewItem4 articleViewItem = (EAICOM.ArticleViewItem4)childViewItem;
                        // The price calls on this calculation return the nested price objects that
                        // ExtractSinglePrice, ExtractPercentage and ExtractCurrency unpack. An
                        // unexpected layout throws out of the whole walk.
                        EAICOM.ArticleCalculation4 calculation = (EAICOM.ArticleCalculation4)articleViewItem.GetCalculation(true);

                        ProductCalculation addProductCalculation = new ProductCalculation();
                        addProductCalculation.Context.State = State;

                        addProductCalculation.BelravelInternalId = childViewItem.ItemId;
                        addProductCalculation.CalculationId = CalculationId;

                        // The cast to int drops any fractional part, truncating toward zero, so
                        // 2.5 pieces become a pricing quantity of 2.
                        addProductCalculation.PricingQuantity = (int)articleViewItem.Quantity;

                        addProductCalculation.PositionGrossPrice = ExtractSinglePrice(calculation.GetSalesPrice());
                        addProductCalculation.PositionNetPrice = ExtractSinglePrice(calculation.GetPositionNetPrice());
                        addProductCalculation.PurchaseGrossPrice = ExtractSinglePrice(calculation.GetGrossPurchasePrice());
                        addProductCalculation.PurchaseNetPrice = ExtractSinglePrice(calculation.GetPurchasePrice());
                        addProductCalculation.ValueOfGoods = ExtractSinglePrice(calculation.GetNetPrice2(true));
                        addProductCalculation.Vat = ExtractSinglePrice(calculation.GetVAT2(true));
                        // GetVAT2 supplies both the VAT amount and its percentage. The currency
                        // ISO code is taken from the sales price object.
                        addProductCalculation.VatPercentage = ExtractPercentage(calculation.GetVAT2(true));
                        addProductCalculation.TotalValue = ExtractSinglePrice(calculation.GetGrossPrice2(true));
                        addProductCalculation.CurrencyIso = ExtractCurrency(calculation.GetSalesPrice());

                        // Nachlässe der Positionsberechnung importieren
                        for (int index = 0, count = calculation.NumVendorDiscounts; index < count; index++)
                        {
                            // Vendor discounts are read first, then the article's own discounts
                            // below. Each list numbers its entries from 1, so OrderNo repeats
                            // across the two lists and Type tells them apart.
                            object discount = calculation.GetVendorDiscount(index);
                            decimal percentage = ExtractPercentage(discount);
                            decimal value = ExtractSinglePrice(discount);

                            ProductDiscount importDiscount = new ProductDiscount();
                            importDiscount.Context.State = State;

                            importDiscount.Name = calculation.GetVendorDiscountLabel(index);
                            importDiscount.CalculationId = CalculationId;
                            // Incremental discounts get the Incremental base, and all others get
                            // GrossPrice.
                            if (calculation.IsVendorDiscountIncremental(index))
                            {
                                importDiscount.Base = ProductDiscountBases.Incremental;
                            }
                            else
                            {
                                importDiscount.Base = ProductDiscountBases.GrossPrice;
                            }

                            // A percentage flag of 3 gives Percentage and anything else counts as
                            // Absolute. Header discounts differ: there, neither flag set gives
                            // Unknown.
                            if (IsPercentageSet(discount))
                            {
                                importDiscount.Method = DiscountMethods.Percentage;
                            }
                            else
                            {
                                importDiscount.Method = DiscountMethods.Absolute;
                            }

                            importDiscount.OrderNo = index + 1;
                            importDiscount.BelravelInternalId = childViewItem.ItemId;
                            importDiscount.Type = ProductDiscountTypes.Vendor;
                            importDiscount.ValueAmount = ExtractSinglePrice(discount);
                            importDiscount.ValuePercentage = ExtractPercentage(discount);

                            // The action follows the sign of the amount: -5 becomes Upcharge,
                            // while 5 and 0 both become Discount.
                            if (importDiscount.ValueAmount < 0)
                            {
                                importDiscount.Action = DiscountActions.Upcharge;
                            }
                            else
                            {
                                importDiscount.Action = DiscountActions.Discount;
                            }

                            addProductCalculation.Discounts.Add(importDiscount);
                        }

                        // Nachlässe der Artikelberechnung importieren
                        for (int index = 0, count = calculation.NumDiscounts; index < count; index++)
                        {
                            // Same mapping as the vendor loop, using the article's discount list,
                            // labels and incremental flags, with Type Product.
                            object discount = calculation.GetDiscount(index);
                            decimal percentage = ExtractPercentage(discount);
                            decimal value = ExtractSinglePrice(discount);

                            ProductDiscount importDiscount = new ProductDiscount();
                            importDiscount.Context.State = State;

                            importDiscount.Name = calculation.GetDiscountLabel(index);
                            importDiscount.CalculationId = CalculationId;
                            if (calculation.IsDiscountIncremental(index))
                            {
                                importDiscount.Base = ProductDiscountBases.Incremental;
                            }
                            else
                            {
                                importDiscount.Base = ProductDiscountBases.GrossPrice;
                            }

                            if (IsPercentageSet(discount))
                            {
                                importDiscount.Method = DiscountMethods.Percentage;
                            }
                            else
                            {
                                importDiscount.Method = DiscountMethods.Absolute;
                            }

                            importDiscount.OrderNo = index + 1;
                            importDiscount.BelravelInternalId = childViewItem.ItemId;
                            importDiscount.Type = ProductDiscountTypes.Product;
                            importDiscount.ValueAmount = ExtractSinglePrice(discount);
                            importDiscount.ValuePercentage = ExtractPercentage(discount);

                            if (importDiscount.ValueAmount < 0)
                            {
                                importDiscount.Action = DiscountActions.Upcharge;
                            }
                            else
                            {
                                importDiscount.Action = DiscountActions.Discount;
                            }

                            addProductCalculation.Discounts.Add(importDiscount);
                        }

                        productCalculations.Add(addProductCalculation);
                        break;
                    case EAICOM.ItemType.EAI_BASKETITEM_FOLDER:
                        break;
                    case EAICOM.ItemType.EAI_BASKETITEM_TEXT:
                        break;
                    case EAICOM.ItemType.EAI_BASKETITEM_PAGEBREAK:
                        break;
                }
                // Recursing into every child, articles included, collects prices at any nesting
                // depth and flattens them into this one list.
                productCalculations.AddRange(ParseBasketChildPrices(childViewItem, State, CalculationId));
            }

            return productCalculations;
        }

        /// <summary>
        /// The price object is an object array whose element 3 is shaped as [x, [amount, currency,
        /// ...]], and [3][1][0] is the decimal amount. For element 3 equal to [0, [25.50, "EUR"]]
        /// the result is 25.50; any other layout throws InvalidCastException or
        /// IndexOutOfRangeException to the caller.
        /// </summary>
        public static decimal ExtractSinglePrice(object BelravelObject)
        {
            return (decimal)((object[])((object[])(((object[])BelravelObject)[3]))[1])[0];
        }

        /// <summary>
        /// Reads the string at [3][1][1], next to the amount that ExtractSinglePrice takes, so for
        /// the same example it returns "EUR".
        /// </summary>
        public static string ExtractCurrency(object BelravelPriceObject)
        {
            return (string)((object[])((object[])(((object[])BelravelPriceObject)[3]))[1])[1];
        }

        /// <summary>
        /// Element 2 holds the percentage part in the same shape, and [2][1][0] is the decimal
        /// percentage, for example 10 when element 2 is [3, [10]].
        /// </summary>
        public static decimal ExtractPercentage(object BelravelPriceObject)
        {
            return (decimal)((object[])((object[])(((object[])BelravelPriceObject)[2]))[1])[0];
        }

        public static bool IsPercentageSet(object BelravelPriceObject)
        {
            // The flag at [2][0] must equal 3 for the percentage to count as set.
            // ReadHeaderDiscount applies the same test inline.
            int percentageMethod = (int)((object[])((object[])BelravelPriceObject)[2])[0];
            if (percentageMethod == 3)
            {
                return true;
            }
            return false;
        }



        /// <summary>
        /// Liest Produktdaten aus.
        /// </summary>
        private static BindingList<ProcessFlow.Product> ParseBasketChilds(OBKServer.Application App, ProcessFlow.Product parentProduct, EAICOM.BasketViewItem item, ObjectStates State, int DocumentId)
        {
            // Builds a tree rather than a flat list. Each child becomes a Product, and that
            // child's own children are attached to its ChildProducts by the recursive call at the
            // end.
            BindingList<ProcessFlow.Product> Products = new BindingList<ProcessFlow.Product>();

            // The counter is local to this call, so OrderNo is the 1-based position among siblings
            // and restarts at 1 under every parent.
            int counter = 0;

            foreach (EAICOM.BasketViewItem childViewItem in (object[])item.Children)
            {
                counter++;

                EAICOM.BasketViewItem3 relViewItem = (EAICOM.BasketViewItem3)childViewItem;

                ProcessFlow.Product Product = new ProcessFlow.Product();
                Product.Context.State = State;

                Product.DocumentId = DocumentId;
                Product.BelravelInternalId = childViewItem.ItemId;
                Product.ParentProduct = parentProduct;
                Product.OrderNo = counter;
                Product.PositionNumber = childViewItem.PositionNumber;

                // Folders and groups become Folder, text items become Text and the three article
                // kinds become Product. Other item types, such as page breaks, keep the Product's
                // default type and still appear in the tree.
                switch (childViewItem.Type)
                {
                    case EAICOM.ItemType.EAI_BASKETITEM_FOLDER:
                    case EAICOM.ItemType.EAI_BASKETITEM_GROUP:
                        Product.Type = ProductTypes.Folder;
                        break;
                    case EAICOM.ItemType.EAI_BASKETITEM_TEXT:
                        Product.Type = ProductTypes.Text;
                        break;
                    case EAICOM.ItemType.EAI_BASKETITEM_BETA:
                    case EAICOM.ItemType.EAI_BASKETITEM_ZUKAUF:
                    case EAICOM.ItemType.EAI_BASKETITEM_KLON:
                        Product.Type = ProductTypes.Product;


                        // Only article items are cast to ArticleViewItem4 and given article
                        // number, alternative flag, manufacturer, quantity, series and variant
                        // code.
                        EAICOM.ArticleViewItem4 articleViewItem = (EAICOM.ArticleViewItem4)childViewItem;

                        Product.ArticleNumber = articleViewItem.BaseArticleNumber;
                        Product.IsAlternatePosition = articleViewItem.AlternativePosition;
                        Product.Manufacturer = articleViewItem.ManufacturerId;
                        Product.Quantity = (decimal)articleViewItem.Quantity;
                        Product.Series = articleViewItem.SeriesId;
                        Product.VariantCode = articleViewItem.VariantCode;
                        break;
                    default:
                        break;
                }

                #region Texte auslesen
                // A new article text manager is created for each child from
                // App.BasketModule.Basket, not from the current basket view used elsewhere in this
                // class.
                TextManager2 textManager = (TextManager2)App.BasketModule.Basket.CreateArticleTextManager();

                // alle Texte auslesen
                foreach (object[] row in (object[])textManager.GetTableRows(childViewItem))
                {

                    // ID auslesen
                    string strTextID = row[1].ToString();

                    // When the item reports no text languages, the project's product data
                    // languages are tried first, then the effective ones. Only the first language
                    // found is added, so at most one language is tried for such a text.
                    string[] languages = (string[])textManager.GetTextLanguages(childViewItem, strTextID);

                    // Wenn Produkttextsprachen leer sind, BELRAVEL-Sprachen vom Projekt bzw Applikation belegen
                    // Ansonsten sind nachher die Texte leer.
                    if (languages.Length == 0)
                    {
                        string[] arrLanguages = (string[])App.Locale.GetProductDataLanguages();

                        if (arrLanguages.Length == 0)
                        {
                            arrLanguages = (string[])App.Locale.GetEffectiveProductDataLanguages();
                        }
                        if (arrLanguages.Length > 0)
                        {
                            List<string> lstLanguages = languages.ToList();
                            lstLanguages.Add(arrLanguages[0]);
                            languages = lstLanguages.ToArray();
                        }
                    }

                    // Texte auslesen
                    foreach (string strLanguageIso in languages)
                    {
                        // Only non-empty texts become ProductText entries. The text code is stored
                        // trimmed, while the untrimmed ID is used for the lookups.
                        string strText = textManager.GetText(childViewItem, strTextID, strLanguageIso);

                        if (!strText.Equals(string.Empty))
                        {
                            ProductText addProductText = new ProductText();
                            addProductText.Context.State = State;

                            addProductText.LanguageIsoCode = strLanguageIso;
                            addProductText.Product = Product;
                            addProductText.Text = strText;
                            addProductText.TextCode = strTextID.Trim();

                            Product.ProductTexts.Add(addProductText);
                        }
                    }
                }
                #endregion

                // The recursive call passes this Product as the parent, so each child points to it
                // through ParentProduct and appears in its ChildProducts.
                Product.ChildProducts.AddRange(ParseBasketChilds(App, Product, childViewItem, State, DocumentId));

                Products.Add(Product);
            }

            return Products;
        }
        /// <summary>
        /// Returns the top-level products of the current basket view, each with a null parent.
        /// Nested products are reached through their ChildProducts.
        /// </summary>
        public static BindingList<ProcessFlow.Product> GetAllProducts(OBKServer.Application BELRAVEL, ObjectStates State, int DocumentId)
        {
            BindingList<ProcessFlow.Product> retProducts = new BindingList<ProcessFlow.Product>();

            retProducts.AddRange(ParseBasketChilds(BELRAVEL, null, BELRAVEL.BasketModule.CurrentBasketView.TopFolder, State, DocumentId));

            return retProducts;
        }

    }
}
