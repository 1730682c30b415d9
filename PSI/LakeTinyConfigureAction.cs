#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

#endregion
namespace PSI
{
    /// <summary>
    /// Action that carries the enable, automatic-mode and gear settings from a LakeTinyData
    /// instance into the binary configuration file; the power scheme and supported flag are never
    /// written.
    /// </summary>
    public class LakeTinyConfigureAction : PsiAction
    {
        #region Constructors and Factory Methods

        /// <summary>
        /// Private so instances come only through Create; the base call fixes the action to
        /// ConfigureLakeTiny.
        /// </summary>
        private LakeTinyConfigureAction() : base(UpdateReasonDomain.ConfigureLakeTiny)
        {
        }

        /// <summary>
        /// Create a new instance of LakeTinyConfigureAction.
        /// </summary>
        /// <returns></returns>
        public static LakeTinyConfigureAction Create()
        {
            LakeTinyConfigureAction newItem = new LakeTinyConfigureAction();
            return newItem;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Get/Set LakeTiny
        /// </summary>
        public LakeTinyData LakeTiny
        {
            get;
            set;
        }

        /// <summary>
        /// Validate LakeTinyConfigureAction Action.
        /// </summary>
        /// <param name="validationError">
        /// Overrides the exception that is thrown when broken rules have been
        /// detected in this action. This allows more user friendly error messages
        /// with more specific details about the broken rules. Please make sure
        /// the error message is more specific than the alternative generic message.
        /// </param>
        /// <returns></returns>
        public override bool Validate(out PsiActionValidationException validationError)
        {
            //  Perform tests for each step
            if (LakeTiny == null)
            {
                // A null LakeTiny is the only broken rule checked, and the error names it; the
                // enabled, mode and gear values themselves are not range-checked.
                validationError = new PsiActionValidationException(Action, "ConfigureLakeTiny");
                return false;
            }
            else
            {
                // An exception object is still handed out on success, so callers must go by the
                // return value, not by whether validationError is null.
                validationError = new PsiActionValidationException(Action);

                return true;
            }
        }

        /// <summary>
        /// Convert the action to a dictionary of name/value pairs to be written to the binary file
        /// </summary>
        /// <returns>the dictionary of name/value pairs to write to the binary file</returns>
        public override Dictionary<string, object> ToDictionary()
        {
            PsiActionValidationException error;
            // Validation runs first, so a missing LakeTiny throws here instead of yielding a
            // dictionary with only a name.
            if (!Validate(out error))
            {
                throw error;
            }

            Dictionary<string, object> dict = new Dictionary<string, object>();
            // The enum member's name (for example "ConfigureLakeTiny") is written, not its numeric
            // value.
            dict.Add("name", Enum.GetName(Action.GetType(), Action));

            // Always true once validation has passed; the keys below are written only together.
            if (LakeTiny != null)
            {
                dict.Add("lakeTinyEnabled", LakeTiny.IsEnabled);
                dict.Add("lakeTinyAutoMode", LakeTiny.IsAutoMode);
                dict.Add("lakeTinyGear", LakeTiny.Gear);
            }

            return dict;
        }
        #endregion
    }
}
