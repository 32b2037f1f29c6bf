using System.Security.Cryptography;
using System.Text;

namespace Torrilix.Utilities
{
    /// <summary>
    /// Hashfunktionen für die HashIDs der BELRAVEL-Objekte
    /// </summary>
    public static class Encryption
    {
        /// <summary>
        /// Unterstützte Hashverfahren
        /// </summary>
        public enum HashType
        {
            MD5,
            SHA1
        }

        /// <summary>
        /// Liefert den Hashwert der UTF-8-Bytes von value als hexadezimale Zeichenkette in Kleinbuchstaben (MD5: 32, SHA1: 40 Zeichen).
        /// </summary>
        public static string GetHash(string value, HashType type)
        {
            // Any type other than MD5 selects SHA1.
            using (HashAlgorithm algorithm = type == HashType.MD5 ? (HashAlgorithm)MD5.Create() : SHA1.Create())
            {
                StringBuilder hash = new StringBuilder();
                // A null value throws ArgumentNullException in GetBytes.
                foreach (byte b in algorithm.ComputeHash(Encoding.UTF8.GetBytes(value)))
                {
                    // "x2" keeps the leading zero, so each byte gives exactly two lowercase
                    // digits, e.g. 0x0A becomes "0a".
                    hash.Append(b.ToString("x2"));
                }
                return hash.ToString();
            }
        }
    }
}
