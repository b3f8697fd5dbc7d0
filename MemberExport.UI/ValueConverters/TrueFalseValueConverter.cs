/*
 * Converts a boolean field to "1" or "0" for the client. On post, "1" or "true" in any case counts
 * as true, and anything else as false.
 */
using System;
using MemberExport.Core;
using MemberExport.UI.Definition;

namespace MemberExport.UI.ValueConverters
{
    public class TrueFalseValueConverter : IFieldValueConverter
    {
        public object ToUIValue(object o)
        {
            return o.ToBoolean(false) ? "1" : "0";
        }

        public object FromUIValue(object o)
        {
            return o.AsString().Equals("1") || o.AsString().Equals("true", StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
