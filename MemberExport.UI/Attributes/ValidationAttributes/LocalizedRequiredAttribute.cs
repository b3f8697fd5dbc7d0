/*
 * Required-field validation with a localized message and a matching client-side "required" rule.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using MemberExport.Core.Helpers;

namespace MemberExport.UI.Attributes.ValidationAttributes
{
    public class LocalizedRequiredAttribute : RequiredAttribute, IClientValidatable
    {
        /// <summary>
        /// AllowEmptyStrings stays false, so an empty or whitespace-only string fails on the
        /// server.
        /// </summary>
        public LocalizedRequiredAttribute(string label)
        {
            var name = TranslationHelper.Localize(label);
            var validationSuffix = TranslationHelper.Localize("memberexportGeneral/requiredSuffix");

            // The message is the localized label, a space, then the localized required suffix.
            this.ErrorMessage = string.Format("{0} {1}", name, validationSuffix);
        }

        public IEnumerable<ModelClientValidationRule> GetClientValidationRules(ModelMetadata metadata, ControllerContext context)
        {
            yield return new ModelClientValidationRule() { ErrorMessage = this.ErrorMessage, ValidationType = "required" };
        }
    }
}
