using System;
using System.Collections.Generic;

namespace PSI
{
    /// <summary>
    /// Action that sets the cache mode of one existing disk; the request sends only the name and
    /// the disk ID.
    /// </summary>
    public class DiskSetCacheModeAction : PsiAction
    {
        #region Constructors
        /// <summary>
        /// DiskSetCacheModeAction must be instantiated by using the static DiskSetCacheModeAction.Create() function.
        /// </summary>
        private DiskSetCacheModeAction()
            : base(UpdateReasonDomain.DiskSetCacheMode)
        {
        }

        #endregion
        
        #region Properties

        /// <summary>
        /// Property representing the new cache mode (Read/Write/Off) for the disk.
        /// Read or Write denote that this disk should be used to cache a volume. If there is no volume designated 
        /// as the target of cache then the operation will fail and needs to be removed.
        /// </summary>
        public NvcModeDomain CacheMode
        {
            get;
            set;
        }

        /// <summary>
        /// Disk that cache settings should be applied to
        /// </summary>
        public DiskData Disk
        {
            get;
            set;
        }

        #endregion

        #region public functions

        /// <summary>
        /// DiskSetCacheModeAction factory method
        /// </summary>
        /// <returns>DiskSetCacheModeAction</returns>
        public static DiskSetCacheModeAction Create()
        {
            // CacheMode starts as Unknown, which Validate rejects, so the caller must pick a mode
            // before building the request.
            return new DiskSetCacheModeAction
            {
                Disk = null,
                CacheMode = NvcModeDomain.Unknown
            };
        }

        public override Dictionary<string, object> ToDictionary()
        {
            PsiActionValidationException validationError;
            if (!Validate(out validationError))
            {
                throw validationError;
            }

            // Disk is non-null because Validate passed.
            return new Dictionary<string, object>
            {
                {"name", Enum.GetName(Action.GetType(), Action)},
                {"disk", Disk.DeviceID},
                {"cacheMode", CacheMode}
            };
        }

        /// <summary>
        /// Checks if provided object contains valid action to perform client side validation.
        /// </summary>
        /// <returns>validation state</returns>
        public override bool Validate(out PsiActionValidationException validationError)
        {
            if (Disk == null)
            {
                validationError = new PsiActionValidationException(Action, "Disk", "Disk cannot be null");
                return false;
            }
            // A detached DiskData has no live DeviceID, so it is refused before the handle
            // comparison.
            if (Disk.IsDetached)
            {
                validationError = new PsiActionValidationException(Action, "Disk", "DiskData object is detached");
                return false;
            }
            if (Disk.DeviceID == PsiData.InvalidHandle.Value)
            {
                validationError = new PsiActionValidationException(Action, "Disk", "Disk.DeviceID cannot be an invalid handle");
                return false;
            }
            // Only Unknown is refused; Read, Write and Off all pass client validation even when no
            // cache target exists.
            if (CacheMode == NvcModeDomain.Unknown)
            {
                validationError = new PsiActionValidationException(Action, "CacheMode", "CacheMode cannot be Unknown.");
                return false;
            }
            // The out parameter is non-null even on success, so check the return value instead.
            validationError = new PsiActionValidationException(Action);
            return true;
        }
        #endregion
    }
}
