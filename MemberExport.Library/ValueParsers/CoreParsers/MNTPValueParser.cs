/*
 * Converts a stored node-picker value into comma-separated text, mapping numeric ids to their
 * PrevalueRegistry values. A value that starts with "<XMLLIST", in any case, is read as XML across
 * all descendant elements. Any other value is split on commas. Ids are read with int.TryParse, so
 * non-numeric text never throws. The two paths treat unmatched entries differently, and null or
 * empty values come back unchanged.
 */
using System;
using System.Linq;
using System.Text;
using MemberExport.Library.Helpers;
using MemberExport.Library.Types;
using System.Xml.Linq;

namespace MemberExport.Library.ValueParsers.CoreParsers {
    [ValueParser(PropertyEditorAlias="c2d6894b-e788-4425-bcf2-308568e3d38b")]
    public class MNTPValueParser : IValueParser {

        public MNTPValueParser():base() {}

        public virtual object Parse(object value) {
            return null;
        }

        public virtual object Parse(MemberField memberField, object value, FieldParserOptions fieldParserOptions) {
            if(value != null) {
                var valueString = value.ToString();
                if(valueString != string.Empty) {
                    if (valueString.StartsWith("<XMLLIST", StringComparison.CurrentCultureIgnoreCase)) {
                        value = ParseXmlValue(valueString);
                    } else {
                        value = ParseCsv(valueString);
                    }
                }
            }
            return value;
        }

        private static object ParseXmlValue(string input) {
            var sb = new StringBuilder();
            // Descendants also yields container elements, whose Value joins the text of their
            // children; in <XMLLIST><a><b>5</b></a></XMLLIST> element a also has Value "5", so id
            // 5 is looked up twice.
            foreach (var item in XElement.Parse(input).Descendants()) {
                int id;
                // Non-numeric element text is appended as is, after a separating comma.
                if (int.TryParse(item.Value, out id)) {
                    // A numeric id without a prevalue is dropped on this path, while the CSV path
                    // keeps such an id as raw text.
                    var prevalue = PrevalueRegistry.GetPrevalue(id);
                    if (prevalue != null) {
                        if (sb.Length > 0) { sb.Append(','); }
                        sb.Append(prevalue.Value);
                    }
                } else {
                    // A comma separates this text from the previous entry.
                    if (sb.Length > 0) { sb.Append(','); }
                    sb.Append(item.Value);
                }
            }
            return sb.ToString();
        }

        private static object ParseCsv(string input) {
            var sb = new StringBuilder();
            foreach (var id in input.Split(',')) {
                int prevalueId;
                // Non-numeric segments, including the empty one in "1,,2", are skipped with no
                // separator; for "3,x,4", where only 3 has a prevalue "A", the result is "A,4".
                if (int.TryParse(id, out prevalueId)) {
                    var prevalue = PrevalueRegistry.GetPrevalue(prevalueId);
                    if (prevalue != null) {
                        if (sb.Length > 0) { sb.Append(','); }
                        sb.Append(prevalue.Value);
                    } else {
                        // A numeric id with no prevalue is kept as the raw id, after a separating
                        // comma.
                        if (sb.Length > 0) { sb.Append(','); }
                        sb.Append(id);
                    }
                }
            }
            return sb.ToString();
        }
    }
}
