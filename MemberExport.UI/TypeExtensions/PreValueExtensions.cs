/*
 * Turns an Umbraco PreValue into a dictionary with value and sortOrder keys;
 * ConfigurationValueConverter reads the value entry of dictionaries in this shape.
 */
using System.Collections.Generic;
using Umbraco.Core.Models;

namespace MemberExport.UI.TypeExtensions
{
    public static class PreValueExtensions
    {
        public static IDictionary<string, object> PreValueAsDictionary(this PreValue preValue)
        {    
            return new Dictionary<string, object>
            {
                { "value", preValue.Value },
                { "sortOrder", preValue.SortOrder }
            };
        }
        
    }
}
