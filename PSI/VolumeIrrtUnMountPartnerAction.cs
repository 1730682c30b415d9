using System;
using System.Collections.Generic;

namespace PSI
{
    /// <summary>
    /// VolumeIrrtUnMountPartnerAction - Action to attempt to unmount a partner
    /// </summary>
    public class VolumeIrrtUnMountPartnerAction : PsiAction
	{
		private VolumeIrrtUnMountPartnerAction() : base(UpdateReasonDomain.VolumeIrrtUnMountPartner)
		{
		}

		/// <summary>
		/// Set/Get Volume property - must be Initialized before use
		/// </summary>
		public VolumeData Volume{get; set;}

		/// <summary>
		/// Create / Initialize VolumeIrrtUnMountPartnerAction
		/// </summary>
		/// <returns>VolumeIrrtUnMountPartnerAction</returns>
		public static VolumeIrrtUnMountPartnerAction Create()
		{
			// Volume defaults to null; Validate requires an attached volume with a valid ID.
			return new VolumeIrrtUnMountPartnerAction()
			{
				Volume = null,
			};
		}
		
		/// <summary>
		/// Convert VolumeIrrtUnMountPartnerAction to dictionary suitable to be serialized to a PSI request
		/// </summary>
		/// <returns>VolumeIrrtUnMountPartnerAction as dictionary</returns>
		public override Dictionary<string, object> ToDictionary()
		{
			PsiActionValidationException actionException;
			
			// Validation guards the request below, which reads Volume.VolumeID with no null check.
			if (!Validate(out actionException))
			{
                throw actionException;
			}

            return new Dictionary<string, object>() { 
                                { "name", Enum.GetName(Action.GetType(), Action) },
                                { "volume", Volume.VolumeID } };
		}
		
		/// <summary>
		/// Validate VolumeIrrtUnMountPartnerAction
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
			
			// An attached volume can still hold the invalid handle, and it is rejected here.
			if (Volume.VolumeID == PsiData.InvalidHandle.Value)
			{
				validationError = new PsiActionValidationException(Action, "Volume", "Volume.VolumeID cannot be an invalid handle");
				return false;
			}
			
            // A volume whose sync policy is Invalid is refused before it is unmounted.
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
