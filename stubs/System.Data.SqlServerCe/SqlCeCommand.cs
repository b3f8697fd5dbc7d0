// Stand-in for SQL Server Compact (System.Data.SqlServerCe): the command, run by SQLite through
// Mono.Data.Sqlite. Parameters are handed on at execution (see SqlCeParameter for the values).
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeCommand : DbCommand
    {
        private readonly SqlCeParameterCollection _parameters = new SqlCeParameterCollection();

        public SqlCeCommand() { }

        public SqlCeCommand(string commandText) { CommandText = commandText; }

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }

        public new SqlCeConnection Connection { get; set; }
        protected override DbConnection DbConnection
        {
            get => Connection;
            set => Connection = (SqlCeConnection)value;
        }

        protected override DbTransaction DbTransaction { get; set; }

        public new SqlCeParameterCollection Parameters => _parameters;
        protected override DbParameterCollection DbParameterCollection => _parameters;

        protected override DbParameter CreateDbParameter() => new SqlCeParameter();

        // A new SQLite command on the connection, with the current text and parameters.
        private SqliteCommand ToSqlite()
        {
            var command = new SqliteCommand(CommandText, Connection.Inner)
            {
                CommandTimeout = CommandTimeout,
                Transaction = DbTransaction as SqliteTransaction
            };
            foreach (SqlCeParameter parameter in _parameters)
                command.Parameters.Add(parameter.ToSqlite());
            return command;
        }

        /// <summary>
        /// Returns SQLite's reader, not a SqlCeDataReader as SQL Server Compact does, so casting
        /// the result to SqlCeDataReader fails.
        /// </summary>
        public new DbDataReader ExecuteReader() => ExecuteDbDataReader(CommandBehavior.Default);
        public new DbDataReader ExecuteReader(CommandBehavior behavior) => ExecuteDbDataReader(behavior);

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) =>
            ToSqlite().ExecuteReader(behavior);

        public override int ExecuteNonQuery()
        {
            using (var command = ToSqlite()) return command.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            using (var command = ToSqlite()) return command.ExecuteScalar();
        }

        /// <summary>
        /// Prepare does nothing here, while SQL Server Compact prepares the command on the data
        /// source.
        /// </summary>
        public override void Prepare() { }
        public override void Cancel() { }
    }
}
