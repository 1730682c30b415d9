/*
 * Four values 0 to 3; Unknown (0) differs from None (1).
 */
namespace StorageCommon
{
    public enum NgsaMigrationTypeDomain
    {
        Unknown,
        None,
        Initial,
        Block
    }
}
