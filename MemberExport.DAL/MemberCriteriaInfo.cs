/*
 * One filter condition on a member field. When no type is set explicitly, the type is inferred
 * from the alias.
 */
using MemberExport.Core;

namespace MemberExport.DAL
{
    public class MemberCriteriaInfo
    {
        string _FieldType;

        public string FieldAlias { get; set; }
        public string FieldType
        {
            get
            {
                // A null or whitespace type counts as unset. So alias "Age" with no type gives
                // "Int32", and an unknown alias gives "Nvarchar(450)".
                if (!string.IsNullOrWhiteSpace(_FieldType))
                    return _FieldType;
                return GetFieldType(this.FieldAlias);
            }
            set
            {
                this._FieldType = value;
            }
        }
        public string Operator { get; set; }
        public object Value { get; set; }

        private string GetFieldType(string alias)
        {
            if (alias == "DateJoined")
                return DBType.DataDate;

            if (alias == "Age" || alias == "SpecifiedBirthdate")
                return DBType.DataInt;

            return DBType.DataNvarchar;
        }
    }
}
