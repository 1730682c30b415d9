/*
 * Unknown, Valid and NotValid are 0, 1 and 2; an unset field reads Unknown.
 */
namespace StorageCommon
{
    public enum NgsaDiskValidStatusDomain
    {
        Unknown,
        Valid,
        NotValid
    }
}
