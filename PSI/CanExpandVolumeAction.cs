using System;
using System.Collections.Generic;


namespace PSI
{
  /// <summary>
  /// Checks whether a volume can be expanded action class
  /// </summary>
  public class CanExpandVolumeAction : PsiAction
  {
    #region Public Properties
    /// <summary>
    /// This is filled by ToDictionary with the request it built. It stays null until ToDictionary
    /// is called.
    /// </summary>
    public Dictionary<string, object> CanExpandVolumeDictionary { get; set; }
    #endregion
    #region Constructor
    /// <summary>
    /// Private constructor to be called from Create() factory function
    /// </summary>
    private CanExpandVolumeAction() : base( UpdateReasonDomain.CanExpandVolume )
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
    /// Action factory method for \p CanExpandVolumeAction class
    /// </summary>
    /// \returns an instance of \p CanExpandVolumeAction class with defaults for modifying
    public static CanExpandVolumeAction Create()
    {
      // Volume and NewVolumeSize start as null, so ToDictionary throws until both are set.
      return new CanExpandVolumeAction()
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

      // This is a new dictionary on each call, and the property is replaced each time, so it only
      // holds the last request built.
      CanExpandVolumeDictionary = new Dictionary<string, object>();
      CanExpandVolumeDictionary.Add( "name", Enum.GetName( Action.GetType(), Action ) );
      if( Volume != null )
      {
        CanExpandVolumeDictionary.Add( "volume", Volume.VolumeID );
      }
      if( NewVolumeSize != null )
      {
        CanExpandVolumeDictionary.Add( "NewVolumeSize", NewVolumeSize.Value );
      }
      // "CanExpand" is always added as true and is never computed here.
      CanExpandVolumeDictionary.Add( "CanExpand", true );
      return CanExpandVolumeDictionary;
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
      if( NewVolumeSize == null )
      {
        validationError = new PsiActionValidationException( Action, "NewVolumeSize", "New volume size was not set" );
        return false;
      }
      // These rules are the same as ExpandVolumeAction: 0 skips the comparison, and any other size
      // must be larger than TotalSize.
      if( NewVolumeSize != 0 && NewVolumeSize <= Volume.TotalSize )
      {
        validationError = new PsiActionValidationException( Action, "NewVolumeSize", string.Format( "The requested new volume size ({0}) must be greater than current volume size ({1} bytes).", NewVolumeSize, Volume.TotalSize ) );
        return false;
      }
      validationError = new PsiActionValidationException( Action );
      return true;
    }
    #endregion
  }
}
