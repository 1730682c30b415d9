/*
 * Lists NGSA support states: one supported value, then four not-supported values numbered one
 * through four.
 */
namespace StorageCommon
{
    /// <summary>
    /// NgsaSupported,
    /// NgsaPlatformNotSupported,
    /// NgsaProcessorNotSupported,
    /// NgsaChipsetNotSupported,
    /// NgsaOsNotSupported
    /// </summary>
    public enum NgsaSupportedStatusDomain
    {
        /// <summary>
        /// Being zero, this is also the default of an uninitialized status field.
        /// </summary>
        NgsaSupported = 0,
        NgsaPlatformNotSupported,
        NgsaProcessorNotSupported,
        NgsaChipsetNotSupported,
        NgsaOsNotSupported
    }
}
