namespace Torrilix.Utilities.Helper
{
    /// <summary>
    /// Schlüssel und Bezeichnung, z. B. ISO-Code und Name eines Landes oder einer Sprache
    /// </summary>
    public class KeyValueItem
    {
        /// <summary>
        /// Key and Value are set only here and cannot be changed from outside the class.
        /// </summary>
        public KeyValueItem(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; private set; }

        public string Value { get; private set; }
    }
}
