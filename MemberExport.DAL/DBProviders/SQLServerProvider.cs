using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace MemberExport.DAL.DBProviders
{
    public class SQLServerProvider : IDataReaderProvider
    {
        public IDataReader GetData(string sql, IEnumerable<DbParameter> parameters)
        {
            // The connection stays open after return, since the returned reader still needs it;
            // disposing the reader closes it, and a failing query closes it before it throws.
            var conn = new SqlConnection(ConfigurationManager.ConnectionStrings["umbracoDbDSN"].ConnectionString);
            conn.Open();
            
            var command = new SqlCommand(sql, conn);
            // Each item becomes one named SqlParameter; the names must match the placeholders in
            // the SQL text.
            foreach (var item in parameters)
            {
                command.Parameters.Add(new SqlParameter
                {
                    ParameterName = item.Name,
                    Value = item.Value
                });
            }
            // Timeout is in seconds, so 18000 allows a query to run for up to five hours.
            command.CommandTimeout = 18000;
            try
            {
                var reader = command.ExecuteReader(CommandBehavior.CloseConnection);
                return reader;
            }
            catch
            {
                conn.Dispose();
                throw;
            }
        }
    }
}
