using System;

using PsiData;

namespace PSI
{
    /// <summary>
    /// Exception thrown when an unsupported EndDevice is found (e.g. Bridge).
    /// </summary>
    /// <seealso cref="System.Exception" />
    public class UnknownEndDeviceException : Exception
    {
        /// <summary>
        /// The message names the end device that could not be handled.
        /// </summary>
        public UnknownEndDeviceException(string message)
            : base(message)
        {
        }
    }

}
