/*
 * Base for a sortable, paged list page: subclasses supply rows through GetData, and TU names the
 * row type used to sort by column. The UI sends filter, sort and paging state as JSON.
 * SetSortColumn and ResetPaging act as commands when set, changing the sort order and the current
 * page. Reading Data fetches rows, sorts them, records the total in Paging.RecordCount and returns
 * only the current page. Paging's counts therefore reflect the data only after Data has been read.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Web.Http.Filters;
using MemberExport.Core;
using MemberExport.UI.JSONConverters;
using MemberExport.UI.TypeExtensions;
using Newtonsoft.Json;
using Umbraco.Core;
using Umbraco.Core.Dynamics;

namespace MemberExport.UI.Model.Overview
{
    public abstract class OverviewPageModel<TU> : PageModel where TU : IOverviewRow
    {
        private bool _shouldResetPaging = false;

        protected abstract IEnumerable<IOverviewRow> GetData();

        protected OverviewPageModel()
        {
            Paging = new OverviewPaging();
        }

        [JsonProperty("noRecordsMessage")]
        public string NoRecordsMessage { get; set; }

        [JsonProperty("data")]
        public List<IOverviewRow> Data
        {
            get
            {
                // GetData runs on every read, so serializing the model fetches rows once for Data
                // and again for HasRecords.
                var data = GetData();

                if (!string.IsNullOrWhiteSpace(this.OrderByProperty))
                {
                    data = OrderByDirection == OrderByDirection.Desc ? this.OrderByDescending(this.OrderByProperty, data) : this.OrderBy(this.OrderByProperty, data);
                }

                // RecordCount holds the total before paging; e.g. 60 rows on page 3 at 25 a page
                // skips 50 and returns the last 10.
                Paging.RecordCount = data.Count();
                return data.Skip(Paging.Start).Take(Paging.RecordsPerPage).ToList();
            }
        }

        protected IEnumerable<IOverviewRow> OrderBy(string columnName, IEnumerable<IOverviewRow> data)
        {
            // The column is matched by name on TU through LinqExtensions.OrderBy.
            return (data as IEnumerable<TU>).OrderBy(columnName) as IEnumerable<IOverviewRow>;
        }

        /// <summary>
        /// Same as OrderBy but descending.
        /// </summary>
        protected IEnumerable<IOverviewRow> OrderByDescending(string columnName, IEnumerable<IOverviewRow> data)
        {
            return (data as IEnumerable<TU>).OrderByDescending(columnName) as IEnumerable<IOverviewRow>;
        }

        [JsonProperty("paging")]
        public OverviewPaging Paging { get; private set; }

        [JsonProperty("hasRecords")]
        public bool HasRecords
        {
            get { return this.Data.Any(); }
        }

        protected bool FilterIsValid()
        {
            // Needs at least three characters, e.g. "abc" passes and "ab" does not.
            return Filter.AsString().Length > 2;
        }

        [JsonProperty("filter")]
        public string Filter { get; set; }

        [JsonProperty("orderByProperty")]
        public string OrderByProperty { get; set; }

        [JsonProperty("orderByDirection")]
        [JsonConverter(typeof(CamelCaseEnumConverter))]
        public OrderByDirection OrderByDirection { get; set; }

        [JsonProperty("allowRecordCountChange")]
        public bool AllowRecordCountChange { get; set; }

        [JsonProperty("selectAll")]
        public bool SelectAll { get; set; }

        [JsonProperty("resetPaging")]
        public bool ResetPaging
        {
            get { return _shouldResetPaging; }
            set
            {
                // Setting true sends the list back to page one; false leaves the page unchanged.
                if (value)
                {
                    Paging.CurrentPage = 1;
                }
            }
        }

        [JsonProperty("setSortColumn")]
        public string SetSortColumn
        {
            get { return string.Empty; }
            // A different column becomes the sort, ascending; either way paging restarts at page
            // one. E.g. Name Asc, then "Name" gives Name Desc, then "Email" gives Email Asc.
            // Json.NET applies keys in the order they arrive, so a later orderByProperty,
            // orderByDirection or paging.currentPage in the same request body overrides this.
            set
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    // the user clicked the same column -> change direction
                    if (value.Equals(this.OrderByProperty))
                    {
                        this.OrderByDirection = this.OrderByDirection == OrderByDirection.Asc ? OrderByDirection.Desc : OrderByDirection.Asc;
                    }
                    else
                    {
                        this.OrderByProperty = value;
                        this.OrderByDirection = OrderByDirection.Asc;
                    }

                    this.ResetPaging = true;
                }
            }
        }
    }
}
