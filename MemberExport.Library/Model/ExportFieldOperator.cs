/*
 * JSON model for a filter operator: its alias, its display name and the field type it applies to.
 * The type is serialized under the key fieldType, not exportFieldType as on ExportField, through
 * CamelCaseEnumConverter. Clients must therefore read the type of these two models under different
 * keys.
 */
using MemberExport.UI.JSONConverters;
using Newtonsoft.Json;

namespace MemberExport.Library.Model
{
    public class ExportFieldOperator
    {
        private string _Alias;
        private string _Name;
        private ExportFieldType _ExportFieldType;

        public ExportFieldOperator()
        {

        }

        [JsonProperty("alias")]
        public string Alias
        {
            get { return _Alias; }
            set { _Alias = value; }
        }

        [JsonProperty("name")]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        [JsonConverter(typeof(CamelCaseEnumConverter))]
        [JsonProperty("fieldType")]
        public ExportFieldType ExportFieldType
        {
            get { return _ExportFieldType; }
            set { _ExportFieldType = value; }
        }
    }
}
