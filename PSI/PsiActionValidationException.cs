using System;

namespace PSI
{
    /// <summary>
    /// Exception describing why a PsiAction failed validation. Validate also hands out one that
    /// carries only the action when validation passes; such an instance is never thrown.
    /// </summary>
    public class PsiActionValidationException : Exception
    {
        /// <summary>
        /// An error naming only the action.
        /// </summary>
        /// <param name="action">The update reason of the action.</param>
        public PsiActionValidationException(UpdateReasonDomain action)
            : base(string.Format("Action {0}", action))
        {
        }

        /// <summary>
        /// An error naming the action and the property that broke a rule.
        /// </summary>
        /// <param name="action">The update reason of the action.</param>
        /// <param name="propertyName">The property that failed validation.</param>
        public PsiActionValidationException(UpdateReasonDomain action, string propertyName)
            : base(string.Format("Action {0}: property {1} is not valid", action, propertyName))
        {
        }

        /// <summary>
        /// An error naming the action, the property that broke a rule and why.
        /// </summary>
        /// <param name="action">The update reason of the action.</param>
        /// <param name="propertyName">The property that failed validation.</param>
        /// <param name="message">What is wrong with the property.</param>
        public PsiActionValidationException(UpdateReasonDomain action, string propertyName, string message)
            : base(string.Format("Action {0}: property {1}: {2}", action, propertyName, message))
        {
        }
    }
}
