/*
 * Validation rules sent with a form property: whether it is mandatory, and a pattern.
 */
using Newtonsoft.Json;

namespace MemberExport.UI.Definition.Form
{
    public class PropertyValidation
    {
        [JsonProperty("mandatory")]
        public bool Mandatory { get; set; }

        [JsonProperty("pattern")]
        public string Pattern { get; set; }
    }
}
