using System;
using System.Collections.Generic;
using System.Text;

namespace PSI
{
  /// <summary>
  /// Volume Create From Disks (VCFD) action class
  /// </summary>
  public class VolumeCreateFromDisksAction : PsiAction
  {
    #region Constructor
    /// <summary>
    /// Private constructor to be called from Create() factory function
    /// </summary>
    private VolumeCreateFromDisksAction() : base( UpdateReasonDomain.VolumeCreateFromDisks )
    {
    }
    #endregion

    #region Public Properties
    /// <summary>
    /// The list of physical disks to create the volume from
    /// </summary>
    public List<DiskData> Disks { get; private set; }

    /// <summary>
    /// An optional DiskData object to use as the journaling drive
    /// </summary>
    public DiskData journalingDrive { get; set; }

    /// <summary>
    /// An optional VolumeData object describing the new volume. If omitted default values for the new volume will be used.
    /// </summary>
    public VolumeData NewVolume { get; set; }

    /// <summary>
    /// The RAID level to create for the volume.
    /// </summary>
    public RaidLevelDomain RaidLevel { get; set; }

    /// <summary>
    /// An optional DiskData object that contains the same data contained in one one the items of \a Disks.
    /// </summary>
    public DiskData SourceDisk { get; set; }
    #endregion

