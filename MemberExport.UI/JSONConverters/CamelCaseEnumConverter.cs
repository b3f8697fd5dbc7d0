/*
 * Writes enum values as camel-case strings, so OrderByDirection.Desc becomes "desc".
 */
using Newtonsoft.Json.Converters;

namespace MemberExport.UI.JSONConverters
{
    public class CamelCaseEnumConverter : StringEnumConverter
    {
        public CamelCaseEnumConverter()
        {
            this.CamelCaseText = true;
        }
    }
}
