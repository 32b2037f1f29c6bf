/*
 * Builds a temporary install folder holding a configuration database, seeded from dbconfig.sql
 * plus a few country and language rows, and registers its path under torrilixHeader through the
 * shared registry fixture. It then checks that HeaderPluginManager gives German names where a
 * German row exists and falls back to English rows otherwise. The Registry collection keeps xUnit
 * from running this class in parallel with other classes that use the same fixture.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Torrilix.Utilities.BRITETEC.BELRAVEL;
using Torrilix.Utilities.Helper;
using Xunit;

namespace BELRAVEL.Tests
{
    // HeaderPluginManager reads its names once per process, so one test covers both the set language and the fallback.
    [Collection("Registry")]
    public class HeaderPluginManagerTests
    {
        /// <summary>
        /// Shared fixture that makes the install path visible to HeaderPluginManager.
        /// </summary>
        private readonly RegistryFixture registry;

        public HeaderPluginManagerTests(RegistryFixture registry)
        {
            this.registry = registry;
        }

        [Fact]
        public void GivesNamesInTheSetLanguageFallingBackToEnglish()
        {
            // A fresh GUID in "N" form gives each run its own folder, so leftovers from an earlier
            // run cannot be picked up.
            string folder = Path.Combine(Path.GetTempPath(), "belravel-header-" + Guid.NewGuid().ToString("N"));
            string install = Path.Combine(folder, "torrilixHeader");
            // HeaderPluginManager opens <Path>\Data\dbconfig.db3; under Mono that is the file "torrilixHeader\Data\dbconfig.db3" in folder.
            string file = install + "\\Data\\dbconfig.db3";
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // Country 'de' has both a German and an English row, so the language filter decides
            // between them; 'fr' has only an English row, and 'it' has no row at all.
            UserDatabaseTests.Sql(file, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dbconfig.sql")) +
                "INSERT INTO Countries (Country, Localizedname, DisplayLanguage) VALUES ('de', 'Deutschland', 'de'), ('at', 'Österreich', 'de'), ('de', 'Germany', 'en');" +
                "INSERT INTO Languages (Language, Localizedname, DisplayLanguage) VALUES ('fr', 'French', 'en'), ('de', 'German', 'en');");
            // The path is registered before any HeaderPluginManager call, so its one-time read
            // finds the seeded database.
            registry.Register("torrilixHeader", "Path", install);

            try
            {
                HeaderPluginManager.SetLanguage("de");

                Assert.True(HeaderPluginManager.IsExisting);
                // The upper-case "DE" still finds the lower-case 'de' row.
                Assert.Equal("Deutschland", HeaderPluginManager.GetCountryName("DE"));
                // A code with no row comes back unchanged instead of failing.
                Assert.Equal("XX", HeaderPluginManager.GetCountryName("XX"));
                // Only the rows with DisplayLanguage 'de' are listed, in insert order, so the
                // English 'Germany' row is left out.
                Assert.Equal(new[] { "de Deutschland", "at Österreich" }, HeaderPluginManager.CountryList.Select(c => c.Key + " " + c.Value));
                // There is no German row for 'fr', so the English name is returned.
                Assert.Equal("French", HeaderPluginManager.GetLanguageName("fr"));
                // 'it' has no row in any language, so it is dropped and exactly one item remains.
                KeyValueItem language = Assert.Single(HeaderPluginManager.GetLanguageItems(new List<string> { "fr", "it" }));
                Assert.Equal("fr French", language.Key + " " + language.Value);
            }
            finally
            {
                // Deleting recursively in finally removes the database even when an assertion
                // fails.
                Directory.Delete(folder, true);
            }
        }
    }
}
