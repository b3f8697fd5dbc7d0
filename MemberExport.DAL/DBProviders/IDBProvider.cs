/*
 * Contract for running SQL with named parameters and reading the resulting rows.
 */
namespace MemberExport.DAL.DBProviders
{
    using System.Collections.Generic;
    using System.Data;

    internal interface IDBProvider
    {
        IDataReader GetData(string sql, IEnumerable<DbParameter> parameters);
    }
}
