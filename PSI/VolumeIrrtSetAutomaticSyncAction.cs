using System;
using System.Collections.Generic;

namespace PSI
{
    /// <summary>
    /// VolumeIrrtSetAutomaticSyncAction - Action to attempt to set RAID1 sync type to automatic
    /// </summary>
    public class VolumeIrrtSetAutomaticSyncAction : PsiAction
	{
		private VolumeIrrtSetAutomaticSyncAction() : base(UpdateReasonDomain.VolumeIrrtSetAutomaticSync)
		{
		}

		/// <summary>
		/// Set/Get Volume property - must be Initialized before use
		/// </summary>
		public VolumeData Volume{get; set;}

		/// <summary>
		/// Create / Initialize VolumeIrrtSetAutomaticSyncAction
		/// </summary>
		/// <returns>VolumeIrrtSetAutomaticSyncAction</returns>
		public static VolumeIrrtSetAutomaticSyncAction Create()
		{
			// Volume starts as null; Validate rejects it until the caller sets a volume.
			return new VolumeIrrtSetAutomaticSyncAction()
			{
				Volume = null,
			};
		}
		
		/// <summary>
		/// Convert VolumeIrrtSetAutomaticSyncAction to dictionary suitable to be serialized to a PSI request
		/// </summary>
		/// <returns>VolumeIrrtSetAutomaticSyncAction as dictionary</returns>
		public override Dictionary<string, object> ToDictionary()
		{
			PsiActionValidationException actionException;
			
			// Validation must come first, because Volume.VolumeID is read with no null check
			// below.
			if (!Validate(out actionException))
			{
                throw actionException;
			}
			
            return new Dictionary<string, object>() { 
                                { "name", Enum.GetName(Action.GetType(), Action) },
                                { "volume", Volume.VolumeID } };
		}
		
		/// <summary>
		/// Validate VolumeIrrtSetAutomaticSyncAction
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
			
			// Volumes holding the invalid handle value are rejected.
			if (Volume.VolumeID == PsiData.InvalidHandle.Value)
			{
				validationError = new PsiActionValidationException(Action, "Volume", "Volume.VolumeID cannot be an invalid handle");
				return false;
			}
			
			// The current policy must be known; it is not checked for already being automatic.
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
