// Stand-in for SQL Server Compact (System.Data.SqlServerCe): the connection, handing on to SQLite
// through Mono.Data.Sqlite. The .sdf file named by the connection string is an SQLite file.
using System;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection : DbConnection
    {
        private string _connectionString;

        public SqlCeConnection() { }

        public SqlCeConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        internal SqliteConnection Inner { get; private set; }

        public override string ConnectionString
        {
            get => _connectionString;
            set
            {
                _connectionString = value;
                Inner?.Dispose();
                Inner = new SqliteConnection(ToSqlite(value));
            }
        }

        // "Data Source=|DataDirectory|\Umbraco.sdf" -> "Data Source=<data directory>/Umbraco.sdf".
        // Other SQL CE keys have no meaning for SQLite and are left out.
        private static string ToSqlite(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            var source = (string)(builder.ContainsKey("Data Source") ? builder["Data Source"] : builder["DataSource"]);
            if (source.Contains("|DataDirectory|"))
            {
                var dataDirectory = AppDomain.CurrentDomain.GetData("DataDirectory") as string
                                    ?? AppDomain.CurrentDomain.BaseDirectory;
                source = source.Replace("|DataDirectory|", dataDirectory.TrimEnd('/', '\\') + "/");
            }
            source = source.Replace('\\', '/').Replace("//", "/");
            return new SqliteConnectionStringBuilder { DataSource = source, Version = 3 }.ConnectionString;
        }

        public override string Database => string.Empty;
        public override string DataSource => Inner.DataSource;
        public override string ServerVersion => Inner.ServerVersion;
        public override ConnectionState State => Inner.State;

        /// <summary>
        /// Opening a path where no file exists creates an empty SQLite database there, while SQL
        /// Server Compact throws when the .sdf file is missing.
        /// </summary>
        public override void Open() => Inner.Open();
        public override void Close() => Inner.Close();
        public override void ChangeDatabase(string databaseName) => Inner.ChangeDatabase(databaseName);

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) =>
            Inner.BeginTransaction(isolationLevel);

        public new SqlCeCommand CreateCommand() => new SqlCeCommand { Connection = this };
        protected override DbCommand CreateDbCommand() => CreateCommand();

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner?.Dispose();
            base.Dispose(disposing);
        }
    }
}
