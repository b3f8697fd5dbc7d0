/*
 * Turns a comma-separated multiple-dropdown selection into the display values of the matching
 * prevalues, joined with commas, for data saved under either registered editor id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MemberExport.Library.Types;
using MemberExport.Library.Extensions;

namespace MemberExport.Library.ValueParsers.CoreParsers {

    [ValueParser(PropertyEditorAlias = "Umbraco.DropDownMultiple")]
    [ValueParser(PropertyEditorAlias="928639ed-9c73-4028-920c-1e55dbb68783")]
    public class MultipleDropdownValueParser : IValueParser {

        public MultipleDropdownValueParser()
            : base() {
        }

        /// <summary>
        /// Same mapping as CheckboxValueParser: entries with no matching prevalue key are dropped,
        /// and a duplicated key resolves to the last match.
        /// </summary>
        public virtual object Parse(MemberField memberField, object value, FieldParserOptions fieldParserOptions) {
            if(value != null) {
                StringBuilder sb = new StringBuilder();
                // Split keeps empty entries and does no trimming, so with "1, 2" the text " 2" is
                // compared with the keys and is dropped unless a key has exactly that text.
                string[] values = value.ToString().Split(',');
                for(int i = 0; i < values.Length; i++) {
                    Prevalue prevalue = memberField.GetPrevalues().FindLast(delegate(Prevalue x) { return x.Key == values[i]; });
                    if(prevalue != null) {
                        if(sb.Length > 0) { sb.Append(','); }
                        sb.Append(prevalue.Value);
                    }
                }

                // If no key matches, the result is an empty string rather than null; a null input
                // is returned as null.
                value = sb.ToString();
            }
            return value;
        }
    }
}
