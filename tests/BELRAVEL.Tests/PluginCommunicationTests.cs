/*
 * Exercises belravelPluginCommunication against the communication.xml file it keeps under the
 * user's application data folder. Each test writes through one object and reads back through
 * another object built with the same or a different instance id and plug-in name, so values must
 * pass through the file rather than object state. Instance ids come from a shared random
 * generator, so values left in the file by earlier runs do not meet the ones a test writes.
 */
using System;
using System.IO;
using Torrilix.Utilities.BRITETEC.BELRAVEL;
using Xunit;

namespace BELRAVEL.Tests
{
    /// <summary>
    /// Classes in the same xUnit collection run one after another, so tests sharing the
    /// communication file do not write to it at once.
    /// </summary>
    [Collection("AppData")]
    public class PluginCommunicationTests
    {
        /// <summary>
        /// Shared by every test of the class; Random is not safe for concurrent use, hence the lock
        /// in NewInstanceId.
        /// </summary>
        private static readonly Random Ids = new Random();

        private static string NewInstanceId()
        {
            // Yields a decimal string of six or more digits, from 100000 up to int.MaxValue - 1.
            lock (Ids) return Ids.Next(100000, int.MaxValue).ToString();
        }

        // J11: instance and startup values go into communication.xml and are read back by another object; instance values can be removed.
        [Fact]
        public void InstanceAndStartupValuesAreWrittenToAndReadFromCommunicationXml()
        {
            string instanceId = NewInstanceId();
            var writer = new belravelPluginCommunication(instanceId, "pluginJ11");
            writer.SetInstanceData(belravelCommunicationStandards.ReadOnlyDocument, "true");
            writer.SetInstanceData("Project", "P-11");
            writer.SetStartupData("StartAction", "import");

            var reader = new belravelPluginCommunication(instanceId, "pluginJ11");
            Assert.Equal("true", reader.GetInstanceData(belravelCommunicationStandards.ReadOnlyDocument));
            Assert.Equal("P-11", reader.GetInstanceData("Project"));
            Assert.Equal("import", reader.GetStartupData("StartAction"));
            // Reads the file directly to show the value reached disk and was not only held by the
            // writer object.
            string file = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Vitra\BELRAVEL\communication.xml";
            Assert.Contains("P-11", File.ReadAllText(file));

            reader.RemoveInstanceData(belravelCommunicationStandards.ReadOnlyDocument);
            // The writer sees the removal made through the reader, an empty string rather than
            // null stands for a missing key, and the other key survives.
            Assert.Equal("", writer.GetInstanceData(belravelCommunicationStandards.ReadOnlyDocument));
            Assert.Equal("P-11", writer.GetInstanceData("Project"));
        }

        // Values are kept per instance id (also a non-numeric one) and per plug-in; a value is overwritten, not doubled;
        // the one-argument constructor uses the id of the running process.
        [Fact]
        public void ValuesAreKeptApartByInstanceAndPlugin()
        {
            string first = NewInstanceId(), second = NewInstanceId(), named = "host-" + first;
            new belravelPluginCommunication(first, "pluginA").SetInstanceData("Value", "first");
            new belravelPluginCommunication(second, "pluginA").SetInstanceData("Value", "second");
            new belravelPluginCommunication(named, "pluginA").SetInstanceData("Value", "old");
            // Writing the same key twice for one instance keeps the later value, as the read of
            // "named" below shows.
            new belravelPluginCommunication(named, "pluginA").SetInstanceData("Value", "named");
            // Startup data is written with the one-argument constructor, yet the reads below with
            // instance id first still find it, so startup values are kept per plug-in and not per
            // instance.
            new belravelPluginCommunication("pluginA").SetStartupData("Value-" + first, "A");
            new belravelPluginCommunication("pluginB").SetStartupData("Value-" + first, "B");
            new belravelPluginCommunication("pluginA").SetInstanceData("Value-" + first, "process");

            // Read under pluginB although written under pluginA: instance values are found by
            // instance id whatever plug-in name the reading object has.
            Assert.Equal("first", new belravelPluginCommunication(first, "pluginB").GetInstanceData("Value"));
            Assert.Equal("second", new belravelPluginCommunication(second, "pluginA").GetInstanceData("Value"));
            Assert.Equal("named", new belravelPluginCommunication(named, "pluginA").GetInstanceData("Value"));
            Assert.Equal("A", new belravelPluginCommunication(first, "pluginA").GetStartupData("Value-" + first));
            Assert.Equal("B", new belravelPluginCommunication(first, "pluginB").GetStartupData("Value-" + first));
            string processId = System.Diagnostics.Process.GetCurrentProcess().Id.ToString();
            // The id of the current process matches what the one-argument constructor used above,
            // so this reads the value written there.
            Assert.Equal("process", new belravelPluginCommunication(processId, "pluginC").GetInstanceData("Value-" + first));
        }

        // DeleteInstanceData drops the whole instance and no other; removing a value that is not there changes nothing.
        [Fact]
        public void DeleteInstanceDataRemovesOnlyThatInstance()
        {
            string gone = NewInstanceId(), kept = NewInstanceId();
            var communication = new belravelPluginCommunication(gone, "pluginD");
            communication.SetInstanceData("A", "1");
            communication.SetInstanceData("B", "2");
            new belravelPluginCommunication(kept, "pluginD").SetInstanceData("A", "3");

            // Removing a key that is not present must neither throw nor disturb the other values.
            communication.RemoveInstanceData("missing");
            Assert.Equal("2", communication.GetInstanceData("B"));
            communication.DeleteInstanceData();

            Assert.Equal("", new belravelPluginCommunication(gone, "pluginD").GetInstanceData("A"));
            Assert.Equal("", new belravelPluginCommunication(gone, "pluginD").GetInstanceData("B"));
            Assert.Equal("3", new belravelPluginCommunication(kept, "pluginD").GetInstanceData("A"));
        }
    }
}
