/*
 * Unknown is 0 and the default; NotConcatenated is 1, Concatenated 2.
 */
namespace StorageCommon
{
    public enum NgsaVolumeConcatStateDomain
    {
        Unknown,
        NotConcatenated,
        Concatenated
    }
}
