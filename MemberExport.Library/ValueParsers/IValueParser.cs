/*
 * Defines the single method each value parser implements to convert a member field's stored value.
 */
using MemberExport.Library.Types;

namespace MemberExport.Library.ValueParsers {
    public interface IValueParser {
        object Parse(MemberField memberfieldInfo, object value, FieldParserOptions fieldParserOptions);
    }
}
