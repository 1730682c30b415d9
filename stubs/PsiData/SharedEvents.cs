// Stand-in for the storage driver's managed interface (namespace PsiData). The driver is a
// device and is not rebuilt here; its events are the Optane events the data file lists.
namespace PsiData
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    public class PsiDataEventWaitStatus
    {
        public PsiDataEventWaitResult result;
        public IEnumerable<PsiDataOptaneEvent> optaneEvents;
    }

    public static class SharedEvents
    {
        private static readonly object Sync = new object();
        private static readonly Dictionary<ulong, ManualResetEvent> Clients = new Dictionary<ulong, ManualResetEvent>();
        private static readonly HashSet<PsiDataOptaneEvent> Delivered = new HashSet<PsiDataOptaneEvent>();
        private static ulong _lastHandle;

        /// <summary>Returns a new non-zero client handle.</summary>
        public static ulong EventSetUpInterface()
        {
            lock (Sync)
            {
                _lastHandle++;
                Clients.Add(_lastHandle, new ManualResetEvent(false));
                return _lastHandle;
            }
        }

        /// <summary>
        /// Signaled with the file's Optane events not yet delivered in this process; otherwise
        /// waits timeout ms and times out. A closed (or unknown) handle gives EventWaitQuit.
        /// </summary>
        public static PsiDataEventWaitStatus EventWaitInterface(int timeout, ulong clientHandle)
        {
            ManualResetEvent closed;
            lock (Sync)
            {
                if (!Clients.TryGetValue(clientHandle, out closed))
                {
                    return Status(PsiDataEventWaitResult.EventWaitQuit);
                }

                List<PsiDataOptaneEvent> events;
                try
                {
                    events = SystemFile.Read().OptaneEvents.Distinct().Where(x => !Delivered.Contains(x)).ToList();
                }
                catch (PsiError)
                {
                    events = new List<PsiDataOptaneEvent>();
                }

                if (events.Count > 0)
                {
                    Delivered.UnionWith(events);
                    return new PsiDataEventWaitStatus { result = PsiDataEventWaitResult.PSI_DATA_EVENT_RESULT_SIGNALED, optaneEvents = events };
                }
            }

            return Status(closed.WaitOne(timeout) ? PsiDataEventWaitResult.EventWaitQuit : PsiDataEventWaitResult.PSI_DATA_EVENT_RESULT_TIMEOUT);
        }

        public static void IsiEventCloseInterface(ulong clientHandle)
        {
            lock (Sync)
            {
                ManualResetEvent closed;
                if (Clients.TryGetValue(clientHandle, out closed))
                {
                    closed.Set();
                    Clients.Remove(clientHandle);
                }
            }
        }

        private static PsiDataEventWaitStatus Status(PsiDataEventWaitResult result)
        {
            return new PsiDataEventWaitStatus { result = result, optaneEvents = Enumerable.Empty<PsiDataOptaneEvent>() };
        }
    }
}
