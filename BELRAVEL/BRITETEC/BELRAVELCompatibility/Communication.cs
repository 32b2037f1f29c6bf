/*
 * Holds one legacy communication entry as a type and a value.
 */
using System;

namespace Torrilix.Utilities.BRITETEC.BELRAVELCompatibility
{
  [Obsolete("Do not use! Just for compability with old projects")]
  public class Communication
  {
      public string Type { get; set; }

      public string Value { get; set; }
  }
}
