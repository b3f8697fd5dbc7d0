using System.Web.Mvc;
using MemberExport.Core.Helpers;

namespace MemberExport.UI.Attributes.ValidationAttributes
{
    public class LocalizedEmailAttribute : LocalizeRegularExpressionAttribute
    {
        /// <summary>
        /// The dot after the domain part is escaped, so it matches only a dot.
        /// </summary>
        public LocalizedEmailAttribute(string label)
            : base(
                @"[a-zA-Z0-9_.+-]+@[a-zA-Z0-9-]+\.[a-zA-Z0-9-.]+",
                label)
        {
        }
    }
}
