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

            var command = new SqlCeCommand(sql, conn)
            {
                CommandTimeout = 18000
            };
            // Each item becomes one named parameter, bound to the placeholder of the same name.
            foreach (var item in parameters)
            {
                command.Parameters.Add(new SqlCeParameter
                {
                    ParameterName = item.Name,
                    Value = item.Value
                });
            }
            var reader = command.ExecuteReader();
            return reader;
        }
    }
}
