/*
 * Paging state for an overview: page size, current page and total records, from which the page
 * count and skip offset are derived. OverviewPageModel fills RecordCount and reads Start and
 * RecordsPerPage to slice its rows. The UI gets the page-size choices from RecordsPerPageList.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace MemberExport.UI.Model.Overview
{
    public class OverviewPaging
    {
        public OverviewPaging()
        {
            // Defaults are page one and 25 rows a page, which is one of the listed choices.
            this.RecordsPerPage = 25;
            this.CurrentPage = 1;
        }

        [JsonProperty("currentPage")]
        public int CurrentPage { get; set; }

        [JsonProperty("recordCount")]
        public int RecordCount { get; set; }

        [JsonProperty("pageCount")]
        public int PageCount
        {
            get
            {
                // Rounds up: 51 records at 25 a page gives (51 + 24) / 25 = 3; zero records give 0
                // pages, and a RecordsPerPage of 0 throws DivideByZeroException.
                return ((this.RecordCount + (this.RecordsPerPage - 1)) / this.RecordsPerPage);
            }
        }

        [JsonProperty("start")]
        public int Start
        {
            // Offset of the first row on the page: page 3 at 25 gives 50; a page below 1 gives a
            // negative value, which Skip treats as zero.
            get { return (this.CurrentPage - 1) * this.RecordsPerPage; }
        }

        [JsonProperty("recordsPerPage")]
        public int RecordsPerPage { get; set; }

        [JsonProperty("recordsPerPageList")]
        public List<OverviewPagingRecordCountListItem> RecordsPerPageList
        {
            // A new list is built on every read; "All" is a page size of 1000000.
            get
            {
                return new List<OverviewPagingRecordCountListItem>()
                {
                    new OverviewPagingRecordCountListItem()
                    {
                        MaxRecords = 10,
                        Description = "10"
                    },
                    new OverviewPagingRecordCountListItem()
                    {
                        MaxRecords = 25,
                        Description = "25"
                    },
                    new OverviewPagingRecordCountListItem()
                    {
                        MaxRecords = 50,
                        Description = "50"
                    },
                    new OverviewPagingRecordCountListItem()
                    {
                        MaxRecords = 100,
                        Description = "100"
                    },
                    new OverviewPagingRecordCountListItem()
                    {
                        MaxRecords = 250,
                        Description = "250"
                    },
                    new OverviewPagingRecordCountListItem()
                    {
                        MaxRecords = 1000000,
                        Description = "All"
                    },
                }.Distinct().ToList();
            }
        }
    }

    /// <summary>
    /// One page-size choice: its size and the label shown.
    /// </summary>
    public class OverviewPagingRecordCountListItem
    {
        [JsonProperty("maxRecords")]
        public int MaxRecords { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }
    }
}
