using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlServerCe;

namespace MemberExport.DAL.DBProviders
{
    public class SQLCEProvider : IDataReaderProvider
    {
        /// <summary>
        /// Opens its own connection and returns the open reader, which closes the connection when
        /// the caller disposes it; a failing query closes the connection before it throws.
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
