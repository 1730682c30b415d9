/*
 * Builds the request that creates an IRRT volume from two disks. The caller supplies a partner
 * disk, a master disk and a detached VolumeData describing the new volume. ToDictionary validates
 * these, then emits the disk IDs, the volume name, the converted strip size, the sync setting and
 * the source flag. Validate checks the partner disk, then the master disk, then the new volume,
 * and returns at the first failure, so the reported field is the earliest wrong one in that order.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;

namespace PSI
{
    /// <summary>
    /// VolumeIrrtCreateAction - Action to create irrt volume from disks
    /// </summary>
    public class VolumeIrrtCreateAction : PsiAction
	{
		private VolumeIrrtCreateAction() : base(UpdateReasonDomain.VolumeIrrtCreate)
		{
		}
		
		public DiskData MasterDisk {get; set;}
		
		public VolumeData NewVolume {get; set;}
		
		public DiskData PartnerDisk {get; set;}
		
		public IrrtSyncDomain SyncSetting {get;set;}
		
		/// <summary>
		/// Sent as is on every request; Validate never looks at it.
		/// </summary>
		public bool UseMasterAsSource{get;set;}
		
		/// <summary>
		/// Create / Initialize VolumeIrrtCreateAction
		/// </summary>
		/// <returns>VolumeIrrtCreateAction</returns>		
		public static VolumeIrrtCreateAction Create()
		{
			// SyncSetting starts as Invalid. Validate never checks it, and ToDictionary leaves
			// Invalid out, so no "syncSetting" is sent unless the caller changes it.
			return new VolumeIrrtCreateAction()
			{
				PartnerDisk = null,
				MasterDisk = null,
				UseMasterAsSource = false,
				SyncSetting = IrrtSyncDomain.Invalid
			};
		}
	
		/// <summary>
		/// Convert VolumeIrrtCreateAction to dictionary suitable to be serialized to a PSI request
		/// </summary>
		/// <returns>VolumeIrrtCreateAction as dictionary</returns>
		/// <exception cref="PsiActionValidationException">Thrown on validation error</exception>		
		public override Dictionary<string, object> ToDictionary()
		{
			PsiActionValidationException actionException;
			
			// The dictionary is built only for an action that passed Validate; any failure
			// surfaces as the thrown validation exception.
			if (!Validate(out actionException))
			{
                throw actionException;
			}

			Dictionary<string, object> dict = new Dictionary<string, object>();
			
			dict.Add("name", Enum.GetName(Action.GetType(), Action));
			
			if (PartnerDisk != null)
			{
				// Disks go into the request by DeviceID, which Validate has already checked is not
				// the invalid handle.
				dict.Add("partnerDisk", PartnerDisk.DeviceID);
			}

            if (MasterDisk != null)
			{
				dict.Add("masterDisk", MasterDisk.DeviceID);
			}
			
			// Only Invalid is left out of the request; Manual and Automatic are sent.
			if (SyncSetting != IrrtSyncDomain.Invalid)
			{
				dict.Add("syncSetting", SyncSetting);
			}
			
			if (NewVolume != null)
			{
                		dict.Add("volumeName", NewVolume.Volume);
				// The same conversion is checked against MANAGED_STRIPSIZE_UNKNOWN in Validate, so
				// an unsupported strip size never reaches here.
				dict.Add("stripSize", ConvertToSsiStripSize(NewVolume.StripSize));
			}

			// Always present; it stays false unless the caller set it.
			dict.Add("useMasterAsSource", UseMasterAsSource);
			
			return dict;
		}
		
		/// <summary>
		/// Validate VolumeIrrtCreateAction
		/// </summary>
		/// <param name="validationError">PsiActionValidationException object</param>
		/// <returns>boolean</returns>
		public override bool Validate(out PsiActionValidationException validationError)
		{
			if (PartnerDisk == null)
			{
                validationError = new PsiActionValidationException(Action, "PartnerDisk", "Create IRRT volume from disks action requires valid partner disk");
				return false;
			}
			
			if (PartnerDisk.IsDetached)
			{
				validationError = new PsiActionValidationException(Action, "PartnerDisk", "PartnerDisk parameter is a detached DiskData object");
				return false;
			}
			
			if (PartnerDisk.DeviceID == PsiData.InvalidHandle.Value)
			{
				validationError = new PsiActionValidationException(Action, "PartnerDisk", "PartnerDisk parameter contains invalid DeviceID.");
				return false;
			}
			
			// Each disk must be both Normal in state and PassThru in usage; any other state or
			// usage is refused, with the disk's DeviceID in the message.
			if (PartnerDisk.State != DiskStateDomain.Normal)
			{
				validationError = new PsiActionValidationException(Action, "PartnerDisk", String.Format("PartnerDisk (ID={0}) is not in normal state, disk must be normal to add to array", PartnerDisk.DeviceID));
				return false;
			}
			
			if (PartnerDisk.Usage != DiskUsageDomain.PassThru)
			{
				validationError = new PsiActionValidationException(Action, "PartnerDisk", String.Format("PartnerDisk (ID={0}) is not a \"PassThru\" disk, disk must be pass through to add to array", PartnerDisk.DeviceID));
				return false;
			}

            if (MasterDisk == null)
			{
                validationError = new PsiActionValidationException(Action, "MasterDisk", "Create IRRT volume from disks action requires valid master disk");
				return false;
			}
			
			if (MasterDisk.IsDetached)
			{
				validationError = new PsiActionValidationException(Action, "MasterDisk", "MasterDisk parameter is a detached DiskData object");
				return false;
			}
			
			if (MasterDisk.DeviceID == PsiData.InvalidHandle.Value)
			{
				validationError = new PsiActionValidationException(Action, "MasterDisk", "MasterDisk parameter contains invalid DeviceID.");
				return false;
			}
			
			if (MasterDisk.State != DiskStateDomain.Normal)
			{
				validationError = new PsiActionValidationException(Action, "MasterDisk", String.Format("MasterDisk (ID={0}) is not in normal state, disk must be normal to add to array", MasterDisk.DeviceID));
				return false;
			}
			
			if (MasterDisk.Usage != DiskUsageDomain.PassThru)
			{
				validationError = new PsiActionValidationException(Action, "MasterDisk", String.Format("MasterDisk (ID={0}) is not a \"PassThru\" disk, disk must be pass through to add to array", MasterDisk.DeviceID));
				return false;
			}
			
			if (NewVolume == null)
			{
				validationError = new PsiActionValidationException(Action, "NewVolume");
				return false;
			}
			
			// Unlike the two disks, which must be attached, the new volume must be detached; an
			// attached VolumeData is refused.
			if (NewVolume.IsDetached == false)
			{
				validationError = new PsiActionValidationException(Action, "NewVolume", "NewVolume VolumeData object must be detached for volume create actions");
				return false;
			}
			
			if (String.IsNullOrEmpty(NewVolume.Volume))
			{
				validationError = new PsiActionValidationException(Action, "NewVolume.Volume", "New volume name cannot be null or empty string");
				return false;
			}
			
			
			// The limit counts characters, and the byte loop below then checks the content, so a
			// name must pass both. A 17-character name fails here before any byte is examined.
			if (NewVolume.Volume.Length > 16)
			{
				validationError = new PsiActionValidationException(Action, "NewVolume.Volume", String.Format("Volume name cannot be greater than {0} characters in length", 16));
				return false;
			}

			// Encoding.Default turns the name into bytes of the platform's default encoding. Each
			// byte must lie between 0x20 and 0x7E, the printable ASCII range, and must not occur
			// in INVALID_VOLUME_NAME_CHARS. For example, "Data 1" gives 0x44 0x61 0x74 0x61 0x20
			// 0x31, all in range, so it passes unless one of those bytes is listed; a name holding
			// a tab (0x09) fails.
			foreach (byte c in Encoding.Default.GetBytes(NewVolume.Volume))
			{
				if ((c < 0x20) || (c > 0x7E) || (Array.IndexOf(INVALID_VOLUME_NAME_CHARS,c) != -1))
				{
					validationError = new PsiActionValidationException(Action, "NewVolume.Volume", String.Format("Volume name contains one or more invalid characters"));
					return false;
				}
			}
			
			// The message prints StripSize twice: once by its name and once, with the d format, as
			// its number.
			if (ConvertToSsiStripSize(NewVolume.StripSize) == PsiData.managed_StripSize.MANAGED_STRIPSIZE_UNKNOWN)
			{
				validationError = new PsiActionValidationException(Action, "NewVolume.StripSize", String.Format("New volume strip size of \"{0}\" ({0:d}) is unknown or unsupported",NewVolume.StripSize));
				return false;
			}
			
			// The size must be left at 0; any other value, such as a requested size, fails
			// validation.
			if (NewVolume.TotalSize != 0)
			{
				validationError = new PsiActionValidationException(Action, "NewVolume.TotalSize", String.Format("New volume size must be set to 0"));
				return false;
			}
			
			// A successful run still sets the out value to a non-null exception holding only
			// Action.
			validationError = new PsiActionValidationException(Action);

			return true;
		}
	}
}
