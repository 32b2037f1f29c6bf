/*
 * Turns a legacy header into the old XML text format. The constructor stores the header, and each
 * call to GetXML builds a new document through an XMLHandler. GetXML writes a belravelDocFrame
 * root with fixed version attributes, then one belravelProject element, then one belravelAddress
 * element per address. Each address element holds its belravelContact, and each contact holds one
 * hdrCom per communication. ToString returns the same text, so printing the object produces the
 * XML.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Torrilix.Utilities.BRITETEC.BELRAVELCompatibility
{
  /// <summary>
  /// Schreibt den Header in das alte XML-Format
  /// </summary>
  [Obsolete("Do not use! Just for compability with old projects")]
  public class WriteHeader
  {
        /// <summary>
        /// Read only when GetXML runs, so changes made to the header after construction are part of
        /// the output.
        /// </summary>
        private BELRAVEL_Header _header;

        public WriteHeader(BELRAVEL_Header header)
        {
            _header = header;
        }

        /// <summary>
        /// Gibt die XML in das Stringformat aus
      /// </summary>
        public string GetXML()
        {
          // A new handler per call, so repeated calls never add to an earlier document.
          XMLHandler handler = new XMLHandler();

          // Every project and address element hangs under this frame node, as siblings in the
          // order they are written.
          XmlNode frameNode = handler.CreateNode(handler.GetRoot(), "belravelDocFrame");
          // The version attributes are fixed at 1.0.0 and do not depend on the header.
          handler.AddAttribute(frameNode, "aMajor", "1");
          handler.AddAttribute(frameNode, "aMinor", "0");
          handler.AddAttribute(frameNode, "aBuild", "0");

          Project project = _header.Project;

          XmlNode projectNode = handler.CreateNode(frameNode, "belravelProject");
          // Booleans are written as "1" or "0".
          handler.CreateNode(projectNode, "vDirectDelivery", project.DirectDelivery ? "1" : "0");
          handler.CreateNode(projectNode, "vIndivAddress2", project.IndividualAddress2 ? "1" : "0");
          handler.CreateNode(projectNode, "vIndivAddress3", project.IndividualAddress3 ? "1" : "0");
          handler.CreateNode(projectNode, "vOrderNumber", project.OrderNumber);
          // DocumentType is written under the element name vDistChanel.
          handler.CreateNode(projectNode, "vDistChanel", project.DocumentType);
          handler.CreateNode(projectNode, "vMycrmProjectID", project.MyCRMProjectID);
          // A zero or negative QuoteID becomes an empty element, so the element is always present.
          handler.CreateNode(projectNode, "vQuoteID", project.QuoteID > 0 ? project.QuoteID.ToString() : "");
          handler.CreateNode(projectNode, "vRevisionID", project.RevisionID > 0 ? project.RevisionID.ToString() : "");
          handler.CreateNode(projectNode, "vRevisionComment", project.RevisionComment);
          handler.CreateNode(projectNode, "vRevisionNo", project.RevisionNo > 0 ? project.RevisionNo.ToString() : "");
          // Status is always written as its number, including zero.
          handler.CreateNode(projectNode, "vStatus", project.Status.ToString());
          // DeliveryDate is a sentinel check: any value above MinValue counts as set.
          if (project.DeliveryDate > DateTime.MinValue)
          {
            // Writes year and week number with a dash between them; if GetWeekNumber gives 7 for a
            // date in 2021, the text is "2021-7".
            handler.CreateNode(projectNode, "vDeliveryDate", project.DeliveryDate.Year + "-" + Torrilix.Utilities.BRITETEC.Calendar.GetWeekNumber(project.DeliveryDate));
          }
          else
          {
            handler.CreateNode(projectNode, "vDeliveryDate", "");
          }

          List<Address> addresses = _header.Addresses;
          // Addresses are written in list order; an empty list writes no address elements.
          foreach (Address address in addresses)
          {
            XmlNode addressNode = handler.CreateNode(frameNode, "belravelAddress");
            handler.CreateNode(addressNode, "vAddressType", address.Type);
            handler.CreateNode(addressNode, "vAddressNumber", address.CustomerNumber);
            handler.CreateNode(addressNode, "vName1", address.Name1);
            handler.CreateNode(addressNode, "vName2", address.Name2);
            handler.CreateNode(addressNode, "vStreet", address.Street);
            handler.CreateNode(addressNode, "vStreetNo", address.StreetNo);
            handler.CreateNode(addressNode, "vCountryCode", address.CountryCode);
            handler.CreateNode(addressNode, "vPostalCode", address.PostalCode);
            handler.CreateNode(addressNode, "vLocation", address.Location);
            handler.CreateNode(addressNode, "vPostalCodePOBox", address.PostalCodePOBox);
            handler.CreateNode(addressNode, "vPOBox", address.POBox);

            XmlNode contactNode = handler.CreateNode(addressNode, "belravelContact");
            // Needs address.Contact to be non-null; the Address constructor supplies one.
            handler.CreateNode(contactNode, "vContactType", address.Contact.Type);
            handler.CreateNode(contactNode, "vTitle", address.Contact.Title);
            handler.CreateNode(contactNode, "vFirstName", address.Contact.Firstname);
            handler.CreateNode(contactNode, "vLastName", address.Contact.Lastname);

            // Each communication becomes its own hdrCom element under the contact.
            foreach (Communication com in address.Contact.Communications)
            {
              XmlNode comNode = handler.CreateNode(contactNode, "hdrCom");
              handler.CreateNode(comNode, "vComType", com.Type);
              handler.CreateNode(comNode, "vComValue", com.Value);
            }
          }

          // Returns the finished document as a string.
          return handler.GetXml();
        }

        /// <summary>
        /// Rebuilds the whole XML on every call.
        /// </summary>
        public override string ToString()
        {
            return GetXML();
        }
  }
}
