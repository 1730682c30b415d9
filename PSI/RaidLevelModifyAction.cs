using System;
using System.Collections.Generic;

namespace PSI
{
  /// <summary>
  /// RAID Level Modify action class
  /// </summary>
  public class RaidLevelModifyAction : PsiAction
  {
    #region Constructor
    /// <summary>
    /// Private constructor to be called from Create() factory function
    /// </summary>
    private RaidLevelModifyAction() : base( UpdateReasonDomain.RaidLevelModify )
    {
    }
    #endregion
    #region Public Properties
    /// <summary>
    /// The list of disks to add to the source volume.
    /// </summary>
    public List<DiskData> Disks { get; private set; }

    /// <summary>
    /// The RAID level to set for the volume.
    /// </summary>
    public RaidLevelDomain RaidLevel { get; set; }

    /// <summary>
    /// The source volume to be converted
    /// </summary>
    /// \remarks Volume must not be null
    public VolumeData Volume { get; set; }
    #endregion
    #region Public Static Create Factory Function
    /// <summary>
    /// Action factory method for \p RaidLevelModifyAction class
    /// </summary>
    /// \returns an instance of RaidLevelModifyAction class with defaults
    public static RaidLevelModifyAction Create()
    {
      // Disks starts empty and may stay empty. In that case no "disks" key is sent.
      return new RaidLevelModifyAction()
      {
        Disks = new List<DiskData>(),
        RaidLevel = RaidLevelDomain.Unknown,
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
      if (Validate(out validationError) == false) { throw validationError; }

      Dictionary<String, Object> settingsDict = new Dictionary<string, object>();
      settingsDict.Add("name", Enum.GetName(Action.GetType(), Action));
      // stripSize and volumeSizeBytes are taken from the existing volume, not from new settings.
      if (Volume != null)
      {
        settingsDict.Add("volume", Volume.VolumeID);
        settingsDict.Add("stripSize", PsiAction.ConvertToSsiStripSize(Volume.StripSize)); // add strip size to dict
        settingsDict.Add("volumeSizeBytes", Volume.TotalSize); // add volume size in virtual bytes to dict
      }
      settingsDict.Add("raidLevel", PsiAction.ConvertToSsiRaidLevel(RaidLevel));
      // An empty Disks list leaves out the "disks" key, so only the RAID level is changed.
      if (Disks != null && Disks.Count > 0)
      {
        List<uint> diskIds = new List<uint>();
        foreach (DiskData disk in Disks) { diskIds.Add(disk.DeviceID); }
        settingsDict.Add( "disks", diskIds.ToArray() );
      }
      return settingsDict;
    }

    /// <summary>
    /// Validate the state of the action. Checks that required fields are set and that data is valid.
    /// </summary>
    /// <param name="validationError">
    /// Out param that will contain \p PsiActionValidationException describing validation failure
    /// </param>                         
    /// <returns>true if the action was validated</returns>
    public override bool Validate( out PsiActionValidationException validationError )
    {
      if( Volume == null )
      {
        validationError = new PsiActionValidationException( Action, "Volume" );
        return false;
      }
      // This action works on an existing volume, so it must be attached. That is the opposite of
      // the create actions.
      if( Volume.IsDetached )
      {
        validationError = new PsiActionValidationException( Action, "Volume", "Volume VolumeData object must not be detached for volume modify action" );
        return false;
      }
      if (PsiAction.ConvertToSsiStripSize( Volume.StripSize ) == PsiData.managed_StripSize.MANAGED_STRIPSIZE_UNKNOWN )
      {
        validationError = new PsiActionValidationException( Action, "Volume.StripSize", string.Format( "Volume strip size of \"{0}\" ({0:d}) is unknown or unsupported", Volume.StripSize ) );
        return false;
      }
      // Disks is optional here. There is no minimum count and no duplicate check, unlike the
      // create-from-disks action.
      if( Disks != null )
      { 
        foreach( DiskData disk in Disks )
        {
          if( disk == null ) 
          {
            validationError = new PsiActionValidationException( Action, "Disks", string.Format( "Disks list cannot contain a null value" ) );
            return false;
          }
          if( disk.IsDetached )
          {
            validationError = new PsiActionValidationException( Action, "Disks", "Disks contains at least one detached DiskData object" );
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
        }
      }
      if( RaidLevel == RaidLevelDomain.Unknown )
      {
        validationError = new PsiActionValidationException( Action, "RaidLevel", string.Format("RAID level is not set for VolumeModify action") );
        return false; 
      }
      if( PsiAction.ConvertToSsiRaidLevel( RaidLevel ) == PsiData.managed_RaidLevel.managed_UNKNOWN )
      {
        validationError = new PsiActionValidationException( Action, "RaidLevel", string.Format( "RAID level of \"{0}\" ({0:d}) is not valid for RaidLevelModify action", RaidLevel ) );
        return false;
      }
      validationError = new PsiActionValidationException( Action );
      return true;
    }
    #endregion
  }
}
