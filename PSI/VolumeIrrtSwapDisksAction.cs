using System;
using System.Collections.Generic;

namespace PSI
{
    /// <summary>
    /// VolumeIrrtSwapDisksAction - Action to attempt to swap the drives of a RAID1
    /// </summary>
    public class VolumeIrrtSwapDisksAction : PsiAction
	{
		private VolumeIrrtSwapDisksAction() : base(UpdateReasonDomain.VolumeIrrtSwapDisks)
		{
		}

		/// <summary>
		/// Set/Get Volume property - must be Initialized before use
		/// </summary>
		public VolumeData Volume{get; set;}

		/// <summary>
		/// Create / Initialize VolumeIrrtSwapDisksAction
		/// </summary>
		/// <returns>VolumeIrrtSwapDisksAction</returns>
		public static VolumeIrrtSwapDisksAction Create()
		{
			// Volume defaults to null and must be assigned before ToDictionary.
			return new VolumeIrrtSwapDisksAction()
			{
				Volume = null,
			};
		}
		
		/// <summary>
		/// Convert VolumeIrrtSwapDisksAction to dictionary suitable to be serialized to a PSI request
		/// </summary>
		/// <returns>VolumeIrrtSwapDisksAction as dictionary</returns>
		public override Dictionary<string, object> ToDictionary()
		{
			PsiActionValidationException actionException;
			
			// Validation comes first, because the request dereferences Volume.VolumeID directly.
			if (!Validate(out actionException))
			{
                throw actionException;
			}
			
            return new Dictionary<string, object>() { 
                                { "name", Enum.GetName(Action.GetType(), Action) },
                                { "volume", Volume.VolumeID } };
		}
		
		/// <summary>
		/// Validate VolumeIrrtSwapDisksAction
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
			
			// A volume holding the invalid handle value is rejected even when it is attached.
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
