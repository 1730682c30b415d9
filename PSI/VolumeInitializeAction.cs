using System;
using System.Collections.Generic;

namespace PSI 
{
	/// <summary>
	/// VolumeInitializeAction - Action for initializing a volume
	/// Attributes:  volume, name
	/// </summary>
	public class VolumeInitializeAction : PsiAction
	{
		private VolumeInitializeAction() : base(UpdateReasonDomain.VolumeInitialize)
		{
		}

		/// <summary>
		/// Set/Get Volume property - must be Initialized before use
		/// </summary>
		public VolumeData Volume {get; set;}

		/// <summary>
		/// Create / Initialize VolumeInitialzeAction
		/// </summary>
		public static VolumeInitializeAction Create()
		{
			// No fields are preset; Volume must be assigned before ToDictionary or validation
			// fails.
			return new VolumeInitializeAction();
		}

		/// <summary>
		/// Convert VolumeInitializeAction to Dictionary
		/// </summary>
		/// <returns>VolumeInitializeAction dictionary</returns>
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

			// Validate has already rejected a null Volume, so this guard always passes here.
			if (Volume != null)
			{
				dict.Add("volume", Volume.VolumeID);
			}

			return dict;
		}

		/// <summary>
		/// Validate VolumeInitializeAction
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

			// Initializing an already initialized volume is refused, and the error names the
			// volume by its display name.
			if (Volume.IsInitialized)
			{
				validationError = new PsiActionValidationException(Action, "Volume", String.Format(
					"Volume \"{0}\" already initialized", Volume.Volume));
				return false;
			}

			validationError = new PsiActionValidationException(Action);

			return true;
		}
	}
}
