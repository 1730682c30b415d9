/*
 * Unknown is 0, so a default value means Unknown, not SlowDisk.
 */
namespace StorageCommon
{
    public enum NgsaInitialDataLocationDomain
    {
        Unknown,
        SlowDisk,
        FastDisk
    }
}
