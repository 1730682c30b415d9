using System;
using System.Collections.Generic;

namespace PSI 
{
	/// <summary>
	/// VolumeVerifyAction - Action for verifying a volume
	/// Attributes:  volume, repair, name
	/// </summary>
	public class VolumeVerifyAction : PsiAction
	{
		private VolumeVerifyAction() : base(UpdateReasonDomain.VolumeVerify)
		{
		}

		/// <summary>
		/// Set/Get Repair fix flag
		/// </summary>
		public bool Repair { get; set; }

		/// <summary>
		/// Set/Get Volume property - must be Initialized before use
		/// </summary>
		public VolumeData Volume { get; set; }

		/// <summary>
		/// Create / Initialize VolumeVerifyAction
		/// </summary>
		public static VolumeVerifyAction Create()
		{
			// Repair defaults to false, so a plain verify is requested unless the caller sets it.
			return new VolumeVerifyAction();
		}

		/// <summary>
		/// Convert VolumeVerifyAction to Dictionary
		/// </summary>
		/// <returns>VolumeVerifyAction dictionary</returns>
		/// <exception cref="PsiActionValidationException">Thrown on validation error</exception>
		public override Dictionary<string, object> ToDictionary()
		{
			PsiActionValidationException actionException;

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

			// The "repair" key is always sent, even when it is false.
			dict.Add("repair", Repair);

			return dict;
		}

		/// <summary>
		/// Validate VolumeVerifyAction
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

			// Only the Normal state is accepted; unlike the cache policy action, ManualNormal and
			// migration states are refused.
			if (Volume.State != VolumeStateDomain.Normal)
			{
				validationError = new PsiActionValidationException(Action, "Volume", String.Format(
					"State of Volume \"{0}\" is not normal and cannot be verified", Volume.Volume));
				return false;
			}

			validationError = new PsiActionValidationException(Action);
			return true;
		}
	}

	/// <summary>
	/// VolumeCancelVerifyAction - Action for cancelling the verification of a volume
	/// Attributes:  volume, name
	/// </summary>
	public class VolumeCancelVerifyAction : PsiAction
	{
		/// <summary>
		/// Cancel is the counterpart of VolumeVerifyAction and only makes sense while a verify is
		/// running.
		/// </summary>
		private VolumeCancelVerifyAction() : base(UpdateReasonDomain.VolumeCancelVerify)
		{
		}

		/// <summary>
		/// Set/Get Volume property - must be Initialized before use
		/// </summary>
		public VolumeData Volume {get; set;}

		/// <summary>
		/// Create / Initialize VolumeCancelVerifyAction
		/// </summary>
		public static VolumeCancelVerifyAction Create()
		{
			return new VolumeCancelVerifyAction();
		}

		/// <summary>
		/// Convert VolumeCancelVerifyAction to Dictionary
		/// </summary>
		/// <returns>VolumeCancelVerifyAction dictionary</returns>
		/// <exception cref="PsiActionValidationException">Thrown on validation error</exception>
		public override Dictionary<string, object> ToDictionary()
		{
			PsiActionValidationException actionException;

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

			return dict;
		}

		/// <summary>
		/// Validate VolumeCancelVerifyAction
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

			// Both plain verify and verify-with-fix count as running, so either can be cancelled.
			if (Volume.State != VolumeStateDomain.Verifying && Volume.State != VolumeStateDomain.VerifyAndFix)
			{
				validationError = new PsiActionValidationException(Action, "Volume", 
					String.Format("Volume \"{0}\" is not in a verifying state",Volume.Volume));
				return false;
			}

			// A non-null exception object is returned even when validation passes.
			validationError = new PsiActionValidationException(Action);

			return true;
		}
	}
}
