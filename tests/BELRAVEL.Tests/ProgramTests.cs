/*
 * Runs the built Program.exe under Mono against a user database holding one owner address. The
 * test passes when the process exits with code 0 and shows the process's standard error otherwise.
 * The address is stored through belravelUserDatabase. The database file is then copied into a
 * fresh temporary working directory under the name the program opens, and the process is started
 * there.
 */
using System;
using System.Diagnostics;
using System.IO;
using Torrilix.Utilities.BRITETEC.BELRAVEL;
using Xunit;

namespace BELRAVEL.Tests
{
    /// <summary>
    /// Shares the xUnit collection of the other application-data tests, so they never run in
    /// parallel on the same database file.
    /// </summary>
    [Collection("AppData")]
    public class ProgramTests
    {
        [Fact]
        public void ReadsTheNewestOwAddressFromTheUserDatabase()
        {
            belravelUserDatabase db = new belravelUserDatabase();
            Assert.True(db.CreateAddress(new belravelAddress(belravelAddressTypes.OW) { Name1 = "Owner" }));
            db.Disconnect();

            // Program opens a fixed Windows path; under Mono that is a file of this name in the current directory.
            string folder = Path.Combine(Path.GetTempPath(), "belravel-program-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(UserDatabaseTests.DatabasePath, Path.Combine(folder, "C:\\Documents and Settings\\user_a\\Application Data\\torrilix\\BELRAVEL\\database.db3"));

            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Program.exe") + "\"")
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardError = true,
            };
            using (Process program = Process.Start(start))
            {
                // Standard error is read to the end before WaitForExit, so a full pipe buffer
                // cannot stall the child while the test waits.
                string error = program.StandardError.ReadToEnd();
                program.WaitForExit();
                // The folder is removed before the assertion, so a failing exit code still cleans
                // it up.
                Directory.Delete(folder, true);
                Assert.True(program.ExitCode == 0, error);
            }
        }
    }
}
