/*
 * Builds the request that switches the ROHI setting on a controller. Create returns an instance
 * with no controller and Value false, the caller sets both, and ToDictionary validates before
 * emitting name, controller and value. Validate checks for a null controller, then a detached one,
 * then an ID equal to PsiData.InvalidHandle.Value, and stops at the first failure.
 */
using System;
using System.Collections.Generic;

namespace PSI
{
    /// <summary>
    /// SetROHIStateAction - Action to set the ROHI state onthe controller.
    /// </summary>
    public class SetROHIStateAction : PsiAction
    {
        private SetROHIStateAction()
            : base(UpdateReasonDomain.SetRohiState)
        {
        }

        /// <summary>
        /// Set/Get the controller value.
        /// </summary>
        public ControllerData Controller { get; set; }

        /// <summary>
        /// Set/Get the ROHI state value.
        /// </summary>
        public bool Value { get; set; }

        /// <summary>
        /// Create / Initialize SetROHIStateAction
        /// </summary>
        public static SetROHIStateAction Create()
        {
            // Controller starts null, so ToDictionary throws until a controller is assigned.
            return new SetROHIStateAction() { Controller = null, Value = false };
        }

        /// <summary>
        /// Convert SetROHIStateAction to Dictionary
        /// </summary>
        /// <returns>SetROHIStateAction dictionary</returns>
        /// <exception cref="PsiActionValidationException">Thrown on validation error</exception>
        public override Dictionary<string, object> ToDictionary()
        {
            PsiActionValidationException actionException;

            // Validation must come first: the dictionary below reads Controller.ControllerID with
            // no null check and relies on Validate having refused a null Controller.
            if (!Validate(out actionException)) { throw actionException; }

            return new Dictionary<string, object>() { { "name", Enum.GetName(Action.GetType(), Action) },
                                                      { "controller", Controller.ControllerID },
                                                      { "value", Value }
                                                    };
        }

        /// <summary>
        /// Validate SetROHIStateAction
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

            // An attached controller can still carry the invalid handle as its ID; that value is
            // refused, so it is never sent as the controller.
            if (Controller.ControllerID == PsiData.InvalidHandle.Value)
            {
                validationError = new PsiActionValidationException(Action, "Controller", "Controller.ControllerID cannot be an invalid handle");
                return false;
            }

            // The out value is non-null on success too; only the return value marks the outcome.
            validationError = new PsiActionValidationException(Action);
            return true;
        }
    }
}
