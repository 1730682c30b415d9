using System;
using System.Collections.Generic;

namespace PSI
{
    /// <summary>
    /// RefreshPartitionInfoAction - Action to force re-read of partition data
    /// </summary>
    public class RefreshPartitionInfoAction : PsiAction
	{
		/// <summary>
		/// The constructor is private, so instances come only through Create.
		/// </summary>
		private RefreshPartitionInfoAction() : base(UpdateReasonDomain.RefreshPartitionInfo)
		{
		}

		/// <summary>
		/// Create / Initialize RefreshPartitionInfoAction
		/// </summary>
		/// <returns>RefreshPartitionInfoAction</returns>
		public static RefreshPartitionInfoAction Create()
		{
			return new RefreshPartitionInfoAction();
		}
		
		/// <summary>
		/// Convert RefreshPartitionInfoAction to dictionary suitable to be serialized to a PSI request
		/// </summary>
		/// <returns>RefreshPartitionInfoAction as dictionary</returns>
		public override Dictionary<string, object> ToDictionary()
		{
			PsiActionValidationException actionException;
			
			if (!Validate(out actionException))
			{
                throw actionException;
			}
			
            // The request carries only the action name; there are no parameters to validate.
            return new Dictionary<string, object>() { { "name", Enum.GetName(Action.GetType(), Action) }
                                                    };
        }
		
		/// <summary>
		/// Validate RefreshPartitionInfoAction
		/// </summary>
		/// <param name="validationError">validation error</param>
		/// <returns>true or false</returns>
		public override bool Validate(out PsiActionValidationException validationError)
		{
			// Validation always succeeds, so this action never throws from ToDictionary.
			validationError = new PsiActionValidationException(Action);
			return true;
		}
    }
}
