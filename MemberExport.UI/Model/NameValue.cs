/*
 * A name/value pair serialized as JSON name and value; the drop-down helpers fill it.
 */
using Newtonsoft.Json;

namespace MemberExport.UI.Model
{
    public class NameValue
    {
        [JsonProperty("name")] public string Name { get; set; }
        
        [JsonProperty("value")] public string Value { get; set; }
    }
}
