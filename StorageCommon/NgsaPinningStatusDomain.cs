/*
 * Three values; the default 0 is Unknown, distinct from NotPinned (1).
 */
namespace StorageCommon
{
    public enum NgsaPinningStatusDomain
    {
        Unknown,
        NotPinned,
        Pinned
    }
}
