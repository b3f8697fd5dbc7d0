/*
 * Maps one stored dropdown value to the display text of the matching prevalue on the member field,
 * for data saved under either registered editor id.
 */
using System.Collections.Generic;
using MemberExport.Library.Extensions;
using MemberExport.Library.Types;

namespace MemberExport.Library.ValueParsers.CoreParsers {
    [ValueParser(PropertyEditorAlias="a74ea9c9-8e18-4d2a-8cf6-73c6206c5da6")]
    [ValueParser(PropertyEditorAlias = "Umbraco.DropDown")]
    public class DropdownValueParser : IValueParser {

        public DropdownValueParser()
            : base() {
        }

        /// <summary>
        /// Ignores its input and always returns null; only the field-aware overload maps values.
        /// </summary>
        public virtual object Parse(object value) {
            return null;
        }

        public virtual object Parse(MemberField memberField, object value, FieldParserOptions fieldParserOptions) {
            if(value != null) {
                // The stored value is compared with the key as text. Unmatched values pass through
                // unchanged.
                Prevalue prevalue = memberField.GetPrevalues().FindLast(delegate (Prevalue x) { return x.Key == value.ToString(); });
                if(prevalue != null) {
                    // When several prevalues share the key, FindLast makes the last one win.
                    value = prevalue.Value; 
                }
            }

            return value;
        }
    }
}
