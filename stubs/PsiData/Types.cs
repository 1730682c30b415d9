// Stand-in for the storage driver's managed interface (namespace PsiData). The driver is a
// device and is not rebuilt here; these are the objects it reports, filled from the data file.
namespace PsiData
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    public static class InvalidHandle
    {
        public const uint Value = 0xFFFFFFFF;
    }

    public class managed_ScsiAddress
    {
        public byte host;
        public byte bus;
        public byte target;
        public byte lun;

        /// <summary>host in the low byte, then bus, target and lun.</summary>
        public uint ScsiId()
        {
            return (uint)(host | bus << 8 | target << 16 | lun << 24);
        }

        public void SetScsiId(uint scsiId)
        {
            host = (byte)scsiId;
            bus = (byte)(scsiId >> 8);
            target = (byte)(scsiId >> 16);
            lun = (byte)(scsiId >> 24);
        }
    }

    public class managed_ControllerAddress
    {
        public managed_ScsiAddress scsiAddress;
    }

    public class managed_HardwareVersion
    {
        public ushort vendorId;
        public ushort deviceId;
        public byte hardwareRevisionId;
        public byte subClassCode;
        public ushort subSystemId;
        public ushort subVendorId;
    }

    public class managed_VersionInfo
    {
        public uint majorVersion;
        public uint minorVersion;
        public uint hotFixNum;
        public uint buildNum;
    }

    public class managed_ControllerCapabilities
    {
        public bool XorSupport;
        public bool SupportsNvc;
        public bool SupportsNgsa;
        public bool ReadPatrol;
        public bool RohiSupport;
        public bool AOACSupported;
        public bool TrimRAID0Supported;
        public bool HDDUnlockSupported;
        public bool HybridHintingSupported;
        public bool Raid0Supported;
        public bool Raid1Supported;
        public bool Raid10Supported;
        public bool Raid1ESupported;
        public bool Raid5Supported;
        public bool RaidIrrtSupported;
        public bool StripSize4KbSupported;
        public bool StripSize8KbSupported;
        public bool StripSize16KbSupported;
        public bool StripSize32KbSupported;
        public bool StripSize64KbSupported;
        public bool StripSize128KbSupported;
        public bool StripSize256KbSupported;
        public bool StripSize512KbSupported;
        public bool StripSize1MbSupported;
        public bool StripSize2MbSupported;
        public bool StripSize4MbSupported;
        public bool StripSize8MbSupported;
        public bool TwoTbDiskSupport;
        public bool TwoTbVolumeSupport;
        public bool AggressiveLpm;
        public bool AutoPartialToSlumber;
        public bool AggressiveDeviceSleepManagementSupported;
        public bool DeviceSleepSupported;
        public bool DeviceSleepSlumberOnly;
        public bool BiosOsHandoff;
        public bool CommandCompletionCoalescing;
        public bool EnclosureManagementSupported;
        public bool NvmhciPresent;
        public bool PartialStateCap;
        public bool PioMultipleDrqBlock;
        public bool SlumberStateTransitionsSupported;
        public bool StaggeredSpinUp;
    }

    public class managed_SignatureFeatures
    {
        public bool signatureFeature_BasicInfo;
        public bool signatureFeature_Ngsa;
        public bool signatureFeature_CacheStats;
        public bool signatureFeature_DiskEnumerationion;
        public bool signatureFeature_DiskFirmware;
        public bool signatureFeature_DiskUnlock;
        public bool signatureFeature_NVMeDisk;
        public bool signatureFeature_RAID;
        public bool signatureFeature_CSMIAll;
        public bool signatureFeature_CSMISas;
    }

    public class managed_AhciControllerCsmiConfig
    {
        public int BiosMajorRevision;
        public int BiosMinorRevision;
        public int BiosBuildRevision;
        public int BiosReleaseRevision;
        public uint BoardId;
        public int BusType;
        public int ControllerClass;
        public uint ControllerFlags;
        public int FirmwareMajorRevision;
        public int FirmwareMinorRevision;
        public int FirmwareBuildRevision;
        public int FirmwareReleaseRevision;
        public int RedundantBiosMajorRevision;
        public int RedundantBiosMinorRevision;
        public int RedundantBiosBuildRevion;
        public int RedundantBiosReleaseRevision;
        public int RedundantFirmwareMajorRevision;
        public int RedundantFirmwareMinorRevision;
        public int RedundantFirmwareBuildRevision;
        public int RedundantFirmwareReleaseRevision;
        public string SerialNumber;
        public int SlotNumber;
        public int OfflineReason;
        public int Status;
    }

    public class managed_ControllerInfo
    {
        public uint controllerHandle;
        public string controllerName;
        public managed_ControllerType controllerType;
        public managed_ControllerAddress controllerAddress;
        public uint totalNumberOfPorts;
        public uint totalSupportedDisks;
        public managed_HardwareVersion hardwareVer;
        public bool readPatrolSupport;
        public bool readPatrolEnabled;
        public bool rohiSupport;
        public bool rohiEnabled;
        public managed_SkuMode HardwareSkuMode;
        public managed_PrebootType prebootType;
        public managed_TrialState trialState;
        public int remainingDays;
        /// <summary>InvalidHandle.Value when the controller has no RAID info.</summary>
        public uint raidInfoHandle = InvalidHandle.Value;
        public bool supportsRaid;
        public bool twoTbVolumePrebootSupport;
        public bool twoTbDiskPrebootSupport;
        public bool disableESataSpanning;
        public bool xorSupported;
        public bool nvsramSupported;
        public bool phyLocateSupport;
        public bool phyRemoveDiskSupport;
        public bool diskUnlockSupport;
        public bool assignStoragePoolSupport;
        public bool markAsNormalSupport;
        public bool volumeDeleteSupport;
        public bool arrayCreateSupport;
        public bool raidLevelModifySupport;
        public bool volumeRenameSupport;
        public bool addDisksToArraySupport;
        public bool volumeSetCachePolicySupport;
        public bool volumeCancelVerifySupport;
        public bool markAsSpareSupport;
        public managed_VersionInfo driverVersionInfo;
        public string driverVer;
        public managed_VersionInfo preBootMgrVersionInfo;
        public string prebootManagerVer;
        public int type;
        public uint maxPhysPerPort;
        public int buildType;
        public bool fuaEnabled;
        public managed_ControllerCapabilities capabilities;
        public managed_PrebootType prebootDriverType;
        public managed_AhciControllerCsmiConfig ahciCsmiConfig;
        public int NumberOfVolumes;
        public int NumberOfArrays;
        public int NumberOfDisks;
        public int NumberCommandSlotsPerPortSupported;
        public int NumberPorts;
        public uint PortsImplemented;
        public int InterfaceSpeed;
        public uint PathIDsImplemented;
        public uint TargetIDsImplemented;
        public managed_SignatureFeatures signatureFeatures;
    }

    public class managed_SupportedMigration
    {
        public managed_RaidLevel raidLevel;
        public bool diskAddRequired;
    }

    public class managed_RaidLevelInfo
    {
        public managed_RaidLevel raidLevel;
        public uint minDisks;
        public uint maxDisks;
        public bool evenDiskCount;
        public bool oddDiskCount;
        public bool defaultDomain;
        public bool isRedundant;
        public bool isSupported;
        public bool isCreated;
        public managed_RaidSizeAlgorithm sizeAlgorithm;
        public managed_StripSize defaultStripSize;
        public managed_StripSize intelSsdDefStripSize;
        [XmlArrayItem("StripSize")]
        public managed_StripSize[] stripSizesSupported;
        [XmlArrayItem("RaidWriteHole")]
        public managed_RaidWriteHole[] rwhSupported;
        [XmlArrayItem("Migration")]
        public managed_SupportedMigration[] supportedMigrations;
    }

    public class managed_RaidInfo
    {
        public uint maxDisksPerArray;
        public uint maxRaidDisksSupported;
        public uint maxVolumesPerArray;
        public uint maxVolumesPerHba;
        public bool supportsGlobalSpare;
        public bool supportsDedicatedSpare;
        public bool supportsCreateFromExisting;
        public bool supportsEmptyArrays;

        /// <summary>Filled from raidLevelInfoList, keyed by each entry's raidLevel.</summary>
        [XmlIgnore]
        public Dictionary<managed_RaidLevel, managed_RaidLevelInfo> raidLevelInfo = new Dictionary<managed_RaidLevel, managed_RaidLevelInfo>();

        /// <summary>The data file's form of raidLevelInfo.</summary>
        [XmlArray("raidLevelInfo"), XmlArrayItem("RaidLevelInfo")]
        public List<managed_RaidLevelInfo> raidLevelInfoList = new List<managed_RaidLevelInfo>();
    }

    public class managed_ArrayInfo
    {
        public uint arrayHandle;
        public uint controllerHandle;
        public string arrayName;
        public managed_ArrayState arrayState;
    }

    public class managed_VolumeInfo
    {
        public uint volumeHandle;
        public uint arrayHandle;
        public string volumeName;
        public managed_RaidLevel raidLevel;
        public managed_StripSize stripSize;
        public ulong totalSize;
        public managed_VolumeState volumeState;
        public managed_RaidWriteHole raidWriteHole;
        public managed_IrrtSyncSetting irrtSyncSetting;
        public bool isInitialized;
        public managed_VolumeCachePolicy cachePolicy;
    }

    public class managed_EndDeviceInfo
    {
        public uint endDeviceHandle;
        public uint controllerHandle;
        /// <summary>InvalidHandle.Value when the device is in no array.</summary>
        public uint arrayHandle = InvalidHandle.Value;
        public managed_EndDeviceType endDeviceType;
        public managed_DiskState diskState;
        public managed_DiskUsage diskUsage;
        public managed_DiskType diskType;
        public int dictPeripheralDeviceType;
        public string dictSerialNumber;
        public int dictSerialNumberLength;
        public string dictModel;
        public int dictPortId;
        public int dictPathId;
        public int dictTargetId;
        public ulong dictLbaCount;
        public uint dictQueueDepth;
        public string dictFirmware;
        /// <summary>Identifies the disk in PsiDirectAction.DiskSet*.</summary>
        public uint physicalDriveNumber;
        /// <summary>Answer of PsiDirectAction.CheckIfDiskNgsaValid.</summary>
        public managed_NGSA_DISK_VALID_STATUS ngsaDiskValidStatus;
    }

    public class managed_PhyInfo
    {
        public uint phyHandle;
        public uint controllerHandle;
        public managed_PhyProtocol protocol;
        public managed_PhySpeed speed;
        /// <summary>Identifies the phy in GetIsRTD3HotEnabled and GetPmInterface.</summary>
        public managed_ScsiAddress scsiAddress;
        public bool isRTD3HotEnabled;
        public int interfacePm;
        public int interfacePmTransitionsAllowed;
    }

    public class managed_PhyInterfacePm
    {
        public managed_ScsiAddress scsiAddress;
        public int interfacePm;
        public int interfacePmTransitionsAllowed;
    }

    public class managed_ValDevicePartitionTable
    {
        public uint deviceNumber;
        public int active;
        public int style;
        public ulong size;
        public int type;
        public int number;
    }

    public class managed_LakeTinyInfo
    {
        public bool lakeTinyIsSupported;
        public bool lakeTinyEnabled;
        public bool lakeTinyAutoMode;
        public byte lakeTinyGear;
        public string lakeTinyPowerScheme;
    }

    public class managed_ZpoddInfo
    {
        public uint endDeviceHandle;
        public int devicePowered;
        public int mediaInserted;
        public int powerUpTime;
        public int powerStatus;
        public int trayOpen;
        public int slotOrTray;
        public int nonGesnWakeUp;
    }

    public class managed_ValDiskIdentifyData
    {
        public uint EndDeviceHandle;
        public bool AdvancedPowerManagedEnabled;
        public ushort AdvancedPowerManagementLevel;
        public bool AdvancedPowerManagementSupported;
        public bool AsyncNotification;
        public bool DeterminateTrimSupported;
        public bool DeviceSleepSupported;
        public bool DeviceSleepEnabled;
        public bool DipmEnabled;
        public bool DipmSupported;
        public bool FuaSupported;
        public bool HipmSupported;
        public bool HpaSupported;
        public bool HybridHintingSupported;
        public bool HybridHintingEnabled;
        public bool Ieee1667Supported;
        public bool Lba48Supported;
        public ulong MaxLba;
        public bool PasswordProtected;
        public bool PuisEnabled;
        public bool PuisSupported;
        public bool ReturnsZeroTrimSupported;
        public bool TrimEnabled;
        public bool TrimSupported;
        public bool TrustedComputingFeatureSetSupported;
        public bool WriteUnc;
        public bool NcqSupported;
    }

    public class managed_NgsaDiskPair
    {
        public uint slowDisk;
        public uint fastDisk;
        public managed_NGSA_DISK_PAIR_STATUS status;
    }

    public class managed_NgsaInfo
    {
        public uint ConcatenatedVolumeHandle;
        public uint FastDiskHandle;
        public uint AcceleratedDiskHandle;
        public managed_NGSA_INITIAL_DATA_LOCATION InitialDataLocation;
        public managed_NGSA_SEPARATION_MODE SeparationMode;
        public managed_NGSA_MIGRATION_TYPE MigrationType;
        public managed_NGSA_VOLUME_CONCAT_STATE VolumeConcatState;
        public uint NgsaMigrationProgress;
        public uint NgsaBlockMigrationProgress;
        public uint NgsaBootOptimizationProgress;
        public uint NgsaBlockCacheSynchProgress;
        public managed_NGSA_OPERATION_STATUS OperationStatus;
        public managed_NGSA_PINNING_STATUS PinningStatus;
        public bool IsSupported;
        public bool IsSupported_CPU;
        public bool IsSupported_PCH;
        public bool IsSupported_OS;
        public bool IsSupported_Feature;
        public bool IsRestartRequired;
        public ulong NgsaFileCacheSplitPointLBA;
        public ulong NgsaFileCacheEndPointLBA;
        public ulong NgsaFileCacheSize;
        public ulong NgsaBlockCacheSize;
        public uint NgsaBlockCacheUsage;
    }

    /// <summary>The PSI code reads no member of it.</summary>
    public class managed_NvcInfo
    {
    }
}
