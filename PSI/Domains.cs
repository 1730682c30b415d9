/*
 * Declares the enumerations used across the namespace for states, device and RAID kinds, strip
 * sizes, feature lists and update reasons. No member is given an explicit value, so each member's
 * number is its position counting from zero, and the first member is what an unassigned field or
 * default() holds. StorageFilterData writes StorageFilterDomain members by name with Enum.GetName
 * and reads them back with Enum.Parse, so renaming a member stops stored rows from parsing. Adding
 * a member anywhere but the end changes the number of every member after it.
 */
namespace PSI
{
    #pragma warning disable 1591

    public enum ArrayStateDomain
    {
        Unknown,
        Stable,
        Migrating,
        Rebuilding,
        Expanding,
        Contracting,
        Initializing,
        Replacing
    } // End enum ArrayStateDomain

    public enum ChangeTriggerDomain
    {
        Unknown,
        User,
        System,
        Error
    } // End enum ChangeTriggerDomain

    /// <summary>
    /// There is no Unknown member, so an unset ComponentDomain value reads as CLI (0).
    /// </summary>
    public enum ComponentDomain
    {
        CLI,
        Controller,
        Driver,
        Help,
        Interface,
        Library,
        PreOs,
        Service,
        TrayIcon,
        UI,
        VMDdriver,
        NVMeDriver
    } // End enum ComponentDomain

    public enum ControllerDomain
    {
        Unknown,
        AHCI,
        NVME,
        VMD
    } // End enum ControllerDomain

    /// <summary>
    /// Holds the same names as SystemFeaturesDomain but in a different order, so casting the number
    /// from one to the other picks the wrong member. For example, GlobalSpare is 8 here, but 8 in
    /// SystemFeaturesDomain is EmailNotification; convert by name instead.
    /// </summary>
    public enum ControllerFeaturesDomain
    {
        ArrayAddDisk,
        ArrayCreate,
        AssignStoragePool,
        CacheTuning,
        DedicatedSpare,
        DiskMarkNormal,
        DiskMarkSpare,
        DiskUnlock,
        GlobalSpare,
        EmptyArraySupport,
        LimitEsataPortSpanning,
        NvsramSupport,
        PortMultipler,
        PassthroughCommands,
        RaidSupport,
        ReadPatrol,
        SataCaching,
        SocketLocate,
        RemoveDisk,
        TwoTbDiskSupport,
        TwoTbVolumeSupport,
        VolumeCancelVerify,
        VolumeCreateFromExisting,
        VolumeDelete,
        RaidLevelModify,
        VolumeRename,
        VolumeSetCachePolicy,
        VolumeSetRwhPolicy,
        XorSupport,
        RohiSupport,
        SupportsNvc,
        IRRT,
    }  // End enum ControllerFeaturesDomain

    public enum DeviceTypeDomain
    {
        Unknown,
        Controller,
        EndDevice
    } // End enum DeviceTypeDomain

    public enum DiskStateDomain
    {
        Unknown,
        Offline,
        Missing,
        Failed,
        SmartEventTriggered,
        ConfigIsUprev,
        Normal,
        Locked,
        Accelerated,
        ManualOffline,
        Unsupported,
        Incompatible
    } // End enum DiskStateDomain

    /// <summary>
    /// Shares names with ControllerDomain but not numbers: NVME is 3 here and 2 there, and VMD is 4
    /// here and 3 there.
    /// </summary>
    public enum DiskTypeDomain
    {
        Unknown,
        SATA,
        SAS,
        NVME,
        VMD
    } // End enum DiskTypeDomain

    public enum DiskUnlockStatusDomain
    {
        Unknown,
        Success,
        WrongPassword,
        MaxRetriesReached
    } // End enum DiskUnlockStatusDomain

    /// <summary>
    /// Invalid, not Unknown, is 0 and so the default; Unknown is 1 and None is 3.
    /// </summary>
    public enum DiskUsageDomain
    {
        Invalid,
        Unknown,
        ArrayMember,
        None,
        PassThru,
        OfflineArray,
        Spare,
        ArrayMemberReadOnlyMount,
        PassThruReadOnlyMount,
        EnhancedDisk,
        JournalingDrive
    } // End enum DiskUsageDomain

    public enum EndDeviceTypeDomain
    {
        Unknown,
        Disk,
        NonDiskStorage,
        NonStorage
    } // End enum EndDeviceTypeDomain

    public enum ExpanderTypeDomain
    {
        Unknown,
        EdgeExpander,
        FanoutExpander
    } // End enum ExpanderTypeDomain

