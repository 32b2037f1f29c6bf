/*
 * Chooses a configuration article number for a vendor article from a semicolon-separated price
 * list CSV. It matches the selected configuration options against each row's pipe-separated option
 * IDs, and returns the default number when no row matches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Torrilix.Utilities.BRITETEC.BELRAVEL;
using Torrilix.Utilities.Helper;

namespace Torrilix.Utilities.OEX
{
    public static class AlnoraHelper {
        #region Alnora Zusatz Price List

        /// <summary>
        /// Rows are taken in file order; the first whose column 0 equals the vendor article number
        /// and whose every ID in column 3 is in the configuration list wins, returning column 5 and
        /// setting prinPropertyCount to the ID count. Without the file or a match, the default and
        /// 0 are returned.
        /// </summary>
        public static string GetConfigurationArticleNo(string vVendorArticleNo, string defaultConfigurationArticleNo,
                                                       List<SimpleArticleConfiguration> lstConfiguration,
                                                       out int prinPropertyCount) {
            if (File.Exists("C:\\EasternGraphics\\torrilix\\basics\\1\\price_list_article.csv")) {
                using (var streamReader = new StreamReader("C:\\EasternGraphics\\torrilix\\basics\\1\\price_list_article.csv")) {
                    // Lines are read lazily, so the enumeration must finish inside the using block
                    // while the reader is still open.
                    var lstLines = ReadCsvFile(streamReader, ";");
                    var lstReadLines = lstLines.Where(line => line[0].Equals(vVendorArticleNo))
                        .Select(line => new { ConfigArticleString = line[3], ConfigArticleNo = line[5] });
                    foreach (var line in lstReadLines) {
                        if (line == null) continue;
                        var arrConfig = line.ConfigArticleString != null ? line.ConfigArticleString.Split('|') : new string[0];
                        if (!arrConfig.Any(confId => !ConfigurationListContainsId(lstConfiguration, confId))) {
                            prinPropertyCount = arrConfig.Count();
                            return line.ConfigArticleNo;
                        }
                    }
                }
            }
            prinPropertyCount = 0;
            return defaultConfigurationArticleNo;
        }

        private static IEnumerable<string[]> ReadCsvFile(StreamReader reader, string delimiter) {
            while (!reader.EndOfStream) {
                var line = reader.ReadLine();
                if (line != null) yield return line.Split(delimiter.ToCharArray());
            }
        }

        private static bool ConfigurationListContainsId(List<SimpleArticleConfiguration> configurationList,
                                                        string configurationId) {
            foreach (var configuration in configurationList) {
                // An ID matches either OptionID.ValueID or ClassID.OptionID.ValueID, exactly and
                // case-sensitively: with class C, option O1 and value V2, both "O1.V2" and
                // "C.O1.V2" match.
                var confId = new StringBuilder(configuration.OptionID).Append(".").Append(configuration.ValueID).ToString();
                if (confId.Equals(configurationId) || (configuration.ClassID + "." + confId).Equals(configurationId)) {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
