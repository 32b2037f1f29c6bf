using System;
using System.Collections.Generic;
using System.Xml;

namespace Torrilix.Utilities.BRITETEC.BELRAVELCompatibility
{
  /// <summary>
  /// This reads an XML header into BELRAVEL_Header. Values that fail to read are skipped instead of
  /// stopping the read.
  /// </summary>
  [Obsolete("Do not use! Just for compability with old projects")]
  public class ReadHeader
  {
    private XMLHandler handler;
    private BELRAVEL_Header belravelHeader;

    public ReadHeader(string HeaderXml)
    {
      handler = new XMLHandler(HeaderXml);
      // The header is created once. Each GetHeader call replaces its Project and Addresses on this
      // same instance.
      belravelHeader = new BELRAVEL_Header();
    }

    private void ReadProjectInformation()
    {
      XmlNode projectChildNode = handler.GetNode("belravelProject");

      belravelHeader.Project = new Project();
      Project project = belravelHeader.Project;

      // Einzelne Werte aus XML in <project> auslesen, bei Fehler keine Zuweisung
      try { project.DeliveryDate = Conversion.YearAndWeekToDateTime((handler.GetChildNodeValue(projectChildNode, "vDeliveryDate"))); }
      catch (Exception) { }
      // Any integer counts, and only 0 gives false, e.g. "1" and "2" both give true. Non-numeric
      // text throws, and the property keeps its default.
      try { project.DirectDelivery = Convert.ToBoolean(Convert.ToInt32(handler.GetChildNodeValue(projectChildNode, "vDirectDelivery"))); }
      catch (Exception) { }
      // DocumentType is taken from the vDistChanel element.
      try { project.DocumentType = handler.GetChildNodeValue(projectChildNode, "vDistChanel"); }
      catch (Exception) { }
      try { project.IndividualAddress2 = Convert.ToBoolean(Convert.ToInt32(handler.GetChildNodeValue(projectChildNode, "vIndivAddress2"))); }
      catch (Exception) { }
      try { project.IndividualAddress3 = Convert.ToBoolean(Convert.ToInt32(handler.GetChildNodeValue(projectChildNode, "vIndivAddress3"))); }
      catch (Exception) { }
      try { project.OrderNumber = handler.GetChildNodeValue(projectChildNode, "vOrderNumber"); }
      catch (Exception) { }
      try { project.MyCRMProjectID = handler.GetChildNodeValue(projectChildNode, "vMycrmProjectID"); }
      catch (Exception) { }
      // Each field has its own try, so one bad number leaves only that field at its default.
      try { project.QuoteID = Convert.ToInt32(handler.GetChildNodeValue(projectChildNode, "vQuoteID")); }
      catch (Exception) { }
      try { project.RevisionID = Convert.ToInt32(handler.GetChildNodeValue(projectChildNode, "vRevisionID")); }
      catch (Exception) { }
      try { project.RevisionComment = handler.GetChildNodeValue(projectChildNode, "vRevisionComment"); }
      catch (Exception) { }
      try { project.RevisionNo = Convert.ToInt32(handler.GetChildNodeValue(projectChildNode, "vRevisionNo")); }
      catch (Exception) { }
      try { project.Status = Convert.ToInt32(handler.GetChildNodeValue(projectChildNode, "vStatus")); }
      catch (Exception) { }

    }

    private void ReadAddresses()
    {
      // Alle BELRAVEL_Addresses aus XML holen
      XmlNodeList addressNodes = handler.GetNodes("belravelAddress");
      // Lege Liste von Adressen im BELRAVEL_Header an
      belravelHeader.Addresses = new List<Address>();

      // Schleife, die Daten aus XML-Datei in Liste schreibt
      for (int i = 0; i < addressNodes.Count; i++)
      {
        Address address = new Address();

        // Versuche einzelne Variablen aus XML zu holen -> bei fehlerhaften nimm Standardwert
        try { address.CountryCode = handler.GetChildNodeValue(addressNodes[i], "vCountryCode"); }
        catch (Exception) { }
        try { address.CustomerNumber = handler.GetChildNodeValue(addressNodes[i], "vAddressNumber"); }
        catch (Exception) { }
        try { address.Location = handler.GetChildNodeValue(addressNodes[i], "vLocation"); }
        catch (Exception) { }
        try { address.Name1 = handler.GetChildNodeValue(addressNodes[i], "vName1"); }
        catch (Exception) { }
        try { address.Name2 = handler.GetChildNodeValue(addressNodes[i], "vName2"); }
        catch (Exception) { }
        try { address.POBox = handler.GetChildNodeValue(addressNodes[i], "vPOBox"); }
        catch (Exception) { }
        try { address.PostalCode = handler.GetChildNodeValue(addressNodes[i], "vPostalCode"); }
        catch (Exception) { }
        try { address.PostalCodePOBox = handler.GetChildNodeValue(addressNodes[i], "vPostalCodePOBox"); }
        catch (Exception) { }
        try { address.Street = handler.GetChildNodeValue(addressNodes[i], "vStreet"); }
        catch (Exception) { }
        try { address.StreetNo = handler.GetChildNodeValue(addressNodes[i], "vStreetNo"); }
        catch (Exception) { }
        try { address.Type = handler.GetChildNodeValue(addressNodes[i], "vAddressType"); }
        catch (Exception) { }

        // Fehlerabfang wegen Kontaktinformationen, falls diese nicht im XML stehen
        try
        {
          // Kontaktinformationen auslesen
          address.Contact = new Contact();
          // Contact is assigned before the node lookup. If the contact element is missing or
          // fails, the address still gets an empty Contact.
          Contact contact = address.Contact;

          XmlNode contactSubNode = handler.GetChildNode(addressNodes[i], "belravelContact");

          try { contact.Type = handler.GetChildNodeValue(contactSubNode, "vContactType"); }
          catch (Exception) { }
          try { contact.Firstname = handler.GetChildNodeValue(contactSubNode, "vFirstName"); }
          catch (Exception) { }
          try { contact.Lastname = handler.GetChildNodeValue(contactSubNode, "vLastName"); }
          catch (Exception) { }
          try { contact.Title = handler.GetChildNodeValue(contactSubNode, "vTitle"); }
          catch (Exception) { }

          // Kommunikationsinformationen auslesen
          List<XmlNode> comNodes = handler.GetChildNodes(contactSubNode, "hdrCom");
          contact.Communications = new List<Communication>();
          // These reads have no try of their own. A failure stops the loop, and the communications
          // read so far stay.
          foreach (XmlNode comNode in comNodes)
          {
            Communication com = new Communication();
            com.Type = handler.GetChildNodeValue(comNode, "vComType");
            com.Value = handler.GetChildNodeValue(comNode, "vComValue");

            contact.Communications.Add(com);
          }
        }
        catch (Exception)
        { }

        // The address is added even when every field failed, so the list keeps one entry per
        // address node.
        belravelHeader.Addresses.Add(address);
      }
    }

    public BELRAVEL_Header GetHeader()
    {
      // Project information is read before addresses. A second call reads the XML again and
      // replaces both on the same header.
      ReadProjectInformation();
      ReadAddresses();

      return belravelHeader;
    }
  }
}
