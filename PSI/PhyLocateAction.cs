/*
 * Builds the request that sets a physical device's locate mode. ToDictionary first validates that
 * Phy is set and attached, then emits name, phy and mode entries.
 */
using System;
using System.Collections.Generic;

namespace PSI 
{
	/// <summary>
	/// PhyLocateAction
	/// </summary>
	public class PhyLocateAction : PsiAction
	{
		private PhyLocateAction() : base(UpdateReasonDomain.PhyLocate)
		{
		}

        public bool Mode{get; set;}
		
		/// <summary>
		/// Set/Get disk property - the physical drive to change properies of
		/// </summary>
		public PhyData Phy {get; set;}
		
		/// <summary>
		/// Create / Initialize PhyLocateAction
		/// </summary>
		public static PhyLocateAction Create()
		{
			return new PhyLocateAction();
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
			
			// Mode is a plain bool, so it is always sent, as false when the caller never set it.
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

			// Success still returns a non-null exception holding only Action; the bool return is
			// what reports the outcome.
			validationError = new PsiActionValidationException(Action);

			return true;
		}
	}
}
