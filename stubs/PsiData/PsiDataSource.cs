// Stand-in for the storage driver's managed interface (namespace PsiData). The driver is a
// device and is not rebuilt here; the system state comes from the data file (see SystemFile).
namespace PsiData
{
    using System.Collections.Generic;

    public class PsiDataSource
    {
        /// <summary>The action requests accepted by Action, in order.</summary>
        public static List<Dictionary<string, object>> Requests { get; } = new List<Dictionary<string, object>>();

        /// <summary>The sub-key of HKEY_LOCAL_MACHINE holding the Optane event flags.</summary>
        public static string GetRegistryRootKeyAddress()
        {
            return @"SOFTWARE\PsiData\Optane";
        }

        /// <summary>
        /// Reads the data file afresh. True with every object keyed by its handle; false with
        /// systemState[0] = List&lt;PsiError&gt; when the file cannot be read or the driver is busy.
        /// </summary>
        public bool GetSystemState(out Dictionary<int, object> systemState)
        {
            try
            {
                systemState = SystemFile.ReadReady().State;
                return true;
            }
            catch (PsiError error)
            {
                systemState = ErrorState(error);
                return false;
            }
        }

        /// <summary>
        /// Accepts the request when every uint in it (alone or inside a uint[]) is a handle of the
        /// system: appends it to Requests and answers the current state. Changes nothing.
        /// </summary>
        public bool Action(Dictionary<string, object> action, out Dictionary<int, object> systemState)
        {
            try
            {
                Dictionary<int, object> state = SystemFile.ReadReady().State;
                foreach (KeyValuePair<string, object> item in action)
                {
                    var handles = item.Value is uint ? new[] { (uint)item.Value } : item.Value as uint[];
                    foreach (uint handle in handles ?? new uint[0])
                    {
                        if (!state.ContainsKey((int)handle))
                        {
                            throw PsiError.UnknownHandle("Handle", handle, "Action " + (action.ContainsKey("name") ? action["name"] : null) + ", key \"" + item.Key + "\"");
                        }
                    }
                }

                lock (Requests)
                {
                    Requests.Add(action);
                }

                systemState = state;
                return true;
            }
            catch (PsiError error)
            {
                systemState = ErrorState(error);
                return false;
            }
        }

        private static Dictionary<int, object> ErrorState(PsiError error)
        {
            return new Dictionary<int, object> { { 0, new List<PsiError> { error } } };
        }
    }
}
