/*
 * Turns a stored checkbox-list value, a comma-separated list of prevalue keys, into a
 * comma-separated list of the matching prevalue values from the field. Keys with no matching
 * prevalue are dropped, and a null value is returned as null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MemberExport.Library.Types;
using MemberExport.Library.Extensions;

namespace MemberExport.Library.ValueParsers.CoreParsers {
    [ValueParser(PropertyEditorAlias = "Umbraco.CheckBoxList")]
    [ValueParser(PropertyEditorAlias = "b4471851-82b6-4c75-afa4-39fa9c6a75e9")]
    public class CheckboxValueParser : IValueParser {

        public CheckboxValueParser()
            : base() 
        {}

        /// <summary>
        /// This one-argument overload returns null whatever the input; the three-argument overload
        /// is the one declared on IValueParser.
        /// </summary>
        public virtual object Parse(object value) {
            return null;
        }

        public virtual object Parse(Types.MemberField memberField, object value, FieldParserOptions fieldParserOptions) {
            if(value != null) {
                StringBuilder sb = new StringBuilder();
                // Keys are compared exactly and not trimmed, so for "a, b" the second lookup uses
                // " b" with its leading space.
                string[] values = value.ToString().Split(',');
                for(int i = 0; i < values.Length; i++) {
                    // FindLast means that when keys are duplicated, the last matching prevalue
                    // wins.
                    Prevalue prevalue = memberField.GetPrevalues().FindLast(delegate (Prevalue x) { return x.Key == values[i]; });
                    if(prevalue != null) {
                        if(sb.Length > 0) { sb.Append(','); }
                        sb.Append(prevalue.Value);
                    }
                }

                // If no key matches, the result is an empty string rather than the original value.
                value = sb.ToString();
            }
            return value;
        }
    }
}
