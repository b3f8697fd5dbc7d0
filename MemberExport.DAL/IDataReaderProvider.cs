/*
 * Contract for running a parameterised SQL query and reading back its rows.
 */
using System.Collections.Generic;
using System.Data;
using MemberExport.DAL.DBProviders;

namespace MemberExport.DAL
{
    internal interface IDataReaderProvider
    {
        IDataReader GetData(string sqlQuery, IEnumerable<DbParameter> parameters);
    }
}
