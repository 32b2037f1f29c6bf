using System.Collections.Generic;

namespace Torrilix.Utilities.OEX
{
    /// <summary>
    /// Zuordnungen zwischen Host und OEX
    /// </summary>
    public static class Mapper
    {
        /// <summary>
        /// Artikeltext-Typ des Hosts (Schlüssel) zu OEX-Texttyp (Wert), in der Reihenfolge der Tabelle
        /// </summary>
        public static Dictionary<string, string> TextTypes { get; } = new Dictionary<string, string>()
        {
            {"01", "ARTS"}, // Article Name
            {"02", "ARTL"}, // Article Long Text
            {"21", "ADAG"}, // Product additional Text
            {"22", "ITEM"}, // Product additional Short Text
            {"31", "ITEM"}, // Product type text
            {"41", "DNOT"}, // Delivery Text
            {"51", "ITEM"}, // Guarantee Text
            {"61", "ITEM"}, // Repair Service Terms
            {"71", "ITEM"}, // Stock conditions
            {"81", "PAYC"} // Payment Condition
        };
    }
}
