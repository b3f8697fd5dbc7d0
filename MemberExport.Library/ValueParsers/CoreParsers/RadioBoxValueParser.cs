/*
 * Replaces a stored radio-button selection with the display value of the matching prevalue on the
 * member field, for data saved under either registered editor id.
 */
using System.Collections.Generic;
using MemberExport.Library.Extensions;
using MemberExport.Library.Types;

namespace MemberExport.Library.ValueParsers.CoreParsers {
    [ValueParser(PropertyEditorAlias="a52c7c1c-c330-476e-8605-d63d3b84b6a6")]
    [ValueParser(PropertyEditorAlias="Umbraco.RadioButtonList")]
    public class RadioBoxValueParser : IValueParser {

        public RadioBoxValueParser()
            : base() {
        }

        /// <summary>
        /// Ignores its input and always returns null; only the field-aware overload maps values.
        /// </summary>
        public virtual object Parse(object value) {
            return null;
        }

        public virtual object Parse(Types.MemberField memberField, object value, FieldParserOptions fieldParserOptions) {
            if(value != null) {
                // Compared with the key as text; a match replaces the value, otherwise the input is
                // returned unchanged.
                Prevalue prevalue = memberField.GetPrevalues().FindLast(delegate (Prevalue x) { return x.Key == value.ToString(); });
                if(prevalue != null) {
                    // When several prevalues share the key, FindLast picks the last one.
                    value = prevalue.Value;
                }
            }

            return value;
        }
    }
}
