/*
 * Checks PluginManager and PluginVersion against plug-in keys written into the local machine
 * registry. RegistryFixture redirects Mono's registry into a temporary folder, records every key
 * it creates, and deletes those keys and the folder once the collection is done.
 * PluginManagerTests receives that one shared fixture through the Registry collection, while the
 * version test compares parsed version strings and needs no registry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Torrilix.Utilities.BRITETEC.BELRAVEL;
using Xunit;

namespace BELRAVEL.Tests
{
    /// <summary>
    /// Mono keeps HKEY_LOCAL_MACHINE in files under $MONO_REGISTRY_PATH (default /etc/mono/registry); the fixture points it at a
    /// fresh temporary folder before the first registry access. The keys the tests register are removed again in any case.
    /// </summary>
    public class RegistryFixture : IDisposable
    {
        /// <summary>
        /// Every key Register created, so Dispose deletes exactly those.
        /// </summary>
        private readonly List<string> keys = new List<string>();

        public RegistryFixture()
        {
            Folder = Path.Combine(Path.GetTempPath(), "belravel-registry-" + Guid.NewGuid().ToString("N"));
            // Only this process's environment changes; the timing relies on xUnit building a
            // collection fixture before the collection's first test runs.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Folder);
        }

        public string Folder { get; }

        // Registers HKLM\Software\Torrilix\BELRAVEL\<plugin> with the given name/value pairs.
        public void Register(string plugin, params string[] namesAndValues)
        {
            string key = @"Software\Torrilix\BELRAVEL\" + plugin;
            keys.Add(key);
            // Arguments are read as name/value pairs, so an odd count throws
            // IndexOutOfRangeException at i + 1; with no pairs the key is still created, empty.
            using (RegistryKey rk = Registry.LocalMachine.CreateSubKey(key))
                for (int i = 0; i < namesAndValues.Length; i += 2)
                    rk.SetValue(namesAndValues[i], namesAndValues[i + 1]);
        }

        public void Dispose()
        {
            foreach (string key in keys)
                Registry.LocalMachine.DeleteSubKeyTree(key, false);
            if (Directory.Exists(Folder))
                Directory.Delete(Folder, true);
        }
    }

    /// <summary>
    /// xUnit creates one RegistryFixture for all classes in this collection and disposes it after
    /// the last of their tests.
    /// </summary>
    [CollectionDefinition("Registry")]
    public class RegistryCollection : ICollectionFixture<RegistryFixture>
    {
    }

    [Collection("Registry")]
    public class PluginManagerTests
    {
        private readonly RegistryFixture registry;

        public PluginManagerTests(RegistryFixture registry)
        {
            this.registry = registry;
        }

        [Fact]
        public void ReadsTheInstalledPluginFromTheRegistry()
        {
            // All three values are stored as strings; the manager parses the version and the date
            // from them.
            registry.Register("belravelTestPlugin", "Version", "2.1.15", "Path", "/opt/torrilix/test", "InstallDate", "2020-05-17");

            PluginInformation info = PluginManager.GetPluginInformation("belravelTestPlugin");

            Assert.True(info.Version.IsEqualTo(2, 1, 15));
            Assert.Equal("/opt/torrilix/test", info.Path);
            // The date string becomes midnight of that day.
            Assert.Equal(new DateTime(2020, 5, 17), info.InstallDate);
            Assert.Contains(PluginManager.GetPluginInformation(), p => p.Name.Equals("belravelTestPlugin", StringComparison.OrdinalIgnoreCase)); // Mono lists key names in lower case
            // A plug-in with no key yields null, not an empty PluginInformation.
            Assert.Null(PluginManager.GetPluginInformation("notInstalled"));

            // a manufacturer with no key at all has no plug-ins
            PluginManager.Manufacturer = "belravelNoSuchManufacturer";
            try { Assert.Empty(PluginManager.GetPluginInformation()); }
            finally { PluginManager.Manufacturer = null; }
        }

        [Fact]
        public void InstallDateThatIsMissingOrNoDateIsMinValue()
        {
            // One key holding only an unparsable date, and one key with no values at all.
            registry.Register("belravelBadDate", "InstallDate", "soon");
            registry.Register("belravelEmpty");

            Assert.Equal(DateTime.MinValue, PluginManager.GetPluginInformation("belravelBadDate").InstallDate);
            PluginInformation empty = PluginManager.GetPluginInformation("belravelEmpty");
            Assert.Equal(DateTime.MinValue, empty.InstallDate);
            // With no Version value the Version property stays null.
            Assert.Null(empty.Version);
        }

        [Fact]
        public void VersionsCompareByMajorThenMinorThenBuildNumerically()
        {
            PluginVersion version = new PluginVersion("1.2.10");

            // Parts compare as numbers: as text "10" sorts before "9", so a string comparison
            // would fail here.
            Assert.True(version.IsGreaterThan("1.2.9"));
            Assert.True(version.IsGreaterThan("0.9.99"));
            Assert.False(version.IsGreaterThan("1.2.10"));
            // Majors tie at 1, then minor 2 < 10 decides, so the build part is never looked at.
            Assert.True(version.IsSmallerThan("1.10"));
            Assert.True(version.IsSmallerThan("2"));
            Assert.False(version.IsSmallerThan("1.1.99"));
            // A missing build part compares as 0.
            Assert.True(new PluginVersion("1.3").IsEqualTo("1.3.0"));
            Assert.False(version.IsEqualTo("1.2.1"));
        }
    }
}
