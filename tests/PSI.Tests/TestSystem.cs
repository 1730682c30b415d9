using System;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using PsiData;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PSI.Tests
{
    /// <summary>
    /// Writes stand-in data files from the sample system and starts the model on them.
    /// </summary>
    internal static class TestSystem
    {
        public static XDocument Sample()
        {
            return XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleSystem.xml"));
        }

        /// <summary>Points the stand-in at the document, written to a new temporary file.</summary>
        public static string Use(XDocument system)
        {
            var path = Path.Combine(Path.GetTempPath(), "psi-system-" + Guid.NewGuid() + ".xml");
            system.Save(path);
            Environment.SetEnvironmentVariable("PSIDATA_SYSTEM", path);
            return path;
        }

        /// <summary>
        /// Starts the model on the document (the sample when null), with no request recorded yet
        /// and polling suspended, so that only the test's own calls change the data.
        /// </summary>
        public static PsiSystemDataModel Start(XDocument system = null)
        {
            Use(system ?? Sample());
            PsiSystemDataModel.PollingSuspended = true;
            PsiDataSource.Requests.Clear();
            PsiDirectAction.Requests.Clear();
            return PsiSystemDataModel.Start();
        }

        /// <summary>
        /// Runs one poll, holding the model's poll lock meanwhile so that no background poll runs
        /// while polling is let through.
        /// </summary>
        public static void Poll()
        {
            lock (typeof(PsiSystemDataModel).GetField("_pollworkerLock", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
            {
                PsiSystemDataModel.PollingSuspended = false;
                try
                {
                    PsiSystemDataModel.pollWorker_DoWork();
                }
                finally
                {
                    PsiSystemDataModel.PollingSuspended = true;
                }
            }
        }
    }
}
