/*
 * Holds the legacy project fields that WriteHeader turns into the belravelProject element.
 */
using System;

namespace Torrilix.Utilities.BRITETEC.BELRAVELCompatibility
{
  [Obsolete("Do not use! Just for compability with old projects")]
  public class Project
  {
      public string OrderNumber { get; set; }

      public DateTime DeliveryDate { get; set; }


      public string DocumentType { get; set; }


      public bool IndividualAddress2 { get; set; }

      public bool IndividualAddress3 { get; set; }

      public bool DirectDelivery { get; set; }

      public string MyCRMProjectID { get; set; }

      /// <summary>
      /// WriteHeader writes an empty element when this is zero or negative, and does the same for
      /// RevisionID and RevisionNo.
      /// </summary>
      public int QuoteID { get; set; }

      public int RevisionID { get; set; }

      public string RevisionComment { get; set; }

      public int RevisionNo { get; set; }

      public int Status { get; set; }

      /// <summary>
      /// Constructor
      /// </summary>
      public Project()
      {
          // MinValue stands for "no delivery date"; WriteHeader then writes an empty
          // vDeliveryDate.
          DeliveryDate = DateTime.MinValue;
      }
  }
}