    public enum HardwareSkuVrocModeDomain
    {
        Unknown,
        HardwareKey3story,
        HardwareKeyVROCStandard,
        HardwareKeyVROCPremium,
        HardwareKeyVROCIntelSSDonly
    } // End enum HardwareSkuVrocModeDomain

    public enum IrrtSyncDomain
    {
        Invalid,
        Manual,
        Automatic
    } // End enum IrrtSyncDomain

    /// <summary>
    /// None is 1, so an unset value reads as Unknown rather than None.
    /// </summary>
    public enum LockSecuritySettingsDomain
    {
        Unknown,
        None,
        High,
        Max
    } // End enum LockSecuritySettingsDomain

    /// <summary>
    /// Odd is 0 and Even is 1, the reverse of n % 2, so casting n % 2 gives the wrong member. For
    /// example, n = 4 gives 0, which is Odd.
    /// </summary>
    public enum NumericParityDomain
    {
        Odd,
        Even
    } // End enum NumericParityDomain

    public enum NvcHealthDomain
    {
        Healthy,
        Failing,
        Failed,
        Removed
    } // End enum NvcHealthDomain

    /// <summary>
    /// Unknown is last (8), so an unset value reads as Off. The transition members sit between the
    /// settled modes in number order.
    /// </summary>
    public enum NvcModeDomain
    {
        Off,
        OffToSafe,
        OffToPerformance,
        Safe,
        Performance,
        PerformanceToOff,
        PerformanceToSafe,
        Inconsistent,
        Unknown
    } // End enum NvcModeDomain

    public enum PartitionTypeDomain
    {
        Unknown,
        GPT,
        MBR
    } // End enum PartitionTypeDomain

    public enum PhyProtocolDomain
    {
        Unknown,
        SATA,
        SMP,
        STP,
        SSP,
        NVME
    } // End enum PhyProtocolDomain

    /// <summary>
    /// Numbers do not follow speed within one family: GEN4 is 7, which is above PCI_GEN3 at 6, so a
    /// numeric comparison mixes the two families.
    /// </summary>
    public enum PhySpeedDomain
    {
        Unknown,
        GEN1,
        GEN2,
        GEN3,
        PCI_GEN1,
        PCI_GEN2,
        PCI_GEN3,
        GEN4,
        PCI_GEN4
    } // End enum PhySpeedDomain

    public enum PrebootTypeDomain
    {
        Unknown,
        Legacy,
        EFI
    } // End enum PrebootTypeDomain

    /// <summary>
    /// IRRT is 6 and sits between RAID5 (5) and RAID3 (7), so the numbers do not order by RAID
    /// level.
    /// </summary>
    public enum RaidLevelDomain
    {
        Unknown,
        RAID0,
        RAID1,
        RAID10,
        RAID1e,
        RAID5,
        IRRT,
        RAID3,
        RAID6,
        RAID30,
        RAID50,
        RAID60,
        RAIDSDR0
    } // End enum RaidLevelDomain

    /// <summary>
    /// The suffix is not the value: Rsa0 is 1, Rsa1 is 2, Rsa5 is 3 and Rsa6 is 4.
    /// </summary>
    public enum RaidSizeAlgorithmDomain
    {
        Unknown,
        Rsa0,
        Rsa1,
        Rsa5,
        Rsa6
    } // End enum RaidSizeAlgorithmDomain

    /// <summary>
    /// Off is 0 and so the default, and Invalid is last at 3.
    /// </summary>
    public enum RaidWriteHoleDomain
    {
        Off,
        Distributed,
        JournalingDrive,
        Invalid
    } // End enum RaidWriteHoleDomain

    /// <summary>
    /// With a single member at 0, a new StorageFilterData starts with Feature set to
    /// RsteSpanningFilterSupport. Enum.Parse on any other stored name throws ArgumentException.
    /// </summary>
    public enum StorageFilterDomain
    {
        RsteSpanningFilterSupport
    } // End enum StorageFilterDomain

    /// <summary>
    /// Normal is 0, so an unset status reads as Normal rather than as a problem.
    /// </summary>
    public enum StorageStatusDomain
    {
        Normal,
        Warning,
        Error,
        ActiveTrial,
        ExpiredTrial
    } // End enum StorageStatusDomain

    /// <summary>
    /// Member n names 2 to the power n kilobytes. For example, SS2KB is 1 for 2 KB, SS1MB is 10 for
    /// 1024 KB, and SS128MB is 17 for 131072 KB. Inserting a member would break that relation.
    /// </summary>
    public enum StripSizeDomain
    {
        Unknown,
        SS2KB,
        SS4KB,
        SS8KB,
        SS16KB,
        SS32KB,
        SS64KB,
        SS128KB,
        SS256KB,
        SS512KB,
        SS1MB,
        SS2MB,
        SS4MB,
        SS8MB,
        SS16MB,
        SS32MB,
        SS64MB,
        SS128MB
    } // End enum StripSizeDomain

