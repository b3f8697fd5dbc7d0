/*
 * One option of a checkbox list, serialized under lower-case JSON names for the client.
 */
using Newtonsoft.Json;

namespace MemberExport.UI.Model
{
    public class ListItem
    {
        [JsonProperty("name")] public string Name { get; set; }
        
        [JsonProperty("value")] public string Value { get; set; }
        
        /// <summary>
        /// Column is 1-based and is set by SetColumns; Selected marks a ticked option.
        /// </summary>
        [JsonProperty("column")] public int Column { get; set; }
        
        [JsonProperty("selected")] public bool Selected { get; set; }
    }
}
