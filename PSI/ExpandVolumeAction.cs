using System;
using System.Collections.Generic;


namespace PSI
{
  /// <summary>
  /// Expands a volume action class
  /// </summary>
  public class ExpandVolumeAction : PsiAction
  {
    #region Constructor
    /// <summary>
    /// Private constructor to be called from Create() factory function
    /// </summary>
    private ExpandVolumeAction() : base( UpdateReasonDomain.ExpandVolume )
    {
    }
    #endregion

    #region Public Properties

    /// <summary>
    /// New size of the volume
    /// </summary>
    public ulong? NewVolumeSize { get; set; }
    /// <summary>
    /// The volume to expand
    /// </summary>
    /// \remarks The volume must not be null
    public VolumeData Volume { get; set; }

    #endregion

    #region Public Static Create Factory Function
    /// <summary>
    /// Action factory method for \p ExpandVolumeAction class
    /// </summary>
    /// \returns an instance of \p ExpandVolumeAction class with defaults for modifying
    public static ExpandVolumeAction Create()
    {
      // Volume and NewVolumeSize start as null, and Validate rejects both until they are set.
      return new ExpandVolumeAction()
      {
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
      if( Volume != null )
      {
        settingsDict.Add( "volume", Volume.VolumeID );
      }
      // The key is written "NewVolumeSize", capitalised, unlike the camelCase keys of the other
      // actions.
      if( NewVolumeSize != null )
      {
        settingsDict.Add( "NewVolumeSize", NewVolumeSize.Value );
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
      if( Volume == null )
      {
        validationError = new PsiActionValidationException( Action, "Volume" );
        return false;
      }
      if( Volume.IsDetached )
      {
        validationError = new PsiActionValidationException( Action, "Volume", "VolumeData object is detached" );
        return false;
      }
      if( Volume.State != VolumeStateDomain.Normal )
      {
        validationError = new PsiActionValidationException( Action, "Volume", "Cannot expand a volume that is not in the \"Normal\" state" );
        return false;
      }
      // The size is required, but 0 is accepted below.
      if( NewVolumeSize == null )
      {
        validationError = new PsiActionValidationException( Action, "NewVolumeSize", "New volume size was not set" );
        return false;
      }
      // A value of 0 skips the size comparison. Any other value must be larger than the current
      // size; for example, a TotalSize of 100 needs 101 or more.
      if( NewVolumeSize != 0 && NewVolumeSize <= Volume.TotalSize )
      {
        validationError = new PsiActionValidationException( Action, "NewVolumeSize", string.Format("The requested new volume size ({0}) must be greater than current volume size ({1} bytes).", NewVolumeSize, Volume.TotalSize ) );
        return false;
      }
      validationError = new PsiActionValidationException( Action );
      return true; 
    }
    #endregion
  }
}
