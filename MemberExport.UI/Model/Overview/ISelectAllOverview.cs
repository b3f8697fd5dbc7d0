/*
 * Models with a selectAll flag, which MemberExportController clears after each action.
 */
using Newtonsoft.Json;

namespace MemberExport.UI.Model.Overview
{
    public interface ISelectAllOverview
    {
        [JsonProperty("selectAll")]
        bool SelectAll { get; set; }
    }
}
