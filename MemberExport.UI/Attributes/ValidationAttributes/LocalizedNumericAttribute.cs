/*
 * Digits-only validation with a localized message.
 */
using System.Web.Mvc;
using MemberExport.Core.Helpers;

namespace MemberExport.UI.Attributes.ValidationAttributes
{
    public class LocalizedNumericAttribute : LocalizeRegularExpressionAttribute
    {
        /// <summary>
        /// The whole value must match, so signs or decimal points fail, while an empty value
        /// passes.
        /// </summary>
        public LocalizedNumericAttribute(string label)
            : base(
                @"[0-9]*",
                label)
        {
        }
    }
}
