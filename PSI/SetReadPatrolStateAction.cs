using System;
using System.Collections.Generic;

namespace PSI
{
	/// <summary>
	/// SetReadPatrolStateAction - Action to set the state of the array Read Patrol. 
	/// </summary>
	public class SetReadPatrolStateAction : PsiAction
	{
		private SetReadPatrolStateAction() : base(UpdateReasonDomain.SetReadPatrolState)
		{
		}

		/// <summary>
        /// Set/Get the controller value.
		/// </summary>
		public ControllerData Controller { get; set; }

		/// <summary>
        /// Set/Get the Read Patrol state value.
		/// </summary>
        public bool Value { get; set; }

		/// <summary>
		/// Create / Initialize SetReadPatrolStateAction
		/// </summary>
		public static SetReadPatrolStateAction Create()
		{
            // Controller starts as null and Validate rejects that, so it must be set before
            // ToDictionary.
            return new SetReadPatrolStateAction() { Controller = null, Value = false };
		}

		/// <summary>
		/// Convert SetReadPatrolStateAction to Dictionary
		/// </summary>
		/// <returns>SetReadPatrolStateAction dictionary</returns>
		/// <exception cref="PsiActionValidationException">Thrown on validation error</exception>
		public override Dictionary<string, object> ToDictionary()
		{
			PsiActionValidationException actionException;

            // The dictionary initializer below dereferences Controller, which is only safe because
            // validation runs first.
            if (!Validate(out actionException)) { throw actionException; }

            // "value" is always sent, including false, so the state can be turned off as well as
            // on.
            return new Dictionary<string, object>() { { "name", Enum.GetName(Action.GetType(), Action) },
                                                      { "controller", Controller.ControllerID },
                                                      { "value", Value }
                                                    };
        }

		/// <summary>
        /// Validate SetReadPatrolStateAction
		/// </summary>
		/// <param name="validationError">PsiActionValidationException object</param>
		/// <returns>boolean</returns>
        public override bool Validate(out PsiActionValidationException validationError)
		{
            if (Controller == null)
            {
                validationError = new PsiActionValidationException(Action, "Controller", "Controller cannot be null");
                return false;
            }

            if (Controller.IsDetached)
            {
                validationError = new PsiActionValidationException(Action, "Controller", "ControllerData object is detached");
                return false;
            }

            // A controller that is attached but still holds the invalid handle is rejected, so an
            // unusable ID is never sent.
            if (Controller.ControllerID == PsiData.InvalidHandle.Value)
            {
                validationError = new PsiActionValidationException(Action, "Controller", "Controller.ControllerID cannot be an invalid handle");
                return false;
            }

            validationError = new PsiActionValidationException(Action);
            return true;
		}
	}
}
