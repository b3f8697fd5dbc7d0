/*
 * JSON model for sorting an export: the sortable fields, the chosen field and a direction. The
 * constructor creates an empty field list and sets SelectedItem to an empty ExportField, so
 * SelectedItem is not null on a new instance, but its alias and name stay null until set.
 * SortDirection is serialized through CamelCaseEnumConverter and defaults to the enum's zero
 * value.
 */
using System.Collections.Generic;
using MemberExport.UI.JSONConverters;
using MemberExport.UI.Model.Overview;
using Newtonsoft.Json;

namespace MemberExport.Library.Model
{
    public class OrderBy
    {
        private List<ExportField> _Fields;
        private ExportField _SelectedItem;
        private OrderByDirection _SortDirection;

        public OrderBy()
        {
            Fields = new List<ExportField>();
            SelectedItem = new ExportField();
        }

        [JsonProperty("fields")]
        public List<ExportField> Fields
        {
            get { return _Fields; }
            set { _Fields = value; }
        }

        [JsonProperty("selectedItem")]
        public ExportField SelectedItem
        {
            get { return _SelectedItem; }
            set { _SelectedItem = value; }
        }

        [JsonConverter(typeof(CamelCaseEnumConverter))]
        [JsonProperty("sortDirection")]
        public OrderByDirection SortDirection
        {
            get { return _SortDirection; }
            set { _SortDirection = value; }
        }
    }
}
