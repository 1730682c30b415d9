using System;
using System.Collections.Generic;
using System.Text;

namespace PSI
{
  /// <summary>
  /// Volume Create From Array (VCFAction) action class
  /// </summary>
  public class VolumeCreateFromArrayAction : PsiAction
  {
    #region Constructor
    /// <summary>
    /// Private constructor to be called from Create() factory function
    /// </summary>
    private VolumeCreateFromArrayAction() : base( UpdateReasonDomain.VolumeCreateFromArray )
    {
    }
    #endregion
    #region Public Properties
    /// <summary>
    /// The RAID array to create the new volume on
    /// </summary>
    public ArrayData Array { get; set; }

    /// <summary>
    /// An optional DiskData object to use as the journaling drive
    /// </summary>
    public DiskData journalingDrive { get; set; }

    /// <summary>
    /// The volume properties of the new volume to be created
    /// </summary>
    public VolumeData NewVolume { get; set; }

    /// <summary>
    /// The RAID level of the new volume to be created.
    /// </summary>
    public RaidLevelDomain RaidLevel { get; set; }
    #endregion

    #region Public Static Create Factory Function
    /// <summary>
    /// Action factory method for \p VolumeCreateFromArrayAction  class
    /// </summary>
    /// \returns an instance of VolumeCreateFromArrayAction class with defaults for modifying
    public static VolumeCreateFromArrayAction Create()
    {
      // Array and NewVolume start as null, and RaidLevel starts as Unknown. All three must be set
      // or Validate fails.
      return new VolumeCreateFromArrayAction()
      {
        RaidLevel = RaidLevelDomain.Unknown,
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
      PsiActionValidationException validationError;
      // This throws the validation exception, so a dictionary is only built for a valid action.
      if( Validate( out validationError ) == false ) { throw validationError; }

      Dictionary<String, Object> settingsDict = new Dictionary<string, object>();
      settingsDict.Add( "name", Enum.GetName( Action.GetType(), Action ) );
      // Only the array's ID is sent. Validate has already required a non-null, attached, stable
      // array.
      if (Array != null)
      {
        settingsDict.Add( "array", Array.ArrayID );
      }
      settingsDict.Add( "raidLevel", PsiAction.ConvertToSsiRaidLevel( RaidLevel ) );
      if( journalingDrive != null )
      {
        settingsDict.Add( "journalingDrive", journalingDrive.DeviceID );
      }
      if (NewVolume != null)
      {
        settingsDict.Add( "volumeName", NewVolume.Volume );

        settingsDict.Add( "stripSize", PsiAction.ConvertToSsiStripSize( NewVolume.StripSize ) ); // add strip size to dict
        settingsDict.Add( "volumeSizeBytes", NewVolume.TotalSize ); // add volume size in virtual bytes to dict
        settingsDict.Add( "raidWriteHole", PsiAction.ConvertToSsiRwhPolicy( NewVolume.RaidWriteHole ) ); // add raid write hole policy to dict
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
      // Checks run in order and the first failure is returned. Array comes before the RAID level
      // and the volume settings.
      if( Array == null)
      {
        validationError = new PsiActionValidationException( Action, "Array" );
        return false;
      }
      if( Array.IsDetached )
      {
        validationError = new PsiActionValidationException( Action, "Array", string.Format("ArrayData object is detached") );
        return false; 
      }
      // A volume can only be added to an array whose state is Stable.
      if( Array.ArrayState != ArrayStateDomain.Stable )
      {
        validationError = new PsiActionValidationException( Action, "Array", string.Format("A new volume cannot be added to RAID Array \"{0}\" because the array is not stable", Array.Array ) );
        return false; 
      }
      if( RaidLevel == RaidLevelDomain.Unknown )
      {
        validationError = new PsiActionValidationException( Action, "RaidLevel", string.Format( "RAID level is not set for CreateVolumeFromArray action" ) );
        return false;
      }
      if( PsiAction.ConvertToSsiRaidLevel( RaidLevel ) == PsiData.managed_RaidLevel.managed_UNKNOWN )
      {
        validationError = new PsiActionValidationException( Action, "RaidLevel", string.Format( "RAID level of \"{0}\" ({0:d}) is not valid for VolumeCreateFromArray action", RaidLevel ) );
        return false;
      }
      if( NewVolume == null )
      {
        // The reported field name here is "Volume", not "NewVolume".
        validationError = new PsiActionValidationException( Action, "Volume" );
        return false;
      }
      // The new volume must be detached, which means it describes a volume that does not exist
      // yet.
      if( NewVolume.IsDetached == false )
      {
        validationError = new PsiActionValidationException( Action, "NewVolume", "NewVolume VolumeData object must be detached for volume create from array action" );
        return false;
      }
      if( string.IsNullOrEmpty( NewVolume.Volume ) )
      {
        validationError = new PsiActionValidationException( Action, "NewVolume.Volume", "New volume name cannot be null or empty string" );
        return false;
      }
      if( NewVolume.Volume.Length > 16 )
      {
        validationError = new PsiActionValidationException( Action, "NewVolume.Volume", string.Format( "New volume name cannot be greater than {0} characters in length", 16 ) );
        return false;
      }
      // Each byte of the ANSI-encoded name must be in 32 to 126 and not in
      // INVALID_VOLUME_NAME_CHARS. System.Array is written in full because the Array property
      // hides the type name.
      byte[] volumeName = Encoding.Default.GetBytes( NewVolume.Volume );
      foreach( byte c in volumeName )
      {
        if( c < 32 || c > 126 || System.Array.IndexOf<byte>( INVALID_VOLUME_NAME_CHARS, c ) != -1 )
        {
          validationError = new PsiActionValidationException( Action, "NewVolume.Volume", "New volume name contains one or more invalid characters" );
          return false;
        }
      }
      if( PsiAction.ConvertToSsiStripSize( NewVolume.StripSize ) == PsiData.managed_StripSize.MANAGED_STRIPSIZE_UNKNOWN )
      {
        validationError = new PsiActionValidationException( Action, "NewVolume.StripSize", string.Format( "New volume strip size of \"{0}\" ({0:d}) is unknown or unsupported", NewVolume.StripSize ) );
        return false;
      }
      if( PsiAction.ConvertToSsiRwhPolicy( NewVolume.RaidWriteHole ) == PsiData.managed_RaidWriteHole.MANAGED_WRITE_HOLE_INVALID )
      {
        validationError = new PsiActionValidationException( Action, "NewVolume.RaidWriteHole", string.Format( "New volume RAID Write hole  \"{0}\" ({0:d}) is unsupported", NewVolume.RaidWriteHole ) );
        return false;
      }
      validationError = new PsiActionValidationException( Action );
      return true; 
    }
    #endregion
  }
}
