/*
 * JSON model for a field offered in filter configurations and sort choices: the field alias, its
 * display name and its field type. Explicit JsonProperty names give camel-case keys, and the type
 * is written through CamelCaseEnumConverter. The public parameterless constructor lets Json.NET
 * create instances.
 */
using MemberExport.UI.JSONConverters;
using Newtonsoft.Json;

namespace MemberExport.Library.Model
{
    public class ExportField
    {
        private string _FieldAlias;
        private string _FieldName;
        private ExportFieldType _ExportFieldType;

        public ExportField()
        {

        }

        [JsonProperty("fieldAlias")]
        public string FieldAlias
        {
            get { return _FieldAlias; }
            set { _FieldAlias = value; }
        }

        [JsonProperty("fieldName")]
        public string FieldName
        {
            get { return _FieldName; }
            set { _FieldName = value; }
        }

        [JsonConverter(typeof(CamelCaseEnumConverter))]
        [JsonProperty("exportFieldType")]
        public ExportFieldType ExportFieldType
        {
            get { return _ExportFieldType; }
            set { _ExportFieldType = value; }
        }
    }
}
