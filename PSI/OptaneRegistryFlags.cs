/*
 * Records Optane event notifications as DWORD flags under a registry key in HKEY_LOCAL_MACHINE and
 * removes them again. ProcessOptaneEvents turns a signaled wait status into one flag write, and
 * RemoveOptaneEventFlag clears the flag for a single event type. Both report failure as false
 * rather than throwing.
 */
namespace PSI {
    using System;
    using System.Linq;
    using Microsoft.Win32;
    using PsiData;

    public class OptaneRegistryFlags {

        public static readonly string RootKeyName = PsiDataSource.GetRegistryRootKeyAddress();
        public const string RollbackKeyName = "ConcatenateRollbackError";
        public const string BadBlockError = "OptaneBadBlockError";
        private const string SmartKeyName = "OptaneSmartEventTriggered";

        /// <summary>
        /// Writes the value 1 under the root key. Returns false if the key does not exist or if any
        /// exception occurs, such as missing write access.
        /// </summary>
        private static bool SetRegKey(string name)
        {
            try
            {
                using (RegistryKey openSubKey = Registry.LocalMachine.OpenSubKey(RootKeyName, RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    if (openSubKey == null) return false;

                    openSubKey.SetValue(name, 1, RegistryValueKind.DWord);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        private static bool RemoveRegKey(string name)
        {
            try
            {
                using (RegistryKey openSubKey = Registry.LocalMachine.OpenSubKey(RootKeyName, RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    if (openSubKey == null) return false;

                    // RegistryKey.DeleteValue(string) throws when the value is absent, so removing
                    // a flag that was never set returns false.
                    openSubKey.DeleteValue(name);
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public static bool ProcessOptaneEvents(PsiDataEventWaitStatus eventStatus)
        {
            if (eventStatus.result != PsiDataEventWaitResult.PSI_DATA_EVENT_RESULT_SIGNALED)
                return false;
            // Only the first matching event in this order is flagged: a status holding both a
            // rollback and a SMART event sets only the rollback flag. A signaled status with none
            // of the three events returns true without writing anything.
            if (eventStatus.optaneEvents.Any(x => x == PsiDataOptaneEvent.PSI_DATA_OPTANE_EVENT_CONCAT_ROLLBACK))
            {
                return SetRegKey(RollbackKeyName);
            }
            if (eventStatus.optaneEvents.Any(x => x == PsiDataOptaneEvent.PSI_DATA_OPTANE_EVENT_SMART_EVENT))
            {
                return SetRegKey(SmartKeyName);
            }

            if (eventStatus.optaneEvents.Any(x => x == PsiDataOptaneEvent.PSI_DATA_OPTANE_EVENT_BAD_BLOCK_EVENT))
            {
                return SetRegKey(BadBlockError);
            }

            return true;
        }

        public static bool RemoveOptaneEventFlag(PsiDataOptaneEvent optaneEvent)
        {
            if (optaneEvent == PsiDataOptaneEvent.PSI_DATA_OPTANE_EVENT_CONCAT_ROLLBACK)
            {
                return RemoveRegKey(RollbackKeyName);
            }

            if (optaneEvent == PsiDataOptaneEvent.PSI_DATA_OPTANE_EVENT_SMART_EVENT)
            {
                return RemoveRegKey(SmartKeyName);
            }

            if (optaneEvent == PsiDataOptaneEvent.PSI_DATA_OPTANE_EVENT_BAD_BLOCK_EVENT)
            {
                return RemoveRegKey(BadBlockError);
            }

            // Any other event type has no flag and yields false.
            return false;
        }
    }
}
