/*
 * Checks how the model reacts to Optane events listed in the system data. Each test starts a model
 * with one event added and then polls until the background worker acts: a SMART event writes a
 * flag value under the Optane root key in HKEY_LOCAL_MACHINE, and a bad-block event adds an update
 * whose reason is DriverUpdate. Because the worker runs on its own thread, WaitFor checks the
 * condition every 50 ms and gives up after 10 seconds. Each test deletes the registry value it
 * uses, so a value left by an earlier run cannot make the check pass.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Microsoft.Win32;
using PsiData;
using Xunit;

namespace PSI.Tests
{
    /// <summary>
    /// The model's event worker on the stand-in's Optane events; each event value is signalled
    /// once per process, so every test uses its own.
    /// </summary>
    public class DriverEventTests
    {
        /// <summary>
        /// Works on a fresh copy of the sample and appends the event under its enum member name,
        /// which is the text ToString produces.
        /// </summary>
        private static XDocument SampleWithEvent(PsiDataOptaneEvent optaneEvent)
        {
            var doc = TestSystem.Sample();
            doc.Root.Element("OptaneEvents").Add(new XElement("OptaneEvent", optaneEvent.ToString()));
            return doc;
        }

        /// <summary>
        /// Returns false on timeout instead of waiting forever, so the assertion around it fails
        /// the test rather than hanging it.
        /// </summary>
        private static bool WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            // The condition is checked before the first sleep, so a condition that already holds
            // returns at once.
            while (!condition())
            {
                if (watch.Elapsed > TimeSpan.FromSeconds(10))
                    return false;
                Thread.Sleep(50);
            }
            return true;
        }

        /// <summary>Reads Updates under the update permission, so no update runs meanwhile.</summary>
        private static bool HasDriverUpdate(PsiSystemDataModel model)
        {
            // Holding the permission means no update can change Updates while Any enumerates it.
            Assert.True(model.DataSet.RequestUpdatePermission(5000));
            try
            {
                return model.UpdatesCollection.Any(x => x.UpdateReason == UpdateReasonDomain.DriverUpdate);
            }
            finally
            {
                // The permission is released even if the query throws, so the worker is never left
                // blocked.
                model.DataSet.ReleasePermission();
            }
        }

        /// <summary>Reads the flag through a key of its own, as another program would.</summary>
        private static object Flag(string name)
        {
            // OpenSubKey without the writable flag opens the key read-only. GetValue returns null
            // when the value is absent.
            using (var key = Registry.LocalMachine.OpenSubKey(OptaneRegistryFlags.RootKeyName))
                return key.GetValue(name);
        }

        [Fact]
        public void SignalledSmartEventSetsItsFlagAndRemoveClearsIt()
        {
            // CreateSubKey opens the key or creates it, so DeleteValue has a key to work on.
            using (var rootKey = Registry.LocalMachine.CreateSubKey(OptaneRegistryFlags.RootKeyName))
            {
                // Passing false means a missing value is not an error. Clearing a leftover flag
                // keeps an old value from ending the wait early.
                rootKey.DeleteValue("OptaneSmartEventTriggered", false);
                using (var model = TestSystem.Start(SampleWithEvent(PsiDataOptaneEvent.PSI_DATA_OPTANE_EVENT_SMART_EVENT)))
                {
                    // The int 1 matches only a boxed int of value 1, which is how a DWORD value
                    // reads back.
                    Assert.True(WaitFor(() => 1.Equals(Flag("OptaneSmartEventTriggered"))));

                    // Removal reports success and deletes the value, so a fresh read then returns
                    // null.
                    Assert.True(OptaneRegistryFlags.RemoveOptaneEventFlag(PsiDataOptaneEvent.PSI_DATA_OPTANE_EVENT_SMART_EVENT));
                    Assert.Null(Flag("OptaneSmartEventTriggered"));
                }
            }
        }

        [Fact]
        public void DriverEventAddsADriverUpdate()
        {
            using (var rootKey = Registry.LocalMachine.CreateSubKey(OptaneRegistryFlags.RootKeyName))
            using (var model = TestSystem.Start(SampleWithEvent(PsiDataOptaneEvent.PSI_DATA_OPTANE_EVENT_BAD_BLOCK_EVENT)))
            {
                Assert.True(WaitFor(() => HasDriverUpdate(model)));
                // Removes the flag value the bad-block event leaves behind.
                rootKey.DeleteValue(OptaneRegistryFlags.BadBlockError, false);
            }
        }
    }
}
