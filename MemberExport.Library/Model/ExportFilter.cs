/*
 * JSON model of a filter request: a member type alias and a list of filter items. The constructor
 * starts Items as an empty list, so a new filter with no conditions needs no null check.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MemberExport.Library.Model
{
    public class ExportFilter
    {
        private string _MemberType;
        private List<ExportFilterItem> _Items;

        public ExportFilter()
        {
            Items = new List<ExportFilterItem>();
        }

        [JsonProperty("memberType")]
        public string MemberType
        {
            get { return _MemberType; }
            set { _MemberType = value; }
        }

        [JsonProperty("items")]
        public List<ExportFilterItem> Items
        {
            get { return _Items; }
            set { _Items = value; }
        }
    }
}
