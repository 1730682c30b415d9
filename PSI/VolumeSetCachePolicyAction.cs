using System;
using System.Collections.Generic;

namespace PSI 
{
	/// <summary>
	/// VolumeSetCachePolicyAction - Action for Settng the cache policies of a volume
	/// Attributes:  volume, policy, name
	/// </summary>
	public class VolumeSetCachePolicyAction : PsiAction
	{
		private VolumeSetCachePolicyAction() : base(UpdateReasonDomain.VolumeSetCachePolicy)
		{
		}

		/// <summary>
		/// Set/Get the policy for setting the cache policies of a volume
		/// </summary>
		public VolumeCachePolicyDomain Policy {get; set;}

		/// <summary>
		/// Set/Get Volume property - must be Initialized before use
		/// </summary>
		public VolumeData Volume {get; set;}

		/// <summary>
		/// Create / Initialize VolumeSetCachePolicyAction
		/// </summary>
		public static VolumeSetCachePolicyAction Create()
		{
			// Policy starts as Unknown, which Validate rejects, so the caller must set a real
			// policy before ToDictionary.
			return new VolumeSetCachePolicyAction(){ Policy = VolumeCachePolicyDomain.Unknown};
		}

		/// <summary>
		/// Convert VolumeSetCachePolicyAction to Dictionary
		/// </summary>
		/// <returns>VolumeSetCachePolicyAction dictionary</returns>
		/// <exception cref="PsiActionValidationException">Thrown on validation error</exception>
		public override Dictionary<string, object> ToDictionary()
		{
			PsiActionValidationException actionException;

			// ToDictionary throws the validation error rather than building a request for a bad
			// volume.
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

			dict.Add("policy", Policy);

			return dict;
		}

		/// <summary>
		/// Validate VolumeSetCachePolicyAction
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

			// GeneralMigration is also accepted, although the error message names only Normal and
			// ManualNormal.
			if (Volume.State != VolumeStateDomain.Normal && Volume.State != VolumeStateDomain.ManualNormal &&
				Volume.State != VolumeStateDomain.GeneralMigration)
			{
				validationError = new PsiActionValidationException(Action, "Volume", "Cannot set cache policy on a volume that is not in the \"Normal\" or \"ManualNormal\" state");
				return false;
			}

            if (Policy == VolumeCachePolicyDomain.Unknown)
			{
				validationError = new PsiActionValidationException(Action, "Policy", "A valid policy must be set");
				return false;
			}

			// A non-null exception is returned on success as well, matching the other actions.
			validationError = new PsiActionValidationException(Action);

			return true;
		}
	}
}
