/*
 * Turns a stored list of member group ids into a comma-separated list of group names, looking each
 * id up in MemberLogic.MemberGroups.
 */
using System.Linq;
using MemberExport.Library.Types;
using MemberExport.Library.Extensions;
using Umbraco.Core.Models;
using MemberExport.Library.Members;
using MemberExport.Core;

namespace MemberExport.Library.ValueParsers.CoreParsers {
    [ValueParser(PropertyEditorAlias="2d4c2d8e-1169-43b2-850c-4fe963e00017")]
    public class MemberGroupValueParser : IValueParser {

        public MemberGroupValueParser():base()
        {}

        public object Parse(MemberExport.Library.Types.MemberField memberfieldInfo, object value, FieldParserOptions fieldParserOptions) {
            var allMemberGroups = MemberLogic.MemberGroups;
            // Ids of zero or below and ids with no matching group are dropped, so for ids 3, 0 and
            // 9, where only group 3 exists, only group 3's name remains.
            return value.AsString().ToNumericList().Where(id => id > 0).Select(id => allMemberGroups.FirstOrDefault(group => group != null && group.Id == id)).Where(group => group != null).Select(group => group.Name).ToList().ToCsv();
        }
    }
}