    #region Public Static Create Factory Function
    /// <summary>
    /// Action factory method for \p VolumeCreateFromDisksAction  class
    /// </summary>
    /// \returns an instance of VolumeCreateFromDisksAction class with defaults for modifying
    public static VolumeCreateFromDisksAction Create()
    {
      // Disks starts as an empty list and has a private setter, so callers fill it with Add.
      // RaidLevel starts as Unknown, which Validate rejects until a real level is set.
      return new VolumeCreateFromDisksAction()
      {
        Disks = new List<DiskData>(),
        RaidLevel = RaidLevelDomain.Unknown,
        SourceDisk = null,
        journalingDrive = null, 
      };
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Write out a Dictionary representation of this object that can be passed to ProcessAction in the PSI
    /// </summary>
    /// <returns>The Dictionary that represents this action</returns>
    public override Dictionary<string, object> ToDictionary()
    {
      // Validation runs first, so an invalid action throws the validation exception and never
      // produces a partial dictionary.
      PsiActionValidationException validationError;
      if( Validate( out validationError ) == false ) { throw validationError; }

      Dictionary<String, Object> settingsDict = new Dictionary<string, object>();
      settingsDict.Add( "name", Enum.GetName( Action.GetType(), Action ) );
      // After Validate passes, Disks is non-empty and holds no nulls. Only device IDs go into the
      // request, in list order.
      if( Disks != null )
      {
        List<uint> diskIds = new List<uint>();
        foreach( DiskData disk in Disks) { diskIds.Add( disk.DeviceID ); }
        settingsDict.Add( "disks", diskIds.ToArray() );
      }
      // SourceDisk is sent only by its DeviceID. Validate has already checked that it is one of
      // the Disks.
      if( SourceDisk != null )
      {
        settingsDict.Add( "source", SourceDisk.DeviceID );
      }
      if( journalingDrive != null )
      {
        settingsDict.Add( "journalingDrive", journalingDrive.DeviceID );
      }
      // raidLevel is always sent. Validate has already made sure it converts to a known level.
      settingsDict.Add( "raidLevel", PsiAction.ConvertToSsiRaidLevel( RaidLevel ) );
      // NewVolume is always non-null after validation. The null check keeps this method from
      // failing if it is reached another way.
      if( NewVolume != null )
      {
        settingsDict.Add( "volumeName", NewVolume.Volume );

        settingsDict.Add( "stripSize", PsiAction.ConvertToSsiStripSize( NewVolume.StripSize ) ); // add strip size to dict
        settingsDict.Add( "raidWriteHole", PsiAction.ConvertToSsiRwhPolicy( NewVolume.RaidWriteHole ) ); // add raid write hole policy to dict
        settingsDict.Add( "volumeSizeBytes", NewVolume.TotalSize ); // add volume size in virtual bytes to dict
      }
      return settingsDict;
    }

    #endregion

    #region Public Methods
    /// <summary>
    /// Validate the state of the action. Checks that required fields are set and that data is valid.
    /// </summary>
    /// <param name="validationError">
    /// Out param that will contain \p PsiActionValidationException describing validation failure
    /// </param>
    /// <returns>true if the action was validated</returns>
    public override bool Validate( out PsiActionValidationException validationError)
    {
      // An empty or null list is rejected before the loop, so a volume is never requested with no
      // disks.
      if( Disks == null || Disks.Count == 0 )
      {
        validationError = new PsiActionValidationException( Action, "Disks", "Create volume from disks action requires at least one disk" );
        return false;
      }
      // This holds the IDs seen so far, so a second disk with the same DeviceID fails the
      // duplicate check below.
      List<uint> diskIds = new List<uint>( Disks.Count );
      foreach( DiskData disk in Disks )
      {
        if( disk == null )
        {
          validationError = new PsiActionValidationException( Action, "Disks", string.Format( "Disks parameter cannot contain a null value" ) );
          return false;
        }
        if( disk.IsDetached )
        {
          validationError = new PsiActionValidationException( Action, "Disks", "Disks parametercontains at least one detached DiskData object" );
          return false;
        }
        if( disk.DeviceID == PsiData.InvalidHandle.Value )
        {
          validationError = new PsiActionValidationException( Action, "Disks", "Disks parameter contains at least one DiskData object with an invaild DeviceID." );
          return false;
        }
        if( disk.State != DiskStateDomain.Normal )
        {
          validationError = new PsiActionValidationException( Action, "Disks", string.Format( "Disk (ID={0}) is not in noraml state, disk must be normal to add to array", disk.DeviceID ) );
          return false;
        }
        if( disk.Usage != DiskUsageDomain.PassThru )
        {
          validationError = new PsiActionValidationException( Action, "Disks", string.Format( "Disk (ID={0}) is not a \"PassThru\" disk, disk must be pass through to add to array", disk.DeviceID ) );
          return false;
        }
        if( diskIds.Contains( disk.DeviceID ) )
        {
          validationError = new PsiActionValidationException( Action, "Disks", string.Format( "Disks parameter contains duplicate DiskID (0x{0})", disk.DeviceID ) );
          return false;
        }
        diskIds.Add( disk.DeviceID );
      }
      // List.Contains uses the element's Equals. Unless DiskData overrides it, an equal copy that
      // is a different object fails this check.
      if( SourceDisk != null && Disks.Contains( SourceDisk ) == false )
      {
        validationError = new PsiActionValidationException( Action, "SourceDisk", string.Format( "Source Disk must be null or a member of the Disks collection." ) );
        return false;
      }
      // Unknown is rejected first. A set level that still has no mapping is then caught by the
      // conversion check below.
      if( RaidLevel == RaidLevelDomain.Unknown )
      {
        validationError = new PsiActionValidationException( Action, "RaidLevel", string.Format( "RAID level is not set for CreateVolumeFromArray action" ) );
        return false;
      }
      if( PsiAction.ConvertToSsiRaidLevel( RaidLevel ) == PsiData.managed_RaidLevel.managed_UNKNOWN )
      {
        validationError = new PsiActionValidationException( Action, "RaidLevel", string.Format( "RAID level of \"{0}\" ({0:d}) is not valid for VolumeCreateFromDisks action", RaidLevel ) );
        return false;
      }
      if( NewVolume == null )
      {
        validationError = new PsiActionValidationException( Action, "NewVolume" );
        return false;
      }
      // A create action needs a detached VolumeData that describes a volume not yet made, not one
      // read from the system.
      if( NewVolume.IsDetached == false )
      {
        validationError = new PsiActionValidationException( Action, "NewVolume", "NewVolume VolumeData object must be detached for volume create actions" );
        return false; 
      }
      if( string.IsNullOrEmpty( NewVolume.Volume ) )
      {
        validationError = new PsiActionValidationException( Action, "NewVolume.Volume", "New volume name cannot be null or empty string" );
        return false;
      }
      // The length is counted in UTF-16 chars before encoding. For example, a 17-character name
      // fails here, whatever bytes it would encode to.
      if( NewVolume.Volume.Length > 16 )
      {
        validationError = new PsiActionValidationException( Action, "NewVolume.Volume",  string.Format( "Volume name cannot be greater than {0} characters in length", 16 ) );
        return false;
      }
      // This uses the system ANSI code page, so characters it cannot represent become replacement
      // bytes. Every byte must be printable ASCII (32 to 126) and must not be in
      // INVALID_VOLUME_NAME_CHARS.
      byte[] volumeName = Encoding.Default.GetBytes( NewVolume.Volume );
      foreach( byte c in volumeName )
      {
        if( c < 32 || c > 126 || Array.IndexOf<byte>( INVALID_VOLUME_NAME_CHARS, c ) != -1 )
        {
          validationError = new PsiActionValidationException( Action, "NewVolume.Volume", string.Format( "Volume name contains one or more invalid characters" ) );
          return false;
        }
      }
      if (PsiAction.ConvertToSsiStripSize(NewVolume.StripSize) == PsiData.managed_StripSize.MANAGED_STRIPSIZE_UNKNOWN)
      {
        validationError = new PsiActionValidationException(Action, "NewVolume.StripSize", string.Format("New volume strip size of \"{0}\" ({0:d}) is unknown or unsupported", NewVolume.StripSize));
        return false;
      }
      if (PsiAction.ConvertToSsiRwhPolicy(NewVolume.RaidWriteHole) == PsiData.managed_RaidWriteHole.MANAGED_WRITE_HOLE_INVALID)
      {
        validationError = new PsiActionValidationException(Action, "NewVolume.RaidWriteHole", string.Format("New volume raid write hole of \"{0}\" ({0:d}) is invalid", NewVolume.RaidWriteHole));
        return false;
      }
      // On success validationError is still set, with only the action, to satisfy the out
      // parameter. Callers should go by the return value.
      validationError = new PsiActionValidationException( Action );
      return true; 
    }
    #endregion
  }
}
