using System;
using System.IO;
using Xunit;

namespace BELRAVEL.Tests
{
    /// <summary>
    /// Points the user's application-data folder (XDG_CONFIG_HOME under Mono) at a fresh temporary folder,
    /// so that the user database, the plug-in communication file and the legacy address database of the tests stay apart from the user's.
    /// </summary>
    public class AppDataFixture : IDisposable
    {
        public AppDataFixture()
        {
            // A GUID folder per fixture keeps runs apart. The "config" level below it lets Dispose
            // remove the whole GUID folder.
            Folder = Path.Combine(Path.GetTempPath(), "belravel-tests-" + Guid.NewGuid().ToString("N"), "config");
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
        }

        public string Folder { get; }

        public void Dispose()
        {
            // Deletes the GUID folder, one level above Folder, with everything the tests wrote
            // into it.
            Directory.Delete(Path.GetDirectoryName(Folder), true);
        }
    }

    [CollectionDefinition("AppData")]
    public class AppDataCollection : ICollectionFixture<AppDataFixture>
    {
    }
}
