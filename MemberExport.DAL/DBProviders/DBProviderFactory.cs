/*
 * Chooses a reader provider from the Umbraco database type, SQL CE or otherwise SQL Server, and
 * passes the query and parameters straight to it.
 */
using System.Collections.Generic;
using System.Data;
using MemberExport.Core.Helpers;


namespace MemberExport.DAL.DBProviders
{
    public static class DBProviderFactory
    {
        public static IDataReader GetData(string sql, IEnumerable<DbParameter> parameters)
        {
            IDataReaderProvider dbProvider = null;
            if (global::Umbraco.Core.ApplicationContext.Current.DatabaseContext.Database.DatabaseType == global::Umbraco.Core.Persistence.Database.DBType.SqlServerCE)
                dbProvider = new SQLCEProvider();
            else
                dbProvider = new SQLServerProvider();

            // The caller owns the returned open reader; disposing it closes the provider's
            // connection.
            return dbProvider.GetData(sql, parameters);
        }
    }
}
