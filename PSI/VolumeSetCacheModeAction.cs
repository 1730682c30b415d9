using System;
using System.Collections.Generic;

namespace PSI
{
    /// <summary>
    /// Action that sets the cache mode of one existing volume; the request sends only the name and
    /// the volume ID.
    /// </summary>
    public class VolumeSetCacheModeAction : PsiAction
    {
        #region Constructors
        /// <summary>
        /// VolumeSetCacheModeAction must be instantiated by using the static VolumeSetCacheModeAction.Create() function.
        /// </summary>
        private VolumeSetCacheModeAction() : base(UpdateReasonDomain.VolumeSetCacheMode)
        {
        }
        #endregion
        
        #region Properties

        /// <summary>
        /// Property representing the new cache mode (Read/Write/Off) for the volume.
        /// This setting CANNOT be set to unknown. It is valid to set all of the cache mode settings
        /// to off (no caching) for all disks and volumes should there be any unused disks in the system.
        /// </summary>
        public NvcModeDomain CacheMode
        {
            get;
            set;
        }
      
        /// <summary>
        /// Volume that cache settings should be applied to
        /// </summary>
        public VolumeData Volume
        {
            get;
            set;
        }

        #endregion

        #region public functions
        /// <summary>
        /// VolumeSetCacheModeAction factory method
        /// </summary>
        /// <returns>VolumeSetCacheModeAction</returns>
        public static VolumeSetCacheModeAction Create()
        {
            // CacheMode starts as Unknown, which Validate rejects, forcing the caller to choose a
            // mode explicitly.
            return new VolumeSetCacheModeAction
            {
                Volume = null,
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

            // Volume is non-null here because Validate passed.
            return new Dictionary<string, object>
            {
                {"name", Enum.GetName(Action.GetType(), Action)},
                {"volume", Volume.VolumeID},
                {"cacheMode", CacheMode}
            };
        }

        /// <summary>
        /// Checks if provided object contains valid action to perform client side validation.
        /// </summary>
        /// <returns>validation state</returns>
        public override bool Validate(out PsiActionValidationException validationError)
        {
            if (Volume == null)
            {
                validationError = new PsiActionValidationException(Action, "Volume", "Volume cannot be null");
                return false;
            }
            // Only volumes attached to the live collection have a real VolumeID; a detached object
            // fails here before the handle check.
            if (Volume.IsDetached)
            {
                validationError = new PsiActionValidationException(Action, "Volume", "VolumeData object is detached");
                return false;
            }
            if (Volume.VolumeID == PsiData.InvalidHandle.Value)
            {
                validationError = new PsiActionValidationException(Action, "Volume", "Volume.VolumeID cannot be an invalid handle");
                return false;
            }
            // Off is accepted, so caching may be disabled on every volume; only Unknown is
            // refused.
            if (CacheMode == NvcModeDomain.Unknown)
            {
                validationError = new PsiActionValidationException(Action, "CacheMode", "CacheMode cannot be Unknown.");
                return false;
            }
            // Success still returns an exception instance, so callers must test the return value.
            validationError = new PsiActionValidationException(Action);
            return true;
        }
        #endregion
    }
}
