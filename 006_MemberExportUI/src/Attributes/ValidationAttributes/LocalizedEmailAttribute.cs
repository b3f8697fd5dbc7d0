using System.Web.Mvc;
using MemberExport.Core.Helpers;

namespace MemberExport.UI.Attributes.ValidationAttributes
{
    public class LocalizedEmailAttribute : LocalizeRegularExpressionAttribute
    {
        /// <summary>
        /// The dot after the domain part is not escaped, so it matches any character.
        /// </summary>
        public LocalizedEmailAttribute(string label)
            : base(
                @"[a-zA-Z0-9_.+-]+@[a-zA-Z0-9-]+.[a-zA-Z0-9-.]+",
                label)
        {
        }
    }
}
