/*
 * JSON model that lists the fields and operators a filter can use. The constructor starts both
 * lists empty, so serializing a new instance gives empty arrays instead of nulls, and callers can
 * add to the lists straight away.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MemberExport.Library.Model
{
    public class ExportFilterConfiguration
    {
        private List<ExportField> _Fields;
        private List<ExportFieldOperator> _Operators;

        public ExportFilterConfiguration()
        {
            Fields = new List<ExportField>();
            Operators = new List<ExportFieldOperator>();
        }

        [JsonProperty("fields")]
        public List<ExportField> Fields
        {
            get { return _Fields; }
            set { _Fields = value; }
        }

        [JsonProperty("operators")]
        public List<ExportFieldOperator> Operators
        {
            get { return _Operators; }
            set { _Operators = value; }
        }
    }
}
