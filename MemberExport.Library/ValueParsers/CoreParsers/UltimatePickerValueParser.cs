/*
 * Turns a comma-separated list of numeric ids into the display values found through the shared
 * PrevalueRegistry; the member field and the options play no part in the lookup.
 */
using System;
using System.Linq;
using System.Text;

using MemberExport.Library.Helpers;
using MemberExport.Library.Types;

namespace MemberExport.Library.ValueParsers.CoreParsers {
    [ValueParser(PropertyEditorAlias = "cdbf0b5d-5cb2-445f-bc12-fcaaec07cf2c")]
    public class UltimatePickerValueParser : IValueParser {

        public UltimatePickerValueParser() {
        }

        public virtual object Parse(object value) {
            return null;
        }

        public virtual object Parse(MemberField memberField, object value, FieldParserOptions fieldParserOptions) {
            // Empty strings are returned unchanged; every id in the list must parse as an int or
            // int.Parse throws.
            if (value != null && value.ToString() != string.Empty) {
                StringBuilder sb = new StringBuilder();
                // Entries are not trimmed, but int.Parse accepts leading and trailing spaces, so
                // "1, 2" still yields two ids.
                foreach (var id in value.ToString().Split(',')) {
                    Prevalue prevalue = PrevalueRegistry.GetPrevalue(int.Parse(id));
                    // Ids with no registered prevalue are dropped, so "3,7" with only 7 known
                    // gives just the value for 7.
                    if (prevalue != null) {
                        if (sb.Length > 0) { sb.Append(','); }
                        sb.Append(prevalue.Value);
                    }
                }
                value = sb.ToString();
            }
            return value;
        }
    }

}
