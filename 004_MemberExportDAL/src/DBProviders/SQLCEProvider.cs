using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlServerCe;

namespace MemberExport.DAL.DBProviders
{
    public class SQLCEProvider : IDataReaderProvider
    {
        /// <summary>
        /// Opens its own connection and returns the open reader; the caller owns both and must
        /// dispose the reader to release the connection.
        /// </summary>
        public IDataReader GetData(string sql, IEnumerable<DbParameter> parameters)
        {
            var conn = new SqlCeConnection(ConfigurationManager.ConnectionStrings["umbracoDbDSN"].ConnectionString);
            conn.Open();

            // Parameters are not added to this command, so SQL holding parameter placeholders will
            // not have them bound here.
            var command = new SqlCeCommand(sql, conn)
            {
                CommandTimeout = 18000
            };
            var reader = command.ExecuteReader();
            return reader;
        }
    }
}
