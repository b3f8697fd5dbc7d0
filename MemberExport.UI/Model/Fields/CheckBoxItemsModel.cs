/*
 * Checkbox list for the UI: its items and how many columns show them.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MemberExport.UI.Model.Fields
{
    public class CheckBoxItemsModel
    {
        public CheckBoxItemsModel()
        {
            this.ListItems = new List<ListItem>();
            // New models start with no items and one column.
            this.Columns = 1;
        }

        [JsonProperty("listItems")]
        public List<ListItem> ListItems { get; set; }

        [JsonProperty("columns")]
        public int Columns { get; set; }
    }
}