    /// <summary>
    /// Adds members the controller list lacks, such as EmailNotification and Enterprise, and places
    /// them elsewhere. IRRT is 11 here but 31 in ControllerFeaturesDomain.
    /// </summary>
    public enum SystemFeaturesDomain
    {
        ArrayAddDisk,
        ArrayCreate,
        AssignStoragePool,
        CacheTuning,
        DedicatedSpare,
        DiskMarkNormal,
        DiskMarkSpare,
        DiskUnlock,
        EmailNotification,
        EmptyArraySupport,
        GlobalSpare,
        IRRT,
        LimitEsataPortSpanning,
        NvsramSupport,
        PortMultipler,
        PassthroughCommands,
        RaidSupport,
        ReadPatrol,
        SataCaching,
        SocketLocate,
        RemoveDisk,
        TwoTbDiskSupport,
        TwoTbVolumeSupport,
        VolumeCancelVerify,
        VolumeCreateFromExisting,
        VolumeDelete,
        RaidLevelModify,
        VolumeRename,
        VolumeSetCachePolicy,
        VolumeSetRwhPolicy,
        XorSupport,
        RohiSupport,
        Enterprise,
        SupportsNvc,
        EnabledHelpForReadPatrol,
        EnabledHelpForVolumeCachePolicy,
        EnabledInformationAboutVmd,
        EnabledInformationAboutNvme,
        EnabledCloseRaidWriteHole
    } // End enum SystemFeaturesDomain

    public enum TrialStateDomain
    {
        Unknown,
        NotStarted,
        Started,
        Expired
    } // End enum TrialStateDomain

    /// <summary>
    /// Unknown is 0, so an update with no reason set reads as Unknown, not Error (1).
    /// </summary>
    public enum UpdateReasonDomain
    {
        Unknown,
        Error,
        DataLoad,
        DriverPoll,
        DriverUpdate,
        UpdateData,
        DiskClearMetadata,
        DiskMarkAsSpare,
        DiskMarkAsJournaling,
        DiskUnmarkAsJournaling,
        DiskUnmarkAsSpare,
        DiskMarkAsNormal,
        DiskUnlock,
        DiskAssignStoragePool,
        DiskResetSmartEvent,
        VolumeMarkAsNormal,
        VolumeRebuild,
        VolumeDelete,
        VolumeCreateFromDisks,
        VolumeCreateFromArray,
        RaidLevelModify,
        VolumeRename,
        AddDisksToArray,
        ExpandVolume,
        CanExpandVolume,
        VolumeSetCachePolicy,
        VolumeSetRwhPolicy,
        VolumeInitialize,
        VolumeVerify,
        VolumeCancelVerify,
        ArraySetWriteCacheState,
        PhyLocate,
        PhyRemove,
        SetReadPatrolState,
        Rescan,
        PassthroughCommand,
        ReadStorageArea,
        WriteStorageArea,
        RefreshPartitionInfo,
        SetRohiState,
        VolumeIrrtSync,
        VolumeIrrtMountPartner,
        VolumeIrrtUnMountPartner,
        VolumeIrrtSwapDisks,
        VolumeIrrtSetManualSync,
        VolumeIrrtSetAutomaticSync,
        VolumeIrrtCreate,
        VolumeConvertIrrtToRaid1,
        VolumeConvertRaid1ToIrrt,
        NvcDisassociate,
        CacheVolumeCreateFromDisks,
        VolumeSetCacheMode,
        DiskSetCacheMode,
        CacheVolumeCreateFromArray,
        CreateCacheAndDataVolumeUpdateReason,
        SetSpindownPolicyVolumeUpdateReason,
        SetSpindownPolicyDiskUpdateReason,
        SetBufferFlush,
        NgsaEnableConcatenatedDisk,
        NgsaSeparateConcatenatedDisk,
        NgsaSwitchToCacheDisk,
        ShrinkLastPartitionOnDisk,
        ConfigureLakeTiny
    } // End enum UpdateReasonDomain

    /// <summary>
    /// Unknown is 0 and Disabled is 1, so an unset policy reads as Unknown rather than Disabled.
    /// </summary>
    public enum VolumeCachePolicyDomain
    {
        Unknown,
        Disabled,
        WriteThroughCache,
        WriteBackCache
    } // End enum VolumeCachePolicyDomain

    #pragma warning restore  1591
} // End partial namespace PSI
