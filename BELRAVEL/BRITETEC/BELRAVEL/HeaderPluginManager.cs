/*
 * Loads localized country and language names from the SQLite file Data\dbconfig.db3 under the
 * install path registered for the "torrilixHeader" plugin, and caches them as code-to-name
 * dictionaries. The display language set by SetLanguage selects rows by DisplayLanguage, falling
 * back to "en" when that language has no rows. SetLanguage drops every cached table so the next
 * read reloads them in the new language. The lookup helpers return the code itself when no name is
 * found, and the item members turn dictionary entries into KeyValueItem arrays.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

using Devart.Data.SQLite;
using Torrilix.Utilities.Helper;

namespace Torrilix.Utilities.BRITETEC.BELRAVEL {

    

    public static class HeaderPluginManager {

        private static string _LangIso = "en";
        private static string LangIso { get { return _LangIso; } set { _LangIso = value; } }

        /// <summary>
        /// Queries the registry through PluginManager on every access; null when the plugin key is
        /// absent.
        /// </summary>
        private static PluginInformation Infos { get { return PluginManager.GetPluginInformation("torrilixHeader"); } }
        public static bool IsExisting { get { if (Infos == null) return false; return true; } }


        /// <summary>
        /// Resets all three caches, including CountryList, which is derived from CountryDic, so
        /// none keeps names in the old language.
        /// </summary>
        public static void SetLanguage(string LangIsoCode) {
            HeaderPluginManager.LangIso = LangIsoCode;
            _CountryDic = null;
            _LanguageDic = null;
            _CountryList = null;
        }

        private static Dictionary<string, string> _CountryDic = null;
        public static Dictionary<string, string> CountryDic {
            get {
                // Built once and reused until SetLanguage clears it; requires IsExisting, since a
                // null Infos makes the Path read throw.
                if ( _CountryDic == null ) {
                    string _Path = Infos.Path;
                    if (!_Path.EndsWith(@"\")) _Path += @"\";
                    SQLiteConnection conn = new SQLiteConnection(new SQLiteConnectionStringBuilder() { { "Data Source", _Path + "Data\\" + "dbconfig.db3" } }.ConnectionString);
                    conn.Open();
                    SQLiteCommand selectCommand = new SQLiteCommand("SELECT Country, Localizedname FROM Countries WHERE DisplayLanguage=:lang ORDER BY LocalizedName ASC", conn);
                    selectCommand.Parameters.AddWithValue("lang", HeaderPluginManager.LangIso);
                    SQLiteDataReader sqlReader = selectCommand.ExecuteReader();

                    _CountryDic = new Dictionary<string, string>();
                    // If the chosen language has no rows, the same command is rerun with "en", so
                    // an unknown code such as "xx" yields English names.
                    if (!sqlReader.HasRows) {
                        sqlReader.Close();
                        selectCommand.Parameters["lang"].Value = "en";
                        sqlReader = selectCommand.ExecuteReader();
                    }
                    while (sqlReader.Read()) {
                        // Add throws on a duplicate Country key; the catch skips it, so the first
                        // row read for a code wins.
                        try {
                            _CountryDic.Add(sqlReader.GetString("Country"), sqlReader.GetString("LocalizedName"));
                        }
                        catch (Exception) { }
                    }
                    conn.Close();
                }

                return _CountryDic;
            }
        }
        public static string GetCountryName(string ISOcode) {
            try {
                // Keys are matched in lower case: "DE" looks up "de". Any exception, such as a
                // missing key or a null code, falls back to returning the code unchanged.
                return CountryDic[ISOcode.ToLower()];
            }
            catch {
                return ISOcode;
            }
        }

        private static Dictionary<string, string> _LanguageDic = null;
        public static Dictionary<string, string> LanguageDic {
            get {
                // Same loading, English fallback and duplicate handling as CountryDic, reading the
                // Languages table.
                if (_LanguageDic == null) {
                    string _Path = Infos.Path;
                    if (!_Path.EndsWith(@"\")) _Path += @"\";
                    SQLiteConnection conn = new SQLiteConnection(new SQLiteConnectionStringBuilder() { { "Data Source", _Path + "Data\\" + "dbconfig.db3" } }.ConnectionString);
                    conn.Open();
                    SQLiteCommand selectCommand = new SQLiteCommand("SELECT Language, Localizedname FROM Languages WHERE DisplayLanguage=:lang ORDER BY Localizedname ASC", conn);
                    selectCommand.Parameters.AddWithValue("lang", HeaderPluginManager.LangIso);
                    SQLiteDataReader sqlReader = selectCommand.ExecuteReader();

                    _LanguageDic = new Dictionary<string, string>();
                    if (!sqlReader.HasRows) {
                        sqlReader.Close();
                        selectCommand.Parameters["lang"].Value = "en";
                        sqlReader = selectCommand.ExecuteReader();
                    }
                    while (sqlReader.Read()) {
                        try {
                            _LanguageDic.Add(sqlReader.GetString("Language"), sqlReader.GetString("LocalizedName"));
                        }
                        catch (Exception) { }
                    }
                    conn.Close();
                }

                return _LanguageDic;
            }
        }
        public static string GetLanguageName(string ISOcode) {
            try {
                return LanguageDic[ISOcode.ToLower()];
            }
            catch {
                return ISOcode;
            }
        }

        private static KeyValueItem[] _CountryList = null;
        public static KeyValueItem[] CountryList {
            get {
                if (_CountryList == null) {
                    // Derived from CountryDic and cached separately until SetLanguage clears it.
                    _CountryList = CountryDic.Select(c => new KeyValueItem(c.Key, c.Value)).ToArray();
                }

                return _CountryList;
            }
        }

        public static KeyValueItem[] GetLanguageItems(List<string> LanguageIsoCodes) {
            // Not cached; keeps entries whose key is in the list, compared case-sensitively, so a
            // differently cased code does not match.
            return LanguageDic.Where(c => LanguageIsoCodes.Contains(c.Key)).Select(c => new KeyValueItem(c.Key, c.Value)).ToArray();
        }

    }
}
