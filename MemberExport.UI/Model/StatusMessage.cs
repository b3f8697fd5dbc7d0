/*
 * The header, description and error flag of the notification shown for a page, set through
 * PageModelExtensions.
 */
using Newtonsoft.Json;

namespace MemberExport.UI.Model
{
    public class StatusMessage
    {
        [JsonProperty("header")] public string Header { get; set; }

        [JsonProperty("isError")] public bool IsError { get; set; }
        [JsonProperty("description")] public string Description { get; set; }
    }
}
