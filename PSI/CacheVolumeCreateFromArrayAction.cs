using System;
using System.Collections.Generic;

namespace PSI
{
    /// <summary>
    /// Action that carves a new cache volume out of free space on an existing array.
    /// </summary>
    public class CacheVolumeCreateFromArrayAction : PsiAction
    {
        #region Constructors

        /// <summary>
        /// Cache Volume Create From Array Action must be instantiated by using the static CacheVolumeCreateFromArrayAction.Create() function.
        /// </summary>
        private CacheVolumeCreateFromArrayAction() : base(UpdateReasonDomain.CacheVolumeCreateFromArray)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Contains information about the array that stores available disk space for the cache volume
        /// </summary>
        public ArrayData Array { get; set; }

        /// <summary>
        /// Contains information about new volume that is being created.
        /// New volume must be detached.
        /// </summary>
        public VolumeData NewVolume { get; set; }

        /// <summary>
        /// Contains the raid level that is required to be used for this volume.
        /// If this value is unknown, it is not passed on.
        /// </summary>
        public RaidLevelDomain RaidLevel { get; set; }

        #endregion

        #region public functions

        /// <summary>
        ///     CacheVolumeCreateFromArrayAction factory method
        /// </summary>
        /// <returns>CacheVolumeCreateFromArrayAction object</returns>
        public static CacheVolumeCreateFromArrayAction Create()
        {
            // RaidLevel defaults to Unknown, which Validate accepts and which simply leaves
            // raidLevel out of the request.
            return new CacheVolumeCreateFromArrayAction
            {
                Array = null,
                NewVolume = null,
                RaidLevel = RaidLevelDomain.Unknown
            };
        }

        public override Dictionary<string, object> ToDictionary()
        {
            PsiActionValidationException validationError;
            if (!Validate(out validationError))
            {
                throw validationError;
            }

            var dictAction = new Dictionary<string, object>();
            dictAction.Add("name", Enum.GetName(Action.GetType(), Action));
            if (Array != null)
            {
                dictAction.Add("arrayHandle", Array.ArrayID);
            }

            // Unlike the conversion actions, this sends the name, converted strip size and byte
            // size, since the volume does not exist yet and has no ID.
            if (NewVolume != null)
            {
                dictAction.Add("volumeName", NewVolume.Volume);
                dictAction.Add("stripSize", ConvertToSsiStripSize(NewVolume.StripSize));
                // TotalSize is sent unchecked; Validate puts no range on it, so 0 passes through
                // as is.
                dictAction.Add("sizeInBytes", NewVolume.TotalSize);
            }

            // Unknown is the only value omitted; any other level goes through
            // ConvertToSsiRaidLevel.
            if (RaidLevel != RaidLevelDomain.Unknown)
            {
                dictAction.Add("raidLevel", ConvertToSsiRaidLevel(RaidLevel));
            }
            return dictAction;
        }

        /// <summary>
        /// Checks if provided object contains valid action to perform client side validation.
        /// </summary>
        /// <returns>validation state</returns>
        public override bool Validate(out PsiActionValidationException validationError)
        {
            if (Array == null)
            {
                validationError = new PsiActionValidationException(Action, "Array", "Array cannot be null");
                return false;
            }

            if (Array.IsDetached)
            {
                validationError = new PsiActionValidationException(Action, "Array",
                    "Array cannot be detached; Array must exist in ArrayCollection");
                return false;
            }

            if (Array.ArrayID == PsiData.InvalidHandle.Value)
            {
                validationError = new PsiActionValidationException(Action, "Array",
                    "Array.ArrayID cannot be an invalid handle");
                return false;
            }

            if (NewVolume == null)
            {
                validationError = new PsiActionValidationException(Action, "NewVolume", "NewVolume cannot be null");
                return false;
            }

            // The reverse of the array rule: the array must already exist, but the volume must not
            // be in the collection yet.
            if (!NewVolume.IsDetached)
            {
                validationError = new PsiActionValidationException(Action, "NewVolume",
                    "NewVolume must be detached; NewVolume must not exist in VolumeCollection");
                return false;
            }

            if (string.IsNullOrEmpty(NewVolume.Volume))
            {
                validationError = new PsiActionValidationException(Action, "NewVolume.Volume",
                    "NewVolume.Volume cannot be null or empty string");
                return false;
            }

            if (NewVolume.Volume.Length > 16)
            {
                validationError = new PsiActionValidationException(Action, "NewVolume.Volume",
                    string.Format("Volume name cannot be greater than {0} characters in length",
                        16));
                return false;
            }

            //  verify no invalid characters are present in the volume name
            var volumeName = System.Text.Encoding.Default.GetBytes(NewVolume.Volume);
            foreach (var nameChar in volumeName)
            {
                // System.Array is spelled out because the Array property hides the type name
                // inside this class.
                if (nameChar < 0x20 || nameChar > 0x7E || System.Array.IndexOf(INVALID_VOLUME_NAME_CHARS, nameChar) != -1)
                {
                    validationError = new PsiActionValidationException(Action, "NewVolume.Volume",
                        string.Format("Volume name contains one or more invalid characters"));
                    return false;
                }
            }

            if (ConvertToSsiStripSize(NewVolume.StripSize) == PsiData.managed_StripSize.MANAGED_STRIPSIZE_UNKNOWN)
            {
                validationError = new PsiActionValidationException(Action, "NewVolume.StripSize",
                    "NewVolume.StripSize must not be unknown");
                return false;
            }

            validationError = new PsiActionValidationException(Action);
            return true;
        }

        #endregion
    }
}
