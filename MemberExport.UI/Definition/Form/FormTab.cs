/*
 * One tab of a form, holding its ordered list of FormProperty entries for the UI.
 */
using System.Collections.Generic;
using MemberExport.Core;
using Newtonsoft.Json;
using Umbraco.Core.Models;

namespace MemberExport.UI.Definition.Form
{
    public class FormTab
    {
        public FormTab()
        {
            this.Properties = new List<FormProperty>();
        }

        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// Serialized under "active"; the property list starts empty, not null, on a new tab.
        /// </summary>
        [JsonProperty("active")]
        public bool IsActive { get; set; }

        [JsonProperty("label")]
        public string Label { get; set; }

        [JsonProperty("alias")]
        public string Alias { get; set; }

        [JsonProperty("properties")]
        public List<FormProperty> Properties { get; set; }
    }
}
