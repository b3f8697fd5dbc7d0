/*
 * Reads the prevalue rows stored for one data type in Umbraco's umbracoDataTypePreValues table and
 * maps each row to a Prevalue.
 */
using System.Collections.Generic;
using MemberExport.Core.Helpers;
using MemberExport.Library.Types;

namespace MemberExport.Library.Helpers
{
    public class PrevalueHelper
    {
        /// <summary>
        /// The sortorder column is fetched but not used for ordering, since the query has no ORDER
        /// BY.
        /// </summary>
        public static List<Prevalue> GetPrevaluesForDataTypeControl(string datadefinitionid)
        {
            // Parameterised with @0, so the id is never concatenated into the SQL.
            return
                global::Umbraco.Core.ApplicationContext.Current.DatabaseContext.Database.Fetch<Prevalue>(
                    "SELECT [id],[datatypenodeid],[value],[sortorder],[alias] FROM [umbracoDataTypePreValues] WHERE [datatypenodeid] = @0",
                    datadefinitionid);
        }
    }
}
