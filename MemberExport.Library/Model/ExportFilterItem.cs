/*
 * JSON model of one filter condition: a field alias, an operator and a comparison value. All three
 * are kept as plain strings with no checks or conversion in this class, so the value travels as
 * text even for numeric or date fields.
 */
using Newtonsoft.Json;

namespace MemberExport.Library.Model
{
    public class ExportFilterItem
    {
        private string _FieldAlias;
        private string _Operator;
        private string _Value;

        public ExportFilterItem()
        {

        }

        [JsonProperty("fieldAlias")]
        public string FieldAlias
        {
            get { return _FieldAlias; }
            set { _FieldAlias = value; }
        }

        [JsonProperty("operator")]
        public string Operator
        {
            get { return _Operator; }
            set { _Operator = value; }
        }

        [JsonProperty("value")]
        public string Value
        {
            get { return _Value; }
            set { _Value = value; }
        }
    }
}
