/*
 * Two values; NgsaDiskConcatenationStandalone is first, so it is 0, the default.
 */
namespace StorageCommon
{
    public enum NgsaDiskConcatenationMemberDomain
    {
        NgsaDiskConcatenationStandalone,
        NgsaDiskConcatenationMember
    }
}
