using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Torrilix.Utilities.Helper
{
    /// <summary>
    /// Umwandlung der BELRAVEL-Kopfdaten für ExternalReferenceText im Hostprojekt, das nur ANSI-Text unverändert speichert
    /// </summary>
    /// <remarks>
    /// Jedes Zeichen ab U+0080 wird als hexadezimale XML-Zeichenreferenz "&amp;#xFC;" geschrieben (Zeichen außerhalb der BMP als ein Codepunkt),
    /// das Ergebnis besteht also nur aus ASCII-Zeichen. Es ist selbst gültiges XML mit demselben Inhalt: auch Code, der nicht dekodiert
    /// (die 3.5-Ausgabe von belravelStructure, belravelConvertHeader, IsValid), liest es mit LoadXml richtig.
    /// DecodeNonAsciiChars wandelt nur Referenzen dieser Form ab U+0080 zurück. In Text und Attributen von XML, das ein XmlWriter
    /// geschrieben hat, steht "&amp;#x" nur als echte Zeichenreferenz (ein "&amp;" im Text wird zu "&amp;amp;"); sie zurückzuwandeln ändert den
    /// Inhalt nicht. Referenzen unter U+0080 (z. B. "&amp;#xA;" in Attributen) bleiben stehen. Verändert würden nur Kommentare und
    /// CDATA-Abschnitte, in denen eine solche Zeichenfolge wörtlich steht; die Kopfdaten enthalten keine.
    /// </remarks>
    public static class HeaderHelper
    {
        /// <summary>
        /// Matches every hex reference, including those below U+0080 and with either case of hex
        /// digits; the replacement decides what is converted.
        /// </summary>
        private static readonly Regex NonAsciiCharacterReference = new Regex("&#x([0-9A-Fa-f]+);");

        /// <summary>
        /// Ersetzt alle Nicht-ASCII-Zeichen durch XML-Zeichenreferenzen "&amp;#x...;".
        /// </summary>
        public static string EncodeNonAsciiChars(string xml)
        {
            StringBuilder encoded = new StringBuilder(xml.Length);
            for (int i = 0; i < xml.Length; i++)
            {
                if (xml[i] < 0x80)
                {
                    encoded.Append(xml[i]);
                }
                else
                {
                    // ConvertToUtf32 joins a surrogate pair into one code point, e.g. U+1F600
                    // becomes "&#x1F600;" and 'ü' becomes "&#xFC;". A lone surrogate throws
                    // ArgumentException.
                    encoded.Append("&#x").Append(char.ConvertToUtf32(xml, i).ToString("X")).Append(';');
                    if (char.IsHighSurrogate(xml[i]))
                    {
                        // Skips the low surrogate, which is already part of the written code
                        // point.
                        i++;
                    }
                }
            }
            return encoded.ToString();
        }

        /// <summary>
        /// Wandelt die Zeichenreferenzen "&amp;#x...;" ab U+0080 wieder in die Zeichen um.
        /// </summary>
        public static string DecodeNonAsciiChars(string text)
        {
            return NonAsciiCharacterReference.Replace(text, match =>
            {
                int codePoint = Convert.ToInt32(match.Groups[1].Value, 16);
                // References below U+0080, such as "&#xA;", stay as they are. Code points in the
                // surrogate range or above U+10FFFF make ConvertFromUtf32 throw.
                return codePoint < 0x80 ? match.Value : char.ConvertFromUtf32(codePoint);
            });
        }
    }
}
