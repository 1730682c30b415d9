using System;
using System.Collections.Generic;
using System.Text;

namespace PSI
{
  /// <summary>
  /// Renames a volume action class
  /// </summary>
  public class VolumeRenameAction : PsiAction
  {
    #region Constructor
    /// <summary>
    /// Private constructor to be called from Create() factory function
    /// </summary>
    private VolumeRenameAction() : base( UpdateReasonDomain.VolumeRename )
    {
    }
    #endregion

    #region Public Properties
    /// <summary>
    /// New name of the volume
    /// </summary>
    public string NewName { get; set; }
    /// <summary>
    /// The volume to rename
    /// </summary>
    /// \remarks The volume must not be null
    public VolumeData Volume { get; set; }

    #endregion

    #region Public Static Create Factory Function
    /// <summary>
    /// Action factory method for \p VolumeRenameAction class
    /// </summary>
    /// \returns an instance of \p VolumeRenameAction class with defaults for modifying
    public static VolumeRenameAction Create()
    {
      // Volume and NewName start as null, so both must be set before ToDictionary will succeed.
      return new VolumeRenameAction()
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
      // Validate runs first, so newName is never null or empty when it is sent.
      if( Validate( out validationError ) == false ) { throw validationError; }

      Dictionary<String, Object> settingsDict = new Dictionary<string, object>();
      settingsDict.Add( "name", Enum.GetName( Action.GetType(), Action ) );
      if( Volume != null )
      {
        settingsDict.Add( "volume", Volume.VolumeID );
      }
      settingsDict.Add( "newName", NewName );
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
      if( string.IsNullOrEmpty( NewName ) )
      {
        validationError = new PsiActionValidationException( Action, "NewName", "New volume name cannot be null or empty string" );
        return false;
      }
      // The limit is 16 UTF-16 chars. The byte check below then requires printable ASCII that is
      // not in INVALID_VOLUME_NAME_CHARS.
      if( NewName.Length > 16 )
      {
        validationError = new PsiActionValidationException( Action, "NewName", string.Format( "Volume name cannot be greater than {0} characters in length", 16 ) );
        return false;
      }
      byte[] volumeName = Encoding.Default.GetBytes( NewName );
      foreach( byte c in volumeName )
      {
        if( c < 32 || c > 126 || Array.IndexOf<byte>( INVALID_VOLUME_NAME_CHARS, c ) != -1 )
        {
          validationError = new PsiActionValidationException( Action, "NewName", "Volume name contains one or more invalid characters" );
          return false;
        }
      }
      validationError = new PsiActionValidationException( Action );
      return true;
    }
    #endregion
  }
}
