using System;
using System.Collections.Generic;

namespace PSI
{
  /// <summary>
  /// Adds disks to a RAID group action class
  /// </summary>
  public class AddDisksToArrayAction : PsiAction
  {
    #region Constructor
    /// <summary>
    /// Private constructor to be called from Create() factory function
    /// </summary>
    private AddDisksToArrayAction() : base( UpdateReasonDomain.AddDisksToArray )
    {
    }
    #endregion

    #region Public Properties

    /// <summary>
    /// The RAID group to add disks to
    /// </summary>
    /// \remarks The RAID Group must not be null
    public ArrayData Array { get; set; }

    /// <summary>
    /// List of DiskData objects to add to the RAID group
    /// </summary>
    /// \remarks The Disks collection must contain at least one element
    public List<DiskData> Disks { get; private set; }

    /// <summary>
    /// For volume expansion, the current volume to expand.
    /// Set to null for adding disks to a RAID group.
    /// </summary>
    public VolumeData Volume { get; set; }

    #endregion

    #region Public Static Create Factory Function
    /// <summary>
    /// Action factory method for \p AddDisksToArrayAction class
    /// </summary>
    /// \returns an instance of \p AddDisksToArrayAction class with defaults for modifying
    public static AddDisksToArrayAction Create()
    {
      // Array and Volume start as null. Disks starts empty and must get at least one disk.
      return new AddDisksToArrayAction()
      {
        Disks = new List<DiskData>(),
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
      if( Validate( out validationError ) == false ) { throw validationError; }

      Dictionary<String, Object> settingsDict = new Dictionary<string, object>();
      settingsDict.Add( "name", Enum.GetName( Action.GetType(), Action ) );
      if( Array != null )
      {
        settingsDict.Add( "array", Array.ArrayID );
      }
      if (Disks != null)
      {
        List<uint> diskIds = new List<uint>();
        foreach( DiskData disk in Disks ) { diskIds.Add( disk.DeviceID ); }
        settingsDict.Add( "disks", diskIds.ToArray() );
      }
      // Volume is optional. When it is set, the request also carries its ID, strip size and
      // current size.
      if( Volume != null )
      {
        settingsDict.Add( "volume", Volume.VolumeID );
        settingsDict.Add( "stripSize", PsiAction.ConvertToSsiStripSize( Volume.StripSize ) ); // add strip size to dict
        settingsDict.Add( "volumeSizeBytes", Volume.TotalSize ); // add volume size in virtual bytes to dict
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
    public override bool Validate( out PsiActionValidationException validationError )
    {
      // Volume is never validated here. Only the array and the disks are checked.
      if( Array == null )
      {
        validationError = new PsiActionValidationException( Action, "Array" );
        return false;
      }
      if( Array.IsDetached )
      {
        validationError = new PsiActionValidationException( Action, "Array", "ArrayData object is detached" );
        return false;
      }
      // Disks can only be added to an array whose state is Stable.
      if( Array.ArrayState != ArrayStateDomain.Stable )
      {
        validationError = new PsiActionValidationException( Action, "Array", string.Format("A disk cannot be added to RAID Array \"{0}\" because the array is not stable", Array.Array ) );
        return false; 
      }
      if( Disks == null || Disks.Count == 0 )
      {
        validationError = new PsiActionValidationException( Action, "Disks", "Add disks to array action requires at least one disk" );
        return false;
      }
      // Unlike create-from-disks, this loop has no duplicate-ID or invalid-handle check.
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
          validationError = new PsiActionValidationException( Action, "Disks", string.Format("Disk (ID={0}) is not in noraml state, disk must be normal to add to array", disk.DeviceID ) );
          return false;
        }
        if( disk.Usage != DiskUsageDomain.PassThru )
        {
          validationError = new PsiActionValidationException( Action, "Disks", string.Format( "Disk (ID={0}) is not a \"PassThru\" disk, disk must be pass through to add to array", disk.DeviceID ) );
          return false;
        }
      }
      validationError = new PsiActionValidationException( Action );
      return true;
    }
    #endregion
  }
}
