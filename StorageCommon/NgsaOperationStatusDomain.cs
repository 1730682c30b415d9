/*
 * Unknown 0, Idle 1, InProgress 2, Failed 3; the default is Unknown.
 */
namespace StorageCommon
{
    public enum NgsaOperationStatusDomain
    {
        Unknown,
        Idle,
        InProgress,
        Failed
    }
}
