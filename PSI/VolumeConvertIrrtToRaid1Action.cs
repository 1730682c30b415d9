/*
 * Builds the request for the VolumeConvertIrrtToRaid1 action on a volume, after checking the
 * volume settings on the client. ToDictionary always runs Validate first and throws the returned
 * exception on failure; it then sends only the action name and the volume's VolumeID. Validate
 * stops at the first rule that fails, checking the name's presence, length and characters, the
 * strip size and that TotalSize is zero.
 */
using System;
using System.Collections.Generic;

namespace PSI
{
    public class VolumeConvertIrrtToRaid1Action : PsiAction
    {
        #region Constructors

        /// <summary>
        /// VolumeConvertIrrtToRaid1Action must be instantiated by using the static VolumeConvertIrrtToRaid1Action.Create() function.
        /// </summary>
        private VolumeConvertIrrtToRaid1Action()
            : base(UpdateReasonDomain.VolumeConvertIrrtToRaid1)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Contains information about new volume that is being created.
        /// New volume must be detached.
        /// </summary>
        public VolumeData NewVolume { get; set; }

        #endregion

        #region public functions

        /// <summary>
        /// VolumeConvertIrrtToRaid1Action factory method
        /// </summary>
        /// <returns>VolumeConvertIrrtToRaid1Action object</returns>
        public static VolumeConvertIrrtToRaid1Action Create()
        {
            // NewVolume starts as null, so Validate fails until a volume is assigned.
            return new VolumeConvertIrrtToRaid1Action
            {
                NewVolume = null
            };
        }

        public override Dictionary<string, object> ToDictionary()
        {
            PsiActionValidationException validationError;
            if (!Validate(out validationError))
            {
                throw validationError;
            }

            var dictAction = new Dictionary<string, object>();
            dictAction.Add("name", Enum.GetName(Action.GetType(), Action));
            // Always true here, because Validate has already rejected a null NewVolume. The name,
            // strip size and TotalSize are checked but not sent.
            if (NewVolume != null)
            {
                dictAction.Add("volume", NewVolume.VolumeID);
            }

            return dictAction;
        }

        /// <summary>
        /// Checks if provided object contains valid action to perform client side validation.
        /// </summary>
        /// <returns>validation state</returns>
        public override bool Validate(out PsiActionValidationException validationError)
        {
            if (NewVolume == null)
            {
                // This exception carries only the property name, with no message.
                validationError = new PsiActionValidationException(Action, "NewVolume");
                return false;
            }
            
            if ( string.IsNullOrEmpty(NewVolume.Volume) )
            {
                validationError = new PsiActionValidationException(Action, "NewVolume.Volume", "New volume name cannot be null or empty string");
                return false;
            }

            if (NewVolume.Volume.Length > 16)
            {
                validationError = new PsiActionValidationException(Action, "NewVolume.Volume", string.Format("Volume name cannot be greater than {0} characters in length", 16));
                return false;
            }

            //  verify no invalid characters are present in the volume name
            var volumeName = System.Text.Encoding.Default.GetBytes(NewVolume.Volume);
            // Checks the bytes produced by Encoding.Default rather than the characters. Each byte
            // must be printable ASCII, from 0x20 (space) through 0x7E (tilde), and must not appear
            // in INVALID_VOLUME_NAME_CHARS. For example, a tab (0x09) or any byte of 0x80 or above
            // rejects the name.
            foreach (var nameChar in volumeName)
            {
                if (nameChar < 0x20 || nameChar > 0x7E || Array.IndexOf(INVALID_VOLUME_NAME_CHARS, nameChar) != -1)
                {
                    validationError = new PsiActionValidationException(Action, "NewVolume.Volume", string.Format("Volume name contains one or more invalid characters"));
                    return false;
                }
            }

            if (ConvertToSsiStripSize(NewVolume.StripSize) == PsiData.managed_StripSize.MANAGED_STRIPSIZE_UNKNOWN)
            {
                validationError = new PsiActionValidationException(Action, "NewVolume.StripSize", string.Format("New volume strip size of \"{0}\" ({0:d}) is unknown or unsupported", NewVolume.StripSize));
                return false;
            }

            // The size must be left at zero; any other value is rejected.
            if (NewVolume.TotalSize != 0)
            {
                validationError = new PsiActionValidationException(Action, "NewVolume.TotalSize", string.Format("New volume size must be set to 0"));
                return false;
            }

            // On success validationError still holds an exception object built from Action alone,
            // so callers must test the returned bool rather than check for null.
            validationError = new PsiActionValidationException(Action);
            return true;
        }
        #endregion
    }
}
