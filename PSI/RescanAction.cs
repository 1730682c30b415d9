using System;
using System.Collections.Generic;

namespace PSI 
{
	/// <summary>
	/// RescanAction - Action for telling the bios to scan 
	/// </summary>
	public class RescanAction : PsiAction
	{
		/// <summary>
		/// Rescan takes no parameters; the request consists of the action name only.
		/// </summary>
		private RescanAction() : base(UpdateReasonDomain.Rescan)
		{
		}

		/// <summary>
		/// Create / Initialize RescanAction
		/// </summary>
		public static RescanAction Create()
		{
			return new RescanAction();
		}

		/// <summary>
		/// Convert RescanAction to Dictionary
		/// </summary>
		/// <returns>RescanAction dictionary</returns>
		/// <exception cref="PsiActionValidationException">Thrown on validation error</exception>		
		public override Dictionary<string, object> ToDictionary()
		{
			PsiActionValidationException actionException;

			if (!Validate(out actionException))
			{
				throw actionException;
			}

			Dictionary<string, object> dict = new Dictionary<string, object>();

			// The name is taken from the Action enum, so renaming that enum member changes the
			// request.
			dict.Add("name", Enum.GetName(Action.GetType(), Action));

			return dict;
		}
		
		/// <summary>
		/// Validate RescanAction
		/// </summary>
		/// <param name="validationError">PsiActionValidationException object</param>
		/// <returns>boolean</returns>
		public override bool Validate(out PsiActionValidationException validationError)
		{
			// Validation always succeeds, so ToDictionary never throws for this action.
			validationError = new PsiActionValidationException(Action);

			return true;
		}
	}
}
