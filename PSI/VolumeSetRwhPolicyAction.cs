using System;
using System.Collections.Generic;

namespace PSI 
{

	/// <summary>
	/// VolumeSetRwhPolicyAction - Action for Settng the RWH enabled
	/// Attributes:  volume, policyRwh, disk
	/// </summary>
	public class VolumeSetRwhPolicyAction : PsiAction
	{
		/// <summary>
		/// The constructor is private so instances come only from Create, which sets the default
		/// policy.
		/// </summary>
		private VolumeSetRwhPolicyAction() : base(UpdateReasonDomain.VolumeSetRwhPolicy)
		{
		}

		/// <summary>
		/// Set/Get the Journaling Drive
		/// </summary>
        public DiskData JournalingDriveHandle {get; set;}
		
		/// <summary>
        /// Set/Get the policyfor setting  RWH Enabling
		/// </summary>
		public RaidWriteHoleDomain Policy {get; set;}

		/// <summary>
        /// Set/Get Volume property - must be Initialized before use
		/// </summary>
		public VolumeData Volume {get; set;}

		/// <summary>
		/// Create / Initialize VolumeSetRwhPolicyAction
		/// </summary>
		public static VolumeSetRwhPolicyAction Create()
		{
			// Policy defaults to Distributed, so a caller who never sets it still passes the
			// Invalid check in Validate.
			return new VolumeSetRwhPolicyAction()
            {
             Policy = RaidWriteHoleDomain.Distributed   
            };
		}

		/// <summary>
		/// Convert VolumeSetRwhPolicyAction to Dictionary
		/// </summary>
		/// <returns>VolumeSetRwhPolicyAction dictionary</returns>
		/// <exception cref="PsiActionValidationException">Thrown on validation error</exception>
		public override Dictionary<string, object> ToDictionary()
		{
			PsiActionValidationException actionException;

			// Validation runs first, so an invalid action throws instead of returning a partial
			// dictionary.
			if (!Validate(out actionException))
			{
				throw actionException;
			}

			Dictionary<string, object> dict = new Dictionary<string, object>();
			dict.Add("name", Enum.GetName(Action.GetType(), Action));

			if (Volume != null)
			{
				dict.Add("volume", Volume.VolumeID);
			}

			// Policy is added as the enum value itself, not its name; how it is written out
			// depends on the serializer.
			dict.Add("policyRwh", Policy);

			// The journaling drive is optional; when it is null the "disk" key is left out
			// altogether.
			if (JournalingDriveHandle != null)
			{
				dict.Add("disk", JournalingDriveHandle.DeviceID);
			}

			return dict;
		}

		/// <summary>
		/// Validate VolumeSetRwhPolicyAction
		/// </summary>
		/// <param name="validationError">PsiActionValidationException object</param>
		/// <returns>boolean</returns>
		public override bool Validate(out PsiActionValidationException validationError)
		{
			if (Volume == null)
			{
				validationError = new PsiActionValidationException(Action, "Volume");
				return false;
			}

			if (Volume.IsDetached)
			{
				validationError = new PsiActionValidationException(Action, "Volume", "VolumeData object is detached");
				return false;
			}

			// Only the Failed state is rejected here; every other volume state is accepted.
			if (Volume.State == VolumeStateDomain.Failed)
			{
				validationError = new PsiActionValidationException(Action, "Volume", "Cannot set rwh mode on a volume that is in the 'Failed' state");
				return false;
			}

            if (Policy == RaidWriteHoleDomain.Invalid)
            {
                validationError = new PsiActionValidationException(Action, "Policy", "A valid policy must be set");
                return false;
            }

			// Even on success an exception object is returned, so callers never receive null from
			// the out parameter.
			validationError = new PsiActionValidationException(Action);
			return true;
		}

	}

}
