using System;

// Notwendig um das .NET Framework in COM Portieren zu können
using Torrilix.Utilities.BRITETEC.BELRAVELCompatibility;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL
{
    public class belravelConvertHeader
    {
        public static bool IsOldHeader(string HeaderXml)
        {
            XMLHandler xml = new XMLHandler(HeaderXml);
            if (xml.GetRoot().ChildNodes[1].Name.Equals("belravelDocFrame"))
            {
                return true;
            }
            return false;
        }

        public static bool IsNewHeader(string HeaderXml)
        {
            XMLHandler xml = new XMLHandler(HeaderXml);
            if (xml.GetRoot().Name.Equals("belravelDocument"))
            {
                return true;
            }
            return false;
        }

        public static belravelDocument UpdateHeader(OBKServer.Application BELRAVEL)
        {

            string HeaderDataText = BELRAVEL.ProjectManager.CurrentProject.ProjectSettings.ExternalReferenceText;
            if (IsOldHeader(HeaderDataText))
            {
                ReadHeader headerReader = new ReadHeader(HeaderDataText);
                BELRAVEL_Header header = headerReader.GetHeader();
                belravelDocument sd=new belravelDocument();

                sd.Head.SetProject(new belravelProject() { ProjectNumber=BELRAVEL.ProjectManager.CurrentProject.ProjectSettings.ProjectNumber,
                    ProjectName=BELRAVEL.ProjectManager.CurrentProject.ProjectSettings.ProjectName,
                    Notes = BELRAVEL.ProjectManager.CurrentProject.ProjectSettings.ProjectDescription
                });

                sd.Head.VendorCommunicationData.DeliveryDate = header.Project.DeliveryDate > DateTime.MinValue ? header.Project.DeliveryDate.Year.ToString() + "-" + Calendar.GetWeekNumber(header.Project.DeliveryDate).ToString() : "";
                sd.Head.VendorCommunicationData.OrderNumber = header.Project.OrderNumber;
                sd.Head.VendorCommunicationData.DocumentType = header.Project.DocumentType;

                foreach (Address headaddress in header.Addresses)
                {
                    belravelAddressTypes atype;
                    switch (headaddress.Type)
                    {
                        case "SO": atype = belravelAddressTypes.SO;
                            break;
                        case "SH": atype = belravelAddressTypes.SH;
                            break;
                        case "EU": atype = belravelAddressTypes.EU;
                            break;
                        default: atype=belravelAddressTypes.SO;
                            break;

                    }
                    belravelAddress add = new belravelAddress() { Type = atype, AddressNumber = headaddress.CustomerNumber, Name1 = headaddress.Name1, Name2 = headaddress.Name2, Street = headaddress.Street, StreetNo = headaddress.StreetNo, PostalCode = headaddress.PostalCode, Location = headaddress.Location, PostalCodePOBox = headaddress.PostalCodePOBox, POBox = headaddress.POBox, CountryCode = headaddress.CountryCode.ToLower() };
                    if (headaddress.Contact != null)
                    {
                        belravelContact cont = add.AddContact(new belravelContact() { Type = belravelContactTypes.SU, Title = headaddress.Contact.Title, Firstname = headaddress.Contact.Firstname, Lastname = headaddress.Contact.Lastname });
                        foreach (Communication coms in headaddress.Contact.Communications)
                        {
                            belravelComTypes ctype;
                            switch (coms.Type)
                            {
                                case "TEL": ctype = belravelComTypes.TEL;
                                    break;
                                case "FAX": ctype = belravelComTypes.FAX;
                                    break;
                                case "MOB": ctype = belravelComTypes.MOB;
                                    break;
                                case "EMA": ctype = belravelComTypes.EMA;
                                    break;
                                default: ctype = belravelComTypes.WWW;
                                    break;
                            }
                            cont.AddCommunication(ctype, coms.Value);
                        }
                    }

                    if (header.Project.DirectDelivery && headaddress.Type.Equals("EU"))
                    {
                        headaddress.Type = "SH";
                        header.Addresses.Add(headaddress);
                    }
                    if (headaddress.Type.Equals("SO") && add.Contacts.Count > 0)
                    {
                        belravelAddress ow = new belravelAddress(belravelAddressTypes.OW);
                        ow.AddContacts(add.Contacts);
                        sd.Head.AddressData.AddAddress(ow);
                    }
                    sd.Head.AddressData.AddAddress(add);
                }
                
                return sd;
            }
            return null;
        }
    }
}
