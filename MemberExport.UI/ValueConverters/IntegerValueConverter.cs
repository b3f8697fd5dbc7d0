/*
 * Converts an integer field to text for the client and back to an integer on post, using the Core
 * AsString and ToInt helpers.
 */
using MemberExport.Core;
using MemberExport.UI.Definition;

namespace MemberExport.UI.ValueConverters
{
    public class IntegerValueConverter : IFieldValueConverter
    {
        public object ToUIValue(object o)
        {
            return o.AsString();
        }

        public object FromUIValue(object o)
        {
            return o.ToInt();
        }
    }
}
