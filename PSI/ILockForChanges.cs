namespace PSI
{
    /// <summary>
    /// The object that implements this interface provides Lock and Unlock methods
    /// that are used to control Write access to the underlying object.
    /// </summary>
    public interface ILockForChanges
    {
        /// <summary>
        /// Gets if this object is locked and protected from changes
        /// </summary>
        bool IsLocked { get; }
    
        /// <summary>
        /// If this object is locked, unlock it for internal updates
        /// if this object was not locked then the results are undefined.
        /// </summary>
        void BreakLock();

        /// <summary>
        /// Determine with a given data lock is the lock key for this object
        /// </summary>
        /// <param name="dataLock">the data key to check</param>
        /// <returns>true is the dataLock key matches, else false</returns>
        bool IsLockedWith(DataLock dataLock);

        /// <summary>
        /// Gets the Lock for this object so changes can be made via Add/Update operations.  If
        /// the lock has already been taken then null is returned.  Calling Lock again after
        /// you've already got the lock just returns the held key.
        /// </summary>
        /// <returns> a locking key for this object if it hasn't been taken out, else null</returns>
        DataLock Lock();

        /// <summary>
        ///  Gets the lock that is being used by this object.
        /// </summary>
        /// <returns>The last lock in use or null if lock isn't locked</returns>
        DataLock LockedBy();

        /// <summary>
        /// Lock the object so thay it can accept changes (Add/Update)
        /// </summary>
        /// <param name="dataLock">the datalock to use in setting the lock</param>
        /// <returns>the data lock that the system is locked with.</returns>
        DataLock LockWith(ref DataLock dataLock);

        /// <summary>
        /// Given the original key used to access this object, remove the lock.
        /// It can now accept changes again.
        /// </summary>
        /// <param name="dataLock">the original key</param>
        /// <returns>true if lockKey used can remove it, else false</returns>
        bool Unlock(DataLock dataLock);
    }
}
