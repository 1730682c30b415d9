/*
 * Defines three named modes; Default is zero, so an unset value reads as Default.
 */
namespace StorageCommon
{
    public enum NgsaFileCacheModeDomain
    {
        Default,
        Performance,
        Responsive
    }
}
