using System;
using System.Collections.Generic;

namespace PSI
{
    /// <summary>
    /// VolumeIrrtSetManualSyncAction - Action to attempt to set RAID1 sync type the manual
    /// </summary>
    public class VolumeIrrtSetManualSyncAction : PsiAction
	{
		private VolumeIrrtSetManualSyncAction() : base(UpdateReasonDomain.VolumeIrrtSetManualSync)
		{
		}

		/// <summary>
		/// Set/Get Volume property - must be Initialized before use
		/// </summary>
		public VolumeData Volume{get; set;}

		/// <summary>
		/// Create / Initialize VolumeIrrtSetManualSyncAction
		/// </summary>
		/// <returns>VolumeIrrtSetManualSyncAction</returns>
		public static VolumeIrrtSetManualSyncAction Create()
		{
			// Volume defaults to null; the same four checks as the other partner actions apply.
			return new VolumeIrrtSetManualSyncAction()
			{
				Volume = null,
			};
		}
		
		/// <summary>
		/// Convert VolumeIrrtSetManualSyncAction to dictionary suitable to be serialized to a PSI request
		/// </summary>
		/// <returns>VolumeIrrtSetManualSyncAction as dictionary</returns>
		public override Dictionary<string, object> ToDictionary()
		{
			PsiActionValidationException actionException;
			
			// Validation comes first, because the request dereferences Volume without a null
			// check.
			if (!Validate(out actionException))
			{
                throw actionException;
			}
			
            return new Dictionary<string, object>() { 
                                { "name", Enum.GetName(Action.GetType(), Action) },
                                { "volume", Volume.VolumeID } };
		}
		
		/// <summary>
		/// Validate VolumeIrrtSetManualSyncAction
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
			
			// An attached volume can still carry the invalid handle, which must not be sent.
			if (Volume.VolumeID == PsiData.InvalidHandle.Value)
			{
				validationError = new PsiActionValidationException(Action, "Volume", "Volume.VolumeID cannot be an invalid handle");
				return false;
			}
			
			// The current policy must be known; whether it is already manual is not checked.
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
