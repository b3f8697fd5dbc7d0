/*
 * Converts a stored picker value into a comma-separated list of prevalue values taken from
 * PrevalueRegistry. A value that begins with "<xml", in any case, is read as XML in which each
 * descendant element holds an id. Any other value is read as a comma-separated list of ids. Both
 * paths drop ids that have no prevalue, and null or empty values are returned unchanged.
 */
using System;
using System.Linq;
using System.Text;
using MemberExport.Library.Helpers;
using MemberExport.Library.Types;
using System.Xml.Linq;


namespace MemberExport.Library.ValueParsers.CoreParsers {
    [ValueParser(PropertyEditorAlias = "7e062c13-7c41-4ad9-b389-41d88aeef87c")]
    public class CoreMNTPValueParser : IValueParser {

        public CoreMNTPValueParser()
            : base() {}

        public virtual object Parse(object value) {
            return null;
        }

        public virtual object Parse(MemberField memberField, object value, FieldParserOptions fieldParserOptions) {
            if(value != null) {
                var valueString = value.ToString();
                if(valueString != string.Empty) {
                    if(valueString.StartsWith("<xml", StringComparison.CurrentCultureIgnoreCase)) {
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
            // Descendants yields nested elements at every depth, and each element's text goes
            // through int.Parse, so text that is not a number throws a FormatException.
            foreach (var item in XElement.Parse(input).Descendants()) {
                Prevalue prevalue = PrevalueRegistry.GetPrevalue(int.Parse(item.Value));
                if (prevalue != null) {
                    if (sb.Length > 0) { sb.Append(','); }
                    sb.Append(prevalue.Value);
                }
            }
            return sb.ToString();
        }

        private static object ParseCsv(string input) {
            var sb = new StringBuilder();
            foreach (var id in input.Split(',')) {
                // int.Parse throws on any non-numeric or empty segment, such as the empty one a
                // trailing comma leaves in "1,2,".
                Prevalue prevalue = PrevalueRegistry.GetPrevalue(int.Parse(id));
                if (prevalue != null) {
                    if (sb.Length > 0) { sb.Append(','); }
                    sb.Append(prevalue.Value);
                }
            }
            return sb.ToString();
        }
    }
}
