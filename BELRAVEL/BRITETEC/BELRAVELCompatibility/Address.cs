/*
 * Holds one legacy address with its postal fields and a single contact, which WriteHeader writes
 * as a belravelAddress element.
 */
using System;

namespace Torrilix.Utilities.BRITETEC.BELRAVELCompatibility
{
  [Obsolete("Do not use! Just for compability with old projects")]
  public class Address
  {
    public string Type { get; set; }

    public string CustomerNumber { get; set; }

    public string Name1 { get; set; }

    public string Name2 { get; set; }

    public string Street { get; set; }

    public string StreetNo { get; set; }

    public string CountryCode { get; set; }

    public string PostalCode { get; set; }

    public string Location { get; set; }

    public string PostalCodePOBox { get; set; }

    public string POBox { get; set; }

    public Contact Contact { get; set; }


      /// <summary>
      /// Creating the Contact here lets WriteHeader read address.Contact fields without a null
      /// check.
      /// </summary>
      public Address()
      {
        Contact = new Contact();
      }
  }
}
