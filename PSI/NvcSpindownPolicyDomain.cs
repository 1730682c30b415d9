/*
 * Names integer codes for a spindown policy setting.
 */
namespace PSI
{
    public enum NvcSpindownPolicyDomain : int {
        /// <summary>
        /// Zero is Unknown, so a default-initialized value reads as Unknown.
        /// </summary>
        Unknown = 0,
        Off = 1,
        Performance = 2,
        Balanced = 3,
        PowerSaver = 4,
        Default = 5
    }
}
