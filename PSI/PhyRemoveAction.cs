/*
 * Builds the request that removes a physical device. ToDictionary validates that Phy is present
 * and not detached, then writes the name, the phy identifier and the mode.
 */
using System;
using System.Collections.Generic;

namespace PSI 
{
	/// <summary>
	/// PhyRemoveAction
	/// </summary>
	public class PhyRemoveAction : PsiAction
	{
		private PhyRemoveAction() : base(UpdateReasonDomain.PhyRemove)
		{
		}

        public bool Mode{get; set;}
		
		/// <summary>
		/// Set/Get disk property - the physical drive to change properies of
		/// </summary>
		public PhyData Phy {get; set;}
		
		/// <summary>
		/// Create / Initialize PhyRemoveAction
		/// </summary>
		public static PhyRemoveAction Create()
		{
			return new PhyRemoveAction();
		}
		
		public override Dictionary<string, object> ToDictionary()
		{
			PsiActionValidationException actionException;

			if (!Validate(out actionException))
			{
				throw actionException;
			}

			Dictionary<string, object> dict = new Dictionary<string, object>();

			dict.Add("name", Enum.GetName(Action.GetType(), Action));

			if (Phy != null)
			{
				dict.Add("phy", Phy.Phy);
			}
			
			// Sent on every request because a bool has no unset state; a fresh instance sends
			// false.
			dict.Add("mode", Mode);

			return dict;
		}
		
		public override bool Validate(out PsiActionValidationException validationError)
		{
			if (Phy == null)
			{
				validationError = new PsiActionValidationException(Action, "Phy");
				return false;
			}
			
			if (Phy.IsDetached)
			{
				validationError = new PsiActionValidationException(Action, "Phy", "PhyData object is detached");
				return false;
			}

			// The out parameter is non-null even when validation passes; only the returned bool
			// tells success from failure.
			validationError = new PsiActionValidationException(Action);

			return true;
		}
	}
}
