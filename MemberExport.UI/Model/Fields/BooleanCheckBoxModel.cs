/*
 * A single true/false checkbox value exchanged with the UI.
 */
using Newtonsoft.Json;

namespace MemberExport.UI.Model.Fields
{
    public class BooleanCheckBoxModel
    {
        [JsonProperty("value")]
        public bool Value { get; set; }
    }
}
