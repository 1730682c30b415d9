namespace StorageCommon
{
    using System;

    /// <summary>
    /// Base of the storage layers' error results; the message is the error's text.
    /// </summary>
    public abstract class AbstractStorageError : Exception
    {
        protected AbstractStorageError(int errorType, uint errorCode, uint lastWinapiError, string message, string debugInformation)
            : base(message)
        {
        }

        protected AbstractStorageError(uint errorCode, string message)
            : base(message)
        {
        }
    }
}
