using System;

namespace PSI
{
    /// <summary>
    /// Data Lock is a primative mutex that does not support queuing to take advantage of higher performance database transactions.
    /// </summary>
    public class DataLock
    {
        /// <summary>Default constructor sets the TimeStamp and marks the lock owner as anonymous.</summary>
        public DataLock() 
        {
            // DateTime.Now is already local, so ToLocalTime leaves the value unchanged; the stamp
            // records creation, not when a container was locked with it.
            TimeStamp = DateTime.Now.ToLocalTime();
            LockedBy = "anonymous";
        }

        /// <summary>Constructor taking a string stores it in LockedBy and shows local time in the time stamp.</summary>
        public DataLock(string lockedBy) 
        {
            TimeStamp = DateTime.Now.ToLocalTime();
            // A null owner is stored as given and still counts as a lock; only the displayed owner
            // is affected.
            LockedBy = lockedBy;
        }

        /// <summary>
        /// Get or set the string identifier of the lock owner.  Setting the lock owner does not change the time stamp.  In order 
        /// to show the lock owner the LockedBy must be set.  However, a 
        /// lock is locked even if the lock owner is not set.
        /// </summary>
        public string LockedBy { get; set; }

        /// <summary>
        /// The local timestamp showing when the DataLock was created.
        /// </summary>
        public DateTime TimeStamp { get; }

        public override string ToString() { return string.Format("DataLock: locked by {0} at {1}", LockedBy, TimeStamp); }
    }

    /// <summary>
    /// Carries the lock that blocked an operation so callers can report or compare its owner.
    /// </summary>
    public class DataLockException : Exception
    {
        public DataLock DataLock { get; }

        public DataLockException() { }

        public DataLockException(DataLock dataLock)
        {
            DataLock = dataLock;
        }

        public DataLockException(string message) : base(message) { }

        /// <summary>
        /// Reads LockedBy and TimeStamp while building the base message, so a null dataLock throws
        /// before the constructor body runs.
        /// </summary>
        public DataLockException(DataLock dataLock, string message) : base(string.Format("Data locked by '{0}' at {1}. {2}", dataLock.LockedBy, dataLock.TimeStamp, message))
        {
            DataLock = dataLock;
        }

        public DataLockException(DataLock dataLock, string message, Exception inner) : base(string.Format("Data locked by '{0}' at {1}. {2}", dataLock.LockedBy, dataLock.TimeStamp, message), inner)
        {
            DataLock = dataLock;
        }

        public DataLockException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Restores only the base exception state; the DataLock property is not serialized.
        /// </summary>
        protected DataLockException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
