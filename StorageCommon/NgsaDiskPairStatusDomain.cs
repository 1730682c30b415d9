/*
 * Three states numbered 0 to 2; Unknown is 0, the default.
 */
namespace StorageCommon
{
    public enum NgsaDiskPairStatusDomain
    {
        Unknown,
        Valid,
        NotValid
    }
}
