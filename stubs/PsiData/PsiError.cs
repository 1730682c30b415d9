// Stand-in for the storage driver's managed interface (namespace PsiData). The driver is a
// device and is not rebuilt here; this is the error it reports.
namespace PsiData
{
    using System;

    public class PsiError : Exception
    {
        public const int BusyErrorCode = 170;
        public const int UnknownHandleErrorCode = 6;
        public const int DataFileErrorCode = 2;

        public PsiError(int errorCode, string error, string errorMessage, string debugInformation)
            : base(errorMessage)
        {
            ErrorCode = errorCode;
            Error = error;
            ErrorMessage = errorMessage;
            DebugInformation = debugInformation;
        }

        public int ErrorCode { get; }

        /// <summary>Short summary of the error.</summary>
        public string Error { get; }

        public string ErrorMessage { get; }

        public string DebugInformation { get; }

        public int ErrorType { get; }

        public uint LastWinapiError { get; }

        public bool IsBusyError()
        {
            return ErrorCode == BusyErrorCode;
        }

        internal static PsiError UnknownHandle(string what, object value, string where)
        {
            return new PsiError(
                UnknownHandleErrorCode,
                "Unknown handle",
                string.Format("{0} {1} is not known to the driver.", what, value),
                where);
        }
    }
}
