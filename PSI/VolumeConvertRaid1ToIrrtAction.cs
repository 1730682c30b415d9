/*
 * Builds the request for the VolumeConvertRaid1ToIrrt action, which names a master disk, a volume
 * and a sync setting. Validate checks the master disk first, then the volume's name, characters,
 * strip size and zero size, and finally the sync setting, returning on the first failure.
 * ToDictionary calls Validate and throws its exception on failure, so a dictionary is produced
 * only from a fully valid action. The dictionary holds the action name, the disk's DeviceID, the
 * sync setting as its enum value and the volume's VolumeID.
 */
using System;
using System.Collections.Generic;

namespace PSI
{
    public class VolumeConvertRaid1ToIrrtAction : PsiAction
    {
        #region Constructors

        /// <summary>
        /// VolumeConvertRaid1ToIrrtAction must be instantiated by using the static VolumeConvertRaid1ToIrrtAction.Create() function.
        /// </summary>
        private VolumeConvertRaid1ToIrrtAction()
            : base(UpdateReasonDomain.VolumeConvertRaid1ToIrrt)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Contains information about "master" disk to which existing volume is being added in IRRT array.
        /// </summary>
        public DiskData MasterDisk { get; set; }


        /// <summary>
        /// Contains information about new volume that is being created.
        /// New volume must be detached.
        /// </summary>
        public VolumeData NewVolume { get; set; }

        /// <summary>
        /// Contains information about how volume will be synchronized.
        /// </summary>
        public IrrtSyncDomain SyncSetting { get; set; }

        #endregion

        #region public functions

        /// <summary>
        /// VolumeConvertRaid1ToIrrtAction factory method
        /// </summary>
        /// <returns>VolumeConvertRaid1ToIrrtAction object</returns>
        public static VolumeConvertRaid1ToIrrtAction Create()
        {
            // All three inputs start unset (null or IrrtSyncDomain.Invalid), so Validate fails
            // until the caller assigns each of them.
            return new VolumeConvertRaid1ToIrrtAction
            {
                MasterDisk = null,
                NewVolume = null,
                SyncSetting = IrrtSyncDomain.Invalid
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
            // Validate has already required a non-null MasterDisk, a non-Invalid SyncSetting and a
            // non-null NewVolume, so all three of these keys are always added.
            if (MasterDisk != null)
            {
                dictAction.Add("masterDisk", MasterDisk.DeviceID);
            }

            if (SyncSetting != IrrtSyncDomain.Invalid)
            {
                // The enum value is stored as is, not converted to a string the way the name entry
                // is with Enum.GetName.
                dictAction.Add("syncSetting", SyncSetting);
            }

            if (NewVolume != null)
            {
                dictAction.Add("volume", NewVolume.VolumeID);
            }

            return dictAction;
        }

        /// <summary>
        /// Checks if provided object contains valid action to perform client side validation.
        /// </summary>
        /// <returns>validation state</returns>
        public override bool Validate(out PsiActionValidationException validationError)
        {
            // The disk checks run in this order: present, not detached, a valid DeviceID, Normal
            // state, then ArrayMember usage. The first failure is the one reported.
            if (MasterDisk == null)
            {
                validationError = new PsiActionValidationException(Action, "MasterDisk",
                    "Convert IRRT volume to RAID1 action requires valid master disk");
                return false;
            }

            if (MasterDisk.IsDetached)
            {
                validationError = new PsiActionValidationException(Action, "MasterDisk",
                    "MasterDisk parameter is a detached DiskData object");
                return false;
            }

            if (MasterDisk.DeviceID == PsiData.InvalidHandle.Value)
            {
                validationError = new PsiActionValidationException(Action, "MasterDisk",
                    "MasterDisk parameter contains invalid DeviceID.");
                return false;
            }

            // A disk in any state other than Normal is rejected, and the message includes its
            // DeviceID.
            if (MasterDisk.State != DiskStateDomain.Normal)
            {
                validationError = new PsiActionValidationException(Action, "MasterDisk",
                    string.Format("MasterDisk (ID={0}) is not in normal state, disk must be normal to add to array", MasterDisk.DeviceID));
                return false;
            }

            // Only a disk whose Usage is ArrayMember passes this check.
            if (MasterDisk.Usage != DiskUsageDomain.ArrayMember)
            {
                validationError = new PsiActionValidationException(Action, "MasterDisk", 
                    string.Format("MasterDisk (ID={0}) is not a \"PassThru\" disk, disk must be pass through to add to array", MasterDisk.DeviceID));
                return false;
            }

            if (NewVolume == null)
            {
                validationError = new PsiActionValidationException(Action, "NewVolume");
                return false;
            }

            if (string.IsNullOrEmpty(NewVolume.Volume))
            {
                validationError = new PsiActionValidationException(Action, "NewVolume.Volume", "New volume name cannot be null or empty string");
                return false;
            }

            if (NewVolume.Volume.Length > 16)
            {
                validationError = new PsiActionValidationException(Action, "NewVolume.Volume", string.Format("Volume name cannot be greater than {0} characters in length", 16));
                return false;
            }

            //  verify no invalid characters are present in the volume name
            var volumeName = System.Text.Encoding.Default.GetBytes(NewVolume.Volume);
            // The length check above counts UTF-16 characters, while this loop checks encoded
            // bytes. For example, "Data_01" passes if none of its bytes is in
            // INVALID_VOLUME_NAME_CHARS, but a name containing a newline (0x0A) fails.
            foreach (var nameChar in volumeName)
            {
                if (nameChar < 0x20 || nameChar > 0x7E || Array.IndexOf(INVALID_VOLUME_NAME_CHARS, nameChar) != -1)
                {
                    validationError = new PsiActionValidationException(Action, "NewVolume.Volume", string.Format("Volume name contains one or more invalid characters"));
                    return false;
                }
            }

            // A StripSize that ConvertToSsiStripSize maps to MANAGED_STRIPSIZE_UNKNOWN is
            // rejected. The message prints the value both by name and as a number with {0:d}.
            if (ConvertToSsiStripSize(NewVolume.StripSize) == PsiData.managed_StripSize.MANAGED_STRIPSIZE_UNKNOWN)
            {
                validationError = new PsiActionValidationException(Action, "NewVolume.StripSize", string.Format("New volume strip size of \"{0}\" ({0:d}) is unknown or unsupported", NewVolume.StripSize));
                return false;
            }

            // TotalSize must stay 0 for this action.
            if (NewVolume.TotalSize != 0)
            {
                validationError = new PsiActionValidationException(Action, "NewVolume.TotalSize", string.Format("New volume size must be set to 0"));
                return false;
            }

            // Checked last, so a bad disk or volume is reported before a missing sync setting. The
            // Invalid default set by Create fails here.
            if (SyncSetting == IrrtSyncDomain.Invalid)
            {
                validationError = new PsiActionValidationException(Action, "SyncSetting", string.Format("Sync setting must be manual or automatic"));
                return false;
            }
            
            // Success still sets a non-null exception built from Action only, so callers must rely
            // on the returned bool.
            validationError = new PsiActionValidationException(Action);
            return true;
        }

        #endregion
    }
}
