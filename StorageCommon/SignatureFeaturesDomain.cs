/*
 * Ten feature names numbered 0 to 9 in listed order; BasicInfo is 0 and the default.
 */
namespace StorageCommon
{
    public enum SignatureFeaturesDomain
    {
        BasicInfo,
        Ngsa,
        CacheStats,
        DiskEnumeration,
        DiskFirmware,
        DiskUnlock,
        NVMeDisk,
        RAID,
        CsmiAll,
        CsmiSas
    }
}
