/*
 * One editor property of a form as serialized to the UI: value, alias, editor, labels, view,
 * config and validation rules.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MemberExport.UI.Definition.Form
{
    public class FormProperty
    {
        /// <summary>
        /// Config and Validation start non-null, so callers can add config entries or set
        /// validation flags without creating them first.
        /// </summary>
        public FormProperty()
        {
            this.Config = new Dictionary<string, dynamic>();
            this.Validation = new PropertyValidation();
        }

        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// Value is dynamic, so its JSON shape depends on what the field holds.
        /// </summary>
        [JsonProperty("value")]
        public dynamic Value { get; set; }

        [JsonProperty("alias")]
        public string Alias { get; set; }

        [JsonProperty("editor")]
        public string Editor { get; set; }

        [JsonProperty("label")]
        public string Label { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("view")]
        public string View { get; set; }

        [JsonProperty("config")]
        public IDictionary<string, dynamic> Config { get; set; }

        [JsonProperty("hideLabel")]
        public bool HideLabel { get; set; }

        [JsonProperty("validation")]
        public PropertyValidation Validation { get; set; }
    }
}
