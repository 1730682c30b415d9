using System;

namespace PSI
{
    /// <summary>
    /// Exception throws when there is an invalid system state returned by DataModel.GetSystemState
    /// </summary>
    public class InvalidSystemStateException : Exception
    {
        /// <summary>
        /// Raised when the system state from the data model is not usable.
        /// </summary>
        public InvalidSystemStateException(string message) : base(message)
        { }
    }
}
