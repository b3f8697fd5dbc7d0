/*
 * Drop-down for the UI: its options and the selected one, kept as a string.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MemberExport.UI.Model.Fields
{
    public class DropDownSelectorModel
    {
        public DropDownSelectorModel()
        {
            // Options start as an empty list; SelectedItem stays null until set.
            DropDownItems = new List<NameValue>();
        }

        [JsonProperty("selectedItem")]
        public string SelectedItem { get; set; }

        [JsonProperty("dropDownItems")]
        public List<NameValue> DropDownItems { get; set; }
    }
}
