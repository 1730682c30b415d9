namespace PSI
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using PsiData;
    using StorageCommon;

    /// <summary>
    /// Base of every PSI action. An action names its update reason, checks its own settings in
    /// Validate and turns them into the request dictionary sent to the driver in ToDictionary.
    /// </summary>
    public abstract class PsiAction
    {
        /// <summary>
        /// Bytes a volume name must not contain. The callers already limit a name to printable
        /// ASCII (0x20 to 0x7E); these are the printable characters a Windows volume label rejects.
        /// </summary>
        protected static readonly byte[] INVALID_VOLUME_NAME_CHARS = new byte[]
        {
            (byte)'\\', (byte)'/', (byte)':', (byte)'*', (byte)'?', (byte)'"', (byte)'<', (byte)'>', (byte)'|'
        };

        /// <summary>
        /// Subclasses pass the update reason of their action; it is sent as the request "name".
        /// </summary>
        /// <param name="action">The update reason of the action.</param>
        protected PsiAction(UpdateReasonDomain action)
        {
            this.Action = action;
        }

        /// <summary>
        /// The update reason of this action.
        /// </summary>
        public UpdateReasonDomain Action { get; }

        /// <summary>
        /// The system state the driver returned for this action. The model stores it here before
        /// it checks the result, so it is available even when the action failed.
        /// </summary>
        public Dictionary<int, object> systemState { get; internal set; }

        /// <summary>
        /// Validates the settings of the action.
        /// </summary>
        /// <param name="validationError">The error of the first broken rule; on success an
        /// exception carrying only the action.</param>
        /// <returns>True if validation passes, else false.</returns>
        public abstract bool Validate(out PsiActionValidationException validationError);

        /// <summary>
        /// Returns the request dictionary of the action.
        /// </summary>
        /// <returns>The request, with the update reason's name under "name".</returns>
        /// <exception cref="PsiActionValidationException">Thrown when validation fails.</exception>
        public abstract Dictionary<string, object> ToDictionary();

        /// <summary>
        /// Converts a RAID level to the driver's value; the inverse of ConvertTo. Levels the driver
        /// has no value for (RAID3, RAID30, RAID50, RAID60) give managed_UNKNOWN.
        /// </summary>
        protected internal static PsiData.managed_RaidLevel ConvertToSsiRaidLevel(RaidLevelDomain raidLevel)
        {
            switch (raidLevel)
            {
                case RaidLevelDomain.RAID0:
                    return PsiData.managed_RaidLevel.MANAGED_RAID0;
                case RaidLevelDomain.RAID1:
                    return PsiData.managed_RaidLevel.MANAGED_RAID1;
                case RaidLevelDomain.RAID1e:
                    return PsiData.managed_RaidLevel.MANAGED_RAID1E;
                case RaidLevelDomain.RAID10:
                    return PsiData.managed_RaidLevel.MANAGED_RAID10;
                case RaidLevelDomain.IRRT:
                    return PsiData.managed_RaidLevel.MANAGED_IRRT;
                case RaidLevelDomain.RAID5:
                    return PsiData.managed_RaidLevel.MANAGED_RAID5;
                case RaidLevelDomain.RAID6:
                    return PsiData.managed_RaidLevel.MANAGED_RAID6;
                case RaidLevelDomain.RAIDSDR0:
                    return PsiData.managed_RaidLevel.MANAGED_RAIDSDR0;
                default:
                    return PsiData.managed_RaidLevel.managed_UNKNOWN;
            }
        }

        /// <summary>
        /// Converts a strip size to the driver's value; the inverse of ConvertTo. Sizes the driver
        /// has no value for (SS128MB) give MANAGED_STRIPSIZE_UNKNOWN.
        /// </summary>
        protected internal static PsiData.managed_StripSize ConvertToSsiStripSize(StripSizeDomain stripSize)
        {
            switch (stripSize)
            {
                case StripSizeDomain.SS2KB:
                    return PsiData.managed_StripSize.MANAGED_STRIPSIZE_2_SECTOR;
                case StripSizeDomain.SS4KB:
                    return PsiData.managed_StripSize.MANAGED_STRIPSIZE_4_SECTOR;
                case StripSizeDomain.SS8KB:
                    return PsiData.managed_StripSize.MANAGED_STRIPSIZE_8_SECTOR;
                case StripSizeDomain.SS16KB:
                    return PsiData.managed_StripSize.MANAGED_STRIPSIZE_16_SECTOR;
                case StripSizeDomain.SS32KB:
                    return PsiData.managed_StripSize.MANAGED_STRIPSIZE_32_SECTOR;
                case StripSizeDomain.SS64KB:
                    return PsiData.managed_StripSize.MANAGED_STRIPSIZE_64_SECTOR;
                case StripSizeDomain.SS128KB:
                    return PsiData.managed_StripSize.MANAGED_STRIPSIZE_128K;
                case StripSizeDomain.SS256KB:
                    return PsiData.managed_StripSize.MANAGED_STRIPSIZE_256K;
                case StripSizeDomain.SS512KB:
                    return PsiData.managed_StripSize.MANAGED_STRIPSIZE_512K;
                case StripSizeDomain.SS1MB:
                    return PsiData.managed_StripSize.MANAGED_STRIPSIZE_1M;
                case StripSizeDomain.SS2MB:
                    return PsiData.managed_StripSize.MANAGED_STRIPSIZE_2M;
                case StripSizeDomain.SS4MB:
                    return PsiData.managed_StripSize.MANAGED_STRIPSIZE_4M;
                case StripSizeDomain.SS8MB:
                    return PsiData.managed_StripSize.MANAGED_STRIPSIZE_8M;
                case StripSizeDomain.SS16MB:
                    return PsiData.managed_StripSize.MANAGED_STRIPSIZE_16M;
                case StripSizeDomain.SS32MB:
                    return PsiData.managed_StripSize.MANAGED_STRIPSIZE_32M;
                case StripSizeDomain.SS64MB:
                    return PsiData.managed_StripSize.MANAGED_STRIPSIZE_64M;
                default:
                    return PsiData.managed_StripSize.MANAGED_STRIPSIZE_UNKNOWN;
            }
        }

        /// <summary>
        /// Converts a RAID write hole policy to the driver's value; the inverse of ConvertTo.
        /// Invalid gives MANAGED_WRITE_HOLE_INVALID.
        /// </summary>
        protected internal static PsiData.managed_RaidWriteHole ConvertToSsiRwhPolicy(RaidWriteHoleDomain rwhPolicy)
        {
            switch (rwhPolicy)
            {
                case RaidWriteHoleDomain.Off:
                    return PsiData.managed_RaidWriteHole.MANAGED_WRITE_HOLE_OFF;
                case RaidWriteHoleDomain.Distributed:
                    return PsiData.managed_RaidWriteHole.MANAGED_WRITE_HOLE_DISTRIBUTED;
                case RaidWriteHoleDomain.JournalingDrive:
                    return PsiData.managed_RaidWriteHole.MANAGED_WRITE_HOLE_JOURNALING;
                default:
                    return PsiData.managed_RaidWriteHole.MANAGED_WRITE_HOLE_INVALID;
            }
        }

        /// <summary>
        /// Converts a spindown policy to the driver's value. Unknown gives
        /// MANAGED_NVC_SPINDOWN_POLICY_UNKNOWN.
        /// </summary>
        protected internal static PsiData.managed_NvcSpindownPolicy ConvertToIsiNvcSpindownPolicy(NvcSpindownPolicyDomain spindownPolicy)
        {
            switch (spindownPolicy)
            {
                case NvcSpindownPolicyDomain.Off:
                    return PsiData.managed_NvcSpindownPolicy.MANAGED_NVC_SPINDOWN_POLICY_OFF;
                case NvcSpindownPolicyDomain.Performance:
                    return PsiData.managed_NvcSpindownPolicy.MANAGED_NVC_SPINDOWN_POLICY_PERFORMANCE;
                case NvcSpindownPolicyDomain.Balanced:
                    return PsiData.managed_NvcSpindownPolicy.MANAGED_NVC_SPINDOWN_POLICY_BALANCED;
                case NvcSpindownPolicyDomain.PowerSaver:
                    return PsiData.managed_NvcSpindownPolicy.MANAGED_NVC_SPINDOWN_POLICY_POWER_SAVER;
                case NvcSpindownPolicyDomain.Default:
                    return PsiData.managed_NvcSpindownPolicy.MANAGED_NVC_SPINDOWN_POLICY_DEFAULT;
                default:
                    return PsiData.managed_NvcSpindownPolicy.MANAGED_NVC_SPINDOWN_POLICY_UNKNOWN;
            }
        }
    }

    /// <summary>
    /// CreateCacheAndDataVolume is used to create a Cache And Data Volume
    /// </summary>
    public class CreateCacheAndDataVolume : PsiAction
    {
        /// <summary>
        /// UInt64.MaxValue marks "no size chosen". While CacheVolumeSize still holds it,
        /// ToDictionary leaves the size key out entirely.
        /// </summary>
        private const ulong DEFAULT_CACHE_VOLUME_SIZE = UInt64.MaxValue;

        /// <summary>
        /// Cache Volume Size
        /// </summary>
        public ulong CacheVolumeSize = DEFAULT_CACHE_VOLUME_SIZE;

        /// <summary>
        /// Fast Disk Id
        /// </summary>
        public uint FastDiskId = 0;

        /// <summary>
        /// The constructor is private, so instances come only from Create. The base is given the
        /// update reason for creating a cache and data volume.
        /// </summary>
        private CreateCacheAndDataVolume() : base(UpdateReasonDomain.CreateCacheAndDataVolumeUpdateReason)
        {
        }

        /// <summary>
        /// Creates an CreateCacheAndDataVolumeAction.
        /// </summary>
        /// <returns>An CreateCacheAndDataVolumeAction object.</returns>
        public static CreateCacheAndDataVolume Create()
        {
            // A new action starts with CacheVolumeSize at the sentinel and FastDiskId at 0.
            // Callers set them before calling ToDictionary.
            return new CreateCacheAndDataVolume();
        }

        /// <summary>
        /// Validates the specific details of the PSI Action.
        /// </summary>
        /// <param name="validationError">PsiActionValidationException containing the error.</param>
        /// <returns>True if validation passes, else false.</returns>
        public override bool Validate(out PsiActionValidationException validationError)
        {
            // Nothing is checked here, so any FastDiskId, including 0, passes. The exception built
            // from the action alone stands for success and is never thrown.
            validationError = new PsiActionValidationException(this.Action);
            return true;
        }

        /// <summary>
        /// Returns a dictionary representation of the CreateCacheAndDataVolumeAction.
        /// </summary>
        /// <returns>The Cache and Data Volume.</returns>
        /// <exception cref="PsiActionValidationException">Thrown when validation fails.</exception>
        public override Dictionary<string, object> ToDictionary()
        {
            // Validation runs on every serialization, so an invalid object never becomes a
            // dictionary. The exception Validate built is thrown as is.
            if (!this.Validate(out PsiActionValidationException validationError))
            {
                throw validationError;
            }

            Dictionary<string, object> updateAction = new Dictionary<string, object>();
            // The request kind is sent as the member name of Action. Enum.GetName returns null for
            // a value that is not a defined member.
            updateAction.Add("name", Enum.GetName(this.Action.GetType(), this.Action));
            // With the size left at 18446744073709551615 (UInt64.MaxValue), the result has only
            // "name" and "FastDiskHandle". Any other value, including 0, adds "CacheVolumeSize".
            if (this.CacheVolumeSize != DEFAULT_CACHE_VOLUME_SIZE)
            {
                updateAction.Add("CacheVolumeSize", this.CacheVolumeSize);
            }
            // The key is "FastDiskHandle" although the field is FastDiskId. Dictionary keys
            // compare as case-sensitive strings, so exact spelling and casing must be kept.
            updateAction.Add("FastDiskHandle", this.FastDiskId);
            return updateAction;
        }
    }

    /// <summary>
    /// VolumeSetSpindownPolicyAction is used to change the spindown policy for an ISM volume.
    /// </summary>
    public class VolumeSetSpindownPolicyAction : PsiAction
    {
        /// <summary>
        /// The constructor is private, so instances come only from Create. The base receives the
        /// volume spindown update reason.
        /// </summary>
        private VolumeSetSpindownPolicyAction() : base(UpdateReasonDomain.SetSpindownPolicyVolumeUpdateReason)
        {
        }

        public VolumeData Volume
        {
            get;
            set;
        }

        public NvcSpindownPolicyDomain SpindownPolicy
        {
            get;
            set;
        }

        /// <summary>
        /// Creates VolumeSetSpindownPolicyAction.
        /// </summary>
        /// <returns>A VolumeSetSpindownPolicyAction object.</returns>
        public static VolumeSetSpindownPolicyAction Create()
        {
            // The object starts invalid on purpose. A null Volume and an Unknown policy both fail
            // Validate, so a caller must set both.
            return new VolumeSetSpindownPolicyAction()
            {
                Volume = null,
                SpindownPolicy = NvcSpindownPolicyDomain.Unknown
            };
        }

        /// <summary>
        /// Validates VolumeSetSpindownPolicyAction has a valid set of parameters.
        /// </summary>
        /// <param name="validationError">PsiActionValidationException containing the error.</param>
        /// <returns>True if validation passes, else false.</returns>
        public override bool Validate(out PsiActionValidationException validationError)
        {
            // Null is tested first so the later checks can dereference Volume. Only the first
            // failing rule is reported.
            if (this.Volume == null)
            {
                validationError = new PsiActionValidationException(this.Action, "Volume", "Volume cannot be null");
                return false;
            }

            // A detached VolumeData is rejected even when its VolumeID is not the invalid handle.
            if (this.Volume.IsDetached)
            {
                validationError = new PsiActionValidationException(this.Action, "Volume", "VolumeData object is detached");
                return false;
            }

            // This is the ID sent as "volume", so it must not equal PsiData.InvalidHandle.Value.
            if (this.Volume.VolumeID == PsiData.InvalidHandle.Value)
            {
                validationError = new PsiActionValidationException(this.Action, "Volume", "Volume.VolumeID cannot be an invalid handle");
                return false;
            }

            // Unknown is the Create default, so this catches a caller who never set the policy.
            if (this.SpindownPolicy == NvcSpindownPolicyDomain.Unknown)
            {
                validationError = new PsiActionValidationException(this.Action, "SpindownPolicy", "SpindownPolicy cannot be Unknown.");
                return false;
            }

            validationError = new PsiActionValidationException(this.Action);
            return true;
        }

        /// <summary>
        /// Returns a dictionary representation of the VolumeSetSpindownPolicyAction.
        /// </summary>
        /// <returns>The volume and spindownpolicy</returns>
        /// <exception cref="PsiActionValidationException">Thrown when validation fails.</exception>
        public override Dictionary<string, object> ToDictionary()
        {
            if (!this.Validate(out PsiActionValidationException validationError))
            {
                throw validationError;
            }

            Dictionary<string, object> updateAction = new Dictionary<string, object>();
            updateAction.Add("name", Enum.GetName(this.Action.GetType(), this.Action));
            // Only VolumeID goes into the request, not the VolumeData object.
            updateAction.Add("volume", this.Volume.VolumeID);
            // Unknown never reaches ConvertToIsiNvcSpindownPolicy, because Validate has already
            // rejected it.
            updateAction.Add("spindownPolicy", ConvertToIsiNvcSpindownPolicy(this.SpindownPolicy));
            return updateAction;
        }
    }

    /// <summary>
    /// DiskSetSpindownPolicyAction is used to change the spindown policy for an ISM cache disk.
    /// </summary>
    public class DiskSetSpindownPolicyAction : PsiAction
    {
        /// <summary>
        /// The constructor is private, so instances come only from Create. The base receives the
        /// disk spindown update reason.
        /// </summary>
        private DiskSetSpindownPolicyAction() : base (UpdateReasonDomain.SetSpindownPolicyDiskUpdateReason)
        {
               
        }
        
        /// <summary>
        /// Disk that is being updated
        /// </summary>
        public DiskData Disk
        {
            get;
            set;
        }

        public NvcSpindownPolicyDomain SpindownPolicy
        {
            get;
            set;
        }

        /// <summary>
        /// Creates DiskSetSpindownPolicyAction.
        /// </summary>
        /// <returns>A DiskSetSpindownPolicyAction object.</returns>
        public static DiskSetSpindownPolicyAction Create()
        {
            // The object starts invalid: a null Disk and an Unknown policy both fail Validate
            // until the caller sets them.
            return new DiskSetSpindownPolicyAction()
            {
                Disk = null,
                SpindownPolicy = NvcSpindownPolicyDomain.Unknown
            };

        }

        /// <summary>
        /// Validates DiskSetSpindownPolicyAction has a valid set of parameters.
        /// </summary>
        /// <param name="validationError">PsiActionValidationException containing the error.</param>
        /// <returns>True if validation passes, else false.</returns>
        public override bool Validate(out PsiActionValidationException validationError)
        {
            // Checks run in order (null, detached, invalid DeviceID, Unknown policy), and only the
            // first failure is reported.
            if (this.Disk == null)
            {
                validationError = new PsiActionValidationException(this.Action, "Disk", "Disk cannot be null");
                return false;
            }

            if (this.Disk.IsDetached)
            {
                validationError = new PsiActionValidationException(this.Action, "Disk", "DiskData object is detached");
                return false;
            }

            // DeviceID is what gets sent as "disk", so the invalid handle value is refused.
            if (this.Disk.DeviceID == PsiData.InvalidHandle.Value)
            {
                validationError = new PsiActionValidationException(this.Action, "Disk", "Disk.DeviceID cannot be an invalid handle");
                return false;
            }

            if (this.SpindownPolicy == NvcSpindownPolicyDomain.Unknown)
            {
                validationError = new PsiActionValidationException(this.Action, "SpindownPolicy", "SpindownPolicy cannot be Unknown.");
                return false;
            }

            validationError = new PsiActionValidationException(this.Action);
            return true;
        }

        /// <summary>
        /// Returns a dictionary representation of the DiskSetSpindownPolicyAction.
        /// </summary>
        /// <returns>The disk and spindownpolicy</returns>
        /// <exception cref="PsiActionValidationException">Thrown when validation fails.</exception>
        public override Dictionary<string, object> ToDictionary()
        {
            if (!this.Validate(out PsiActionValidationException validationError))
            {
                throw validationError;
            }

            Dictionary<string, object> updateAction = new Dictionary<string, object>();
            updateAction.Add("name", Enum.GetName(this.Action.GetType(), this.Action));
            // Only DeviceID is sent, not the DiskData object.
            updateAction.Add("disk", this.Disk.DeviceID);
            updateAction.Add("spindownPolicy", ConvertToIsiNvcSpindownPolicy(this.SpindownPolicy));
            return updateAction;
        }
    }

    /// <summary>
    /// SetBufferFlushAction is used to set buffer flush setting for NVCache backed volume
    /// </summary>
    public class SetBufferFlushAction : PsiAction
    {
        private SetBufferFlushAction() : base(UpdateReasonDomain.SetBufferFlush)
        {
        }

        public VolumeData Volume
        {
            get;
            set;
        }

        public bool bufferFlushSetting
        {
            get;
            set;
        }

        /// <summary>
        /// Creates SetBufferFlushAction.
        /// </summary>
        /// <returns>A SetBufferFlushAction object.</returns>
        public static SetBufferFlushAction Create()
        {
            // bufferFlushSetting defaults to false. An action whose setting is never assigned
            // therefore sends false.
            return new SetBufferFlushAction()
            {
                Volume = null,
                bufferFlushSetting = false
            };

        }

        /// <summary>
        /// Unlike the spindown actions, VolumeID is not compared with the invalid handle. Instead
        /// Volume.Volume must be non-null.
        /// </summary>
        public override bool Validate(out PsiActionValidationException validationError)
        {
            if (this.Volume == null)
            {
                validationError = new PsiActionValidationException(this.Action, "Volume", "Volume cannot be null");
                return false;
            }

            if (this.Volume.IsDetached)
            {
                validationError = new PsiActionValidationException(this.Action, "Volume", "VolumeData object is detached");
                return false;
            }

            // Only null is rejected here, whatever the message says about names.
            if (this.Volume.Volume == null)
            {
                validationError = new PsiActionValidationException(this.Action, "Volume", "Volume.Volume cannot be an invalid volume name");
                return false;
            }

            validationError = new PsiActionValidationException(this.Action);
            return true;
        }

        /// <summary>
        /// Returns a dictionary representation of the SetBufferFlushAction.
        /// </summary>
        /// <returns>The volume id and buffer flush setting</returns>
        /// <exception cref="PsiActionValidationException">Thrown when validation fails.</exception>
        public override Dictionary<string, object> ToDictionary()
        {
            if (!this.Validate(out PsiActionValidationException validationError))
            {
                throw validationError;
            }

            Dictionary<string, object> setBufferFlushAction = new Dictionary<string, object>();
            setBufferFlushAction.Add("name", Enum.GetName(this.Action.GetType(), this.Action));
            if (this.Volume != null)
            {
                // The key "volume" carries VolumeID, even though validation looked at
                // Volume.Volume and not at VolumeID.
                setBufferFlushAction.Add("volume", this.Volume.VolumeID);
            }
            // The setting is always sent, whether true or false.
            setBufferFlushAction.Add("bufferFlushSetting", this.bufferFlushSetting);

            return setBufferFlushAction;
        }
    }

    /// <summary>
    /// EnableNGSAAction is used to enable NGSA.
    /// </summary>
    public class EnableNGSAAction : PsiAction
    {
        /// <summary>
        /// The constructor is private, so instances come only from Create. The base receives the
        /// NGSA enable update reason.
        /// </summary>
        private EnableNGSAAction()
            : base(UpdateReasonDomain.NgsaEnableConcatenatedDisk)
        {
        }

        public DiskData FastDisk
        {
            get;
            set;
        }

        public DiskData SlowDisk
        {
            get;
            set;
        }

        public bool IsSeparationSafe
        {
            get;
            set;
        }

        /// <summary>
        /// Creates EnableNGSAAction.
        /// </summary>
        /// <returns>An EnableNGSAAction object.</returns>
        public static EnableNGSAAction Create()
        {
            // IsSeparationSafe defaults to true and is never validated. Both disks start null and
            // must be set before serializing.
            return new EnableNGSAAction()
            {
                IsSeparationSafe = true,
                FastDisk = null,
                SlowDisk = null
            };
        }

        /// <summary>
        /// Validates the specific details of the PSI Action.
        /// </summary>
        /// <param name="validationError">PsiActionValidationException containing the error.</param>
        /// <returns>True if validation passes, else false.</returns>
        public override bool Validate(out PsiActionValidationException validationError)
        {
            // The fast disk is checked before the slow one. When both are bad, only the FastDisk
            // error is reported.
            if (this.FastDisk == null)
            {
                validationError = new PsiActionValidationException(this.Action, "FastDisk", "FastDisk cannot be null");
                return false;
            }

            if (this.FastDisk.IsDetached)
            {
                validationError = new PsiActionValidationException(this.Action, "FastDisk", "FastDisk object is detached");
                return false;
            }

            if (this.FastDisk.DeviceID == PsiData.InvalidHandle.Value)
            {
                validationError = new PsiActionValidationException(this.Action, "FastDisk", "FastDisk.DeviceID cannot be an invalid handle");
                return false;
            }

            // The slow disk gets the same three checks as the fast disk: not null, not detached,
            // and no invalid DeviceID.
            if (this.SlowDisk == null)
            {
                validationError = new PsiActionValidationException(this.Action, "SlowDisk", "SlowDisk cannot be null");
                return false;
            }

            if (this.SlowDisk.IsDetached)
            {
                validationError = new PsiActionValidationException(this.Action, "SlowDisk", "SlowDisk object is detached");
                return false;
            }

            if (this.SlowDisk.DeviceID == PsiData.InvalidHandle.Value)
            {
                validationError = new PsiActionValidationException(this.Action, "SlowDisk", "SlowDisk.DeviceID cannot be an invalid handle");
                return false;
            }

            validationError = new PsiActionValidationException(this.Action);
            return true;
        }

        /// <summary>
        /// Returns a dictionary representation of the EnableNGSAAction.
        /// </summary>
        /// <returns>The Fast and Slow Disk ID</returns>
        /// <exception cref="PsiActionValidationException">Thrown when validation fails.</exception>
        public override Dictionary<string, object> ToDictionary()
        {
            if (!this.Validate(out PsiActionValidationException validationError))
            {
                throw validationError;
            }

            Dictionary<string, object> enableNGSAAction = new Dictionary<string, object>();
            enableNGSAAction.Add("name", Enum.GetName(this.Action.GetType(), this.Action));
            // "isseparationsafe" is always sent, true or false. Note the all-lowercase key, unlike
            // "fastdiskID" and "slowdiskID".
            enableNGSAAction.Add("isseparationsafe", this.IsSeparationSafe);

            if (this.FastDisk != null)
            {
                // The key mixes cases as "fastdiskID". Keys are case-sensitive, so it must stay
                // exactly as spelled.
                enableNGSAAction.Add("fastdiskID", this.FastDisk.DeviceID);
            }

            if (this.SlowDisk != null)
            {
                enableNGSAAction.Add("slowdiskID", this.SlowDisk.DeviceID);
            }

            return enableNGSAAction;
        }
    }

    /// <summary>
    /// SeparateConcatenationAction is used to separate concatenated NGSA disks.
    /// </summary>
    public class SeparateConcatenationAction : PsiAction
    {
        private SeparateConcatenationAction()
            : base(UpdateReasonDomain.NgsaSeparateConcatenatedDisk)
        {
        }
        /// <summary>
        /// NGSA controller handle
        /// </summary>
        public ControllerData NgsaControllerHandle
        {
            get;
            set;
        }

        /// <summary>
        /// Creates SeparateConcatenationAction.
        /// </summary>
        /// <param name="controllerData">Controller on which NGSA disk separation is to be done.</param>
        /// <returns>An SeparateConcatenationAction object.</returns>
        public static SeparateConcatenationAction Create(ControllerData controllerData)
        {
            // The controller is fixed at creation. A null argument is accepted here and rejected
            // later by Validate.
            return new SeparateConcatenationAction()
            {
                NgsaControllerHandle = controllerData
            };
        }

        /// <summary>
        /// Validates the specific details of the PSI Action.
        /// </summary>
        /// <param name="validationError">PsiActionValidationException containing the error.</param>
        /// <returns>True if validation passes, else false.</returns>
        public override bool Validate(out PsiActionValidationException validationError)
        {
            // Only null and an invalid ControllerID are checked. There is no detached test for
            // ControllerData.
            if (NgsaControllerHandle == null)
            {
                validationError = new PsiActionValidationException(Action, "NgsaControllerHandle", "NgsaControllerHandle cannot be null");
                return false;
            }

            if (NgsaControllerHandle.ControllerID == PsiData.InvalidHandle.Value)
            {
                validationError = new PsiActionValidationException(Action, "NgsaControllerHandle", "NgsaControllerHandle.ControllerID cannot be an invalid handle");
                return false;
            }

            validationError = new PsiActionValidationException(Action);
            return true;
        }

        /// <summary>
        /// Returns a dictionary representation of the SeparateConcatenationAction.
        /// </summary>
        /// <returns>The NGSA Controller Handle.</returns>
        /// <exception cref="PsiActionValidationException">Thrown when validation fails.</exception>
        public override Dictionary<string, object> ToDictionary()
        {
            if (!Validate(out var validationError))
            {
                throw validationError;
            }

            // "NgsaControllerHandle" carries ControllerID, not the ControllerData object.
            return new Dictionary<string, object>
            {
                { "name", Enum.GetName(Action.GetType(), Action) },
                { "NgsaControllerHandle", NgsaControllerHandle.ControllerID }
            };
        }
    }

    /// <summary>
    /// IntelHybridDiskSubClassCodeSwitch is used to switch a hybrid disk to its cache disk sub class code.
    /// </summary>
    public class IntelHybridDiskSubClassCodeSwitch : PsiAction
    {
        private IntelHybridDiskSubClassCodeSwitch()
            : base(UpdateReasonDomain.NgsaSwitchToCacheDisk)
        {
        }

        public DiskData SelectedDiskData
        {
            get;
            set;
        }

        /// <summary>
        /// Creates IntelHybridDiskSubClassCodeSwitch.
        /// </summary>
        /// <param name="diskData">Disk whose sub class code is to be switched.</param>
        /// <returns>An IntelHybridDiskSubClassCodeSwitch object.</returns>
        public static IntelHybridDiskSubClassCodeSwitch Create(DiskData diskData)
        {
            // A null disk is accepted here. Validate rejects it before any dictionary is built.
            return new IntelHybridDiskSubClassCodeSwitch()
            {
                SelectedDiskData = diskData
            };
        }

        /// <summary>
        /// Validates the specific details of the PSI Action.
        /// </summary>
        /// <param name="validationError">PsiActionValidationException containing the error.</param>
        /// <returns>True if validation passes, else false.</returns>
        public override bool Validate(out PsiActionValidationException validationError)
        {
            // Only null and an invalid DeviceID fail. A detached DiskData is not tested here,
            // unlike the other disk actions.
            if (this.SelectedDiskData == null)
            {
                validationError = new PsiActionValidationException(this.Action, "SelectedDiskData", "SelectedDiskData cannot be null");
                return false;
            }

            if (this.SelectedDiskData.DeviceID == PsiData.InvalidHandle.Value)
            {
                validationError = new PsiActionValidationException(this.Action, "SelectedDiskData", "SelectedDiskData.DeviceID cannot be an invalid handle");
                return false;
            }

            validationError = new PsiActionValidationException(this.Action);
            return true;
        }

        /// <summary>
        /// Returns a dictionary representation of the IntelHybridDiskSubClassCodeSwitch.
        /// </summary>
        /// <returns>Selected Disk's Device ID.</returns>
        /// <exception cref="PsiActionValidationException">Thrown when validation fails.</exception>
        public override Dictionary<string, object> ToDictionary()
        {
            if (!this.Validate(out PsiActionValidationException validationError))
            {
                throw validationError;
            }

            // "SelectedDiskHandle" carries the disk's DeviceID.
            return new Dictionary<string, object>
            {
                { "name", Enum.GetName(this.Action.GetType(), this.Action) },
                { "SelectedDiskHandle", this.SelectedDiskData.DeviceID }
            };
        }
    }

}
