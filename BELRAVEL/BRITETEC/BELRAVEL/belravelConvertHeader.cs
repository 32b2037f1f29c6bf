/*
 * Converts a project's header XML from an older layout into the current belravelDocument model.
 * IsOldHeader and IsNewHeader tell the layouts apart by the name of the root's second child node.
 * UpdateHeader reads the header text from the current project's settings and, only when it is in
 * the old layout, parses it with the compatibility reader. It then copies project fields, delivery
 * data and every address, together with its contact and communications, into a new document and
 * returns it. For any other header it returns null.
 */
using System;
using OBKServer;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    public class belravelConvertHeader
    {
        /// <summary>
        /// Only the root's second child node (index 1) is checked; the first child plays no part in
        /// the decision.
        /// </summary>
        public static bool IsOldHeader(string HeaderXml)
        {
            XMLHandler xml = new XMLHandler(HeaderXml);
            if (xml.GetRoot().ChildNodes[1].Name.Equals("belravelDocFrame"))
                return true;
            else
                return false;
        }
        public static bool IsNewHeader(string HeaderXml)
        {
            XMLHandler xml = new XMLHandler(HeaderXml);
            if (xml.GetRoot().ChildNodes[1].Name.Equals("belravelDocument"))
                return true;
            else
                return false;
        }
        /// <summary>
        /// Returns null when the header is not in the old layout, including when it is already new,
        /// so callers must handle null.
        /// </summary>
        public static belravelDocument UpdateHeader(Application BELRAVEL)
        {
            string headerXml = BELRAVEL.ProjectManager.CurrentProject.ProjectSettings.ExternalReferenceText;
            if (IsOldHeader(headerXml))
            {
                // The compatibility reader parses the old XML, and its result is the only source
                // of delivery, order and address data; project number, name and notes come from
                // the live project settings instead.
                Torrilix.Utilities.BRITETEC.BELRAVELCompatibility.ReadHeader header = new Torrilix.Utilities.BRITETEC.BELRAVELCompatibility.ReadHeader(headerXml);
                Torrilix.Utilities.BRITETEC.BELRAVELCompatibility.BELRAVEL_Header oldBELRAVEL = header.GetHeader();
                belravelDocument newBELRAVEL = new belravelDocument();
                newBELRAVEL.Head.SetProject(new belravelProject()
                {
                    ProjectNumber = BELRAVEL.ProjectManager.CurrentProject.ProjectSettings.ProjectNumber,
                    ProjectName = BELRAVEL.ProjectManager.CurrentProject.ProjectSettings.ProjectName,
                    Notes = BELRAVEL.ProjectManager.CurrentProject.ProjectSettings.ProjectDescription
                });
                // A date later than DateTime.MinValue becomes the year, a dash and
                // Calendar.GetWeekNumber's result, with no padding; an unset date gives an empty
                // string.
                newBELRAVEL.Head.VendorCommunicationData.DeliveryDate = oldBELRAVEL.Project.DeliveryDate > DateTime.MinValue ? oldBELRAVEL.Project.DeliveryDate.Year + "-" + Calendar.GetWeekNumber(oldBELRAVEL.Project.DeliveryDate) : "";
                newBELRAVEL.Head.VendorCommunicationData.OrderNumber = oldBELRAVEL.Project.OrderNumber;
                newBELRAVEL.Head.VendorCommunicationData.DocumentType = oldBELRAVEL.Project.DocumentType;
                // Count is read on every pass, so addresses appended to the list inside the loop
                // are converted too.
                for (int i = 0; i < oldBELRAVEL.Addresses.Count; i++)
                {
                    Torrilix.Utilities.BRITETEC.BELRAVELCompatibility.Address adr = oldBELRAVEL.Addresses[i];
                    belravelAddressTypes adrType;
                    // Any address type other than SO, SH or EU is treated as SO.
                    switch (adr.Type)
                    {

                        case "SO":
                            adrType = belravelAddressTypes.SO; break;
                        case "SH":
                            adrType = belravelAddressTypes.SH; break;
                        case "EU":
                            adrType = belravelAddressTypes.EU; break;
                        default:
                            adrType = belravelAddressTypes.SO; break;
                    }
                    belravelAddress newAdr = new belravelAddress()
                    {
                        Type = adrType,
                        AddressNumber = adr.CustomerNumber,
                        Name1 = adr.Name1,
                        Name2 = adr.Name2,
                        Street = adr.Street,
                        StreetNo = adr.StreetNo,
                        PostalCode = adr.PostalCode,
                        Location = adr.Location,
                        PostalCodePOBox = adr.PostalCodePOBox,
                        POBox = adr.POBox,
                        CountryCode = adr.CountryCode.ToLower()
                    };
                    if (adr.Contact != null)
                    {
                        // The old header has at most one contact per address, and it is always
                        // converted as type SU.
                        belravelContact newContact = newAdr.AddContact(new belravelContact()
                        {
                            Type = belravelContactTypes.SU,
                            Title = adr.Contact.Title,
                            Firstname = adr.Contact.Firstname,
                            Lastname = adr.Contact.Lastname
                        });
                        foreach (Torrilix.Utilities.BRITETEC.BELRAVELCompatibility.Communication com in adr.Contact.Communications)
                        {
                            belravelComTypes comType;
                            switch (com.Type)
                            {
                                case "TEL":
                                    comType = belravelComTypes.TEL; break;
                                case "FAX":
                                    comType = belravelComTypes.FAX; break;
                                case "MOB":
                                    comType = belravelComTypes.MOB; break;
                                case "EMA":
                                    comType = belravelComTypes.EMA; break;
                                default:
                                    comType = belravelComTypes.WWW; break;
                            }
                            newContact.AddCommunication(comType, com.Value);
                        }
                    }
                    // With direct delivery, an EU address is retyped SH in place and the same
                    // object is appended to the list. Because its type is now SH, it is not
                    // appended again when the loop reaches it, so the loop still ends, and that
                    // later pass converts it as an SH address.
                    if (oldBELRAVEL.Project.DirectDelivery)
                    {
                        if (adr.Type.Equals("EU"))
                        {
                            adr.Type = "SH";
                            oldBELRAVEL.Addresses.Add(adr);
                        }
                    }
                    // For a sold-to address with at least one contact, an extra OW address holding
                    // those contacts is added before the sold-to address itself.
                    if (adr.Type.Equals("SO") && newAdr.Contacts.Count > 0)
                    {
                        belravelAddress invoice = new belravelAddress(belravelAddressTypes.OW);
                        invoice.AddContacts(newAdr.Contacts);
                        newBELRAVEL.Head.AddressData.AddAddress(invoice);

                    }
                    // Every converted address is added, after its OW companion when one was
                    // created.
                    newBELRAVEL.Head.AddressData.AddAddress(newAdr);
                }
                return newBELRAVEL;

            }
            return null;

        }
    }
}
