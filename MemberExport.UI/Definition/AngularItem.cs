/*
 * Item shape sent to the Angular UI, with all three fields as strings under camel-case JSON names.
 */
using Newtonsoft.Json;

namespace MemberExport.UI.Definition
{
    public class AngularItem
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("sortOrder")]
        public string SortOrder { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }
}
