/*
 * Unknown 0, Safe 1, Unsafe 2; a default value is Unknown.
 */
namespace StorageCommon
{
    public enum NgsaSeparationModeDomain
    {
        Unknown,
        Safe,
        Unsafe
    }
}
