using System;
using System.Collections.Generic;

namespace PSI
{
    /// <summary>
    /// VolumeIrrtSyncAction - Action to sync up existing array partners
    /// </summary>
    public class VolumeIrrtSyncAction : PsiAction
	{
		private VolumeIrrtSyncAction() : base(UpdateReasonDomain.VolumeIrrtSync)
		{
		}

		/// <summary>
		/// Set/Get Volume property - must be Initialized before use
		/// </summary>
		public VolumeData Volume{get; set;}

		/// <summary>
		/// Create / Initialize VolumeIrrtSyncAction
		/// </summary>
		/// <returns>VolumeIrrtSyncAction</returns>
		public static VolumeIrrtSyncAction Create()
		{
			// Volume starts as null, and Validate rejects that until the caller assigns one.
			return new VolumeIrrtSyncAction()
			{
				Volume = null,
			};
		}
		
		/// <summary>
		/// Convert VolumeIrrtSyncAction to dictionary suitable to be serialized to a PSI request
		/// </summary>
		/// <returns>VolumeIrrtSyncAction as dictionary</returns>
		public override Dictionary<string, object> ToDictionary()
		{
			PsiActionValidationException actionException;
			
			// Validation must run first, because the dictionary below reads Volume.VolumeID with
			// no null check.
			if (!Validate(out actionException))
			{
                throw actionException;
			}
			
            return new Dictionary<string, object>() { 
                { "name", Enum.GetName(Action.GetType(), Action) },
				{ "volume", Volume.VolumeID } };
		}
		
		/// <summary>
		/// Validate VolumeIrrtSyncAction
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
			
			// An attached volume can still hold the invalid handle, and that handle must not be
			// sent.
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
