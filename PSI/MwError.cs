namespace PSI
{
    using StorageCommon;

    using PsiData;

    /// <summary>
    /// Class to hold PSI defined error results.
    /// </summary>
    public class MwError : AbstractStorageError
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MwError"/> class.
        /// </summary>
        /// <param name="psiError">The error object from psi_data</param>
        internal MwError(PsiError psiError): base(psiError.ErrorType, (uint)psiError.ErrorCode, psiError.LastWinapiError, psiError.ErrorMessage, psiError.DebugInformation)
        {
        }

        /// <summary>
        /// The int code is cast to uint, so negative codes become large unsigned values.
        /// </summary>
        internal MwError(int errorCode, string errorMessage): base((uint)errorCode, errorMessage)
        {
        }
    }
}
