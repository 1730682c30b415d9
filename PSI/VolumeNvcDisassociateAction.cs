/*
 * Builds an NvcDisassociate request for one volume: Create returns an instance with no volume, the
 * caller sets Volume, and ToDictionary runs Validate first, so an unset or unusable volume is
 * thrown as a validation exception instead of becoming a payload.
 */
using System;
using System.Collections.Generic;

namespace PSI
{
    public class VolumeNvcDisassociateAction : PsiAction
    {
        VolumeData mVolume;

        /// <summary>
        /// Private constructor, so instances come only from Create; the base receives the
        /// NvcDisassociate reason.
        /// </summary>
        VolumeNvcDisassociateAction() : base( UpdateReasonDomain.NvcDisassociate ) { }

        public static VolumeNvcDisassociateAction Create()
        {
            VolumeNvcDisassociateAction retVal = new VolumeNvcDisassociateAction();
            retVal.Volume = null;
            return retVal;
        }

        public VolumeData Volume
        {
            get { return mVolume; }
            set { mVolume = value; }
        }

        /// <summary>
        /// Checks run in order and stop at the first failure: null, detached, not NV-cached, then
        /// an invalid handle ID; on success validationError still holds an exception built from
        /// Action alone, so callers must check the return value.
        /// </summary>
        public override bool Validate( out PsiActionValidationException validationError )
        {
            if( Volume == null )
            {
                validationError = new PsiActionValidationException( Action, "Volume", "Volume cannot be null" );
                return false;
            }
            else if( Volume.IsDetached )
            {
                validationError = new PsiActionValidationException( Action, "Volume", "VolumeData object is detached" );
                return false;
            }
            else if( !Volume.IsNvCache )
            {
                validationError = new PsiActionValidationException( Action, "Volume", "Volume.CachePolicy must not be Unknown or Disabled" );
                return false;
            }
            else if( Volume.VolumeID == PsiData.InvalidHandle.Value )
            {
                validationError = new PsiActionValidationException( Action, "Volume", "Volume.VolumeID cannot be an invalid handle" );
                return false;
            }
            else
            {
                validationError = new PsiActionValidationException( Action );
                return true;
            }
        }

        public override System.Collections.Generic.Dictionary<string, object> ToDictionary()
        {
            PsiActionValidationException e;
            if( !Validate( out e ) )
            {
                throw e;
            }
            // "name" is Action's enum member name from Type.GetEnumName; "cacheVolume" is the
            // volume's ID.
            return new System.Collections.Generic.Dictionary<string, object>
            {
                { "name", ( Action ).GetType().GetEnumName( Action ) },
				{ "cacheVolume", Volume.VolumeID },
            };
        }
    }
}
