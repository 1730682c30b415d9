/*
 * Lists the states a volume can report as one enum whose explicit integer values run without gaps
 * from 0 to 42, so each state has one fixed number.
 */
namespace PSI
{
  /// <summary>
  /// Changing a number changes what stored or cast integers mean, and a cast from an int outside 0
  /// to 42 still compiles but names no member.
  /// </summary>
  public enum VolumeStateDomain
  {
    // The state of the volume is unknown - This may
    // used as the default value
    Unknown = 0,

    Normal = 1,

    Degraded = 2,           

    Failed = 3,

    Initializing = 4,

    Rebuilding = 5,

    Verifying = 6,

    VerifyAndFix = 7,

    GeneralMigration = 8,

    Locked = 9,
    Uninitialized = 10,

    UnknownMapState = 11,
    StateChanging = 12,
    DiskReplace = 13,

    UnknownMigrationType = 14,
    BrokenClone = 15,

    NonRedundantVolumeFailedDisk = 16,

     
    /// <summary>
    /// Values 17 to 30 all carry the Manual prefix, and several reappear without it from 31 on; for
    /// example, ManualRecoveryFailed is 19 and RecoveryFailed is 33.
    /// </summary>
    ManualNormal = 17,
    ManualRecoveryNotPresent = 18,
    ManualRecoveryFailed = 19,
    ManualSyncing = 20,
    ManualNoBackup = 21,
    ManualRecoveryNotPresentNoBackup = 22,
    ManualRecoveryMounted = 23,
    ManualRecoveryInUse = 24,
    ManualRecoveryInUseMasterNotPresent = 25,
    ManualRecoveryInUseMasterFailed = 26,
    ManualRecoveryInUseNoBackup = 27,
    ManualRecoveryInUseMasterNotPresentNoBackup = 28,
    ManualRecoveryInUseMasterMounted = 29,
    ManualReverseSyncing = 30,

    DCPowerSave = 31,
    RecoveryNotPresent = 32,
    RecoveryFailed = 33,
    RecoveryInUse = 34,
    Syncing = 35,
    SyncPausedDCPowerSave = 36,
    RecoveryNotPresentNoBackup = 37,
    RecoveryInUseMasterNotPresent = 38,
    RecoveryInUseMasterFailed = 39,
    ReverseSyncing = 40,
    RecoveryInUseDCPowerSave = 41,
    RecoveryInUseMasterNotPresentNoBackup = 42
  }



}
