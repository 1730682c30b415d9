using System;
using System.Collections.Generic;

namespace PSI
{
    /// <summary>
    /// VolumeIrrtMountPartnerAction - Action to attempt to mount/reconnect a half created partner
    /// </summary>
    public class VolumeIrrtMountPartnerAction : PsiAction
	{
		private VolumeIrrtMountPartnerAction() : base(UpdateReasonDomain.VolumeIrrtMountPartner)
		{
		}

		/// <summary>
		/// Set/Get Volume property - must be Initialized before use
		/// </summary>
		public VolumeData Volume{get; set;}

		/// <summary>
		/// Create / Initialize VolumeIrrtMountPartnerAction
		/// </summary>
		/// <returns>VolumeIrrtMountPartnerAction</returns>
		public static VolumeIrrtMountPartnerAction Create()
		{
			// Volume defaults to null and must be set, or validation fails.
			return new VolumeIrrtMountPartnerAction()
			{
				Volume = null,
			};
		}
		
		/// <summary>
		/// Convert VolumeIrrtMountPartnerAction to dictionary suitable to be serialized to a PSI request
		/// </summary>
		/// <returns>VolumeIrrtMountPartnerAction as dictionary</returns>
		public override Dictionary<string, object> ToDictionary()
		{
			PsiActionValidationException actionException;
			
			// Validation comes first, because the request reads Volume.VolumeID directly.
			if (!Validate(out actionException))
			{
                throw actionException;
			}
			
            return new Dictionary<string, object>() { { "name", Enum.GetName(Action.GetType(), Action) }, { "volume", Volume.VolumeID } };
        }
		
		/// <summary>
		/// Validate VolumeIrrtMountPartnerAction
		/// </summary>
		/// <param name="validationError">validation error</param>
		/// <returns>true or false</returns>
		public override bool Validate(out PsiActionValidationException validationError)
		{
			if (Volume == null)
			{
				validationError = new PsiActionValidationException(Action, "Volume", "Volume cannot be null");
				return false;
			}
			
			if (Volume.IsDetached)
			{
				validationError = new PsiActionValidationException(Action, "Volume", "VolumeData object is detached");
				return false;
			}
			
			// An attached volume with the invalid handle value is rejected before it reaches the
			// request.
			if (Volume.VolumeID == PsiData.InvalidHandle.Value)
			{
				validationError = new PsiActionValidationException(Action, "Volume", "Volume.VolumeID cannot be an invalid handle");
				return false;
			}
			
			// A volume whose sync policy is Invalid is refused.
			if (Volume.IrrtSyncPolicy == IrrtSyncDomain.Invalid)
			{
				validationError = new PsiActionValidationException(Action, "Volume", "Volume.IrrtSyncPolicy must not be Unknown");
				return false;
			}
			
			validationError = new PsiActionValidationException(Action);
			return true;
		}
	}
}
