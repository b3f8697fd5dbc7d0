/*
 * Regular-expression validation whose error message is localized and which also emits a matching
 * client-side rule.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using MemberExport.Core.Helpers;

namespace MemberExport.UI.Attributes.ValidationAttributes
{
    public class LocalizeRegularExpressionAttribute : RegularExpressionAttribute, IClientValidatable
    {
        public LocalizeRegularExpressionAttribute(string pattern, string label)
            : base(pattern)
        {
            var name = TranslationHelper.Localize(label);
            var validationSuffix = TranslationHelper.Localize("memberExportGeneral/invalidSuffix");

            // Built once per attribute instance: if the label localizes to X and the suffix to Y,
            // the message is "X Y".
            this.ErrorMessage = string.Format("{0} {1}", name, validationSuffix);
        }

        public IEnumerable<ModelClientValidationRule> GetClientValidationRules(ModelMetadata metadata,
            ControllerContext context)
        {
            // Client and server share the same pattern and message.
            yield return new ModelClientValidationRule() { ErrorMessage = this.ErrorMessage, ValidationType = "regularexpression", ValidationParameters = { { "pattern", this.Pattern } } };
        }
    }
}
