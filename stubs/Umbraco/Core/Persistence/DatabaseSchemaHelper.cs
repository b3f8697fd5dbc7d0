// Stand-in for the host CMS (Umbraco): asks whether a table exists and creates a table from a DTO
// class's attributes. The SQL CE stand-in's file is an SQLite file, so tables are looked up in
// sqlite_master and an auto-increment key is written the SQLite way.
using System;
using System.Linq;
using System.Reflection;
using Umbraco.Core.Logging;
using Umbraco.Core.Persistence.DatabaseAnnotations;
using Umbraco.Core.Persistence.SqlSyntax;

namespace Umbraco.Core.Persistence
{
    public class DatabaseSchemaHelper
    {
        private readonly UmbracoDatabase _database;
        private readonly ILogger _logger;

        public DatabaseSchemaHelper(UmbracoDatabase database, ILogger logger, ISqlSyntaxProvider syntaxProvider)
        {
            _database = database;
            _logger = logger;
        }

        public bool TableExist(string tableName)
        {
            return _database.ExecuteScalar<int>("SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = @0", tableName) > 0;
        }

        public void CreateTable<T>(bool overwrite)
        {
            var type = typeof(T);
            var tableName = type.GetCustomAttribute<TableNameAttribute>().Value;
            if (overwrite && TableExist(tableName))
            {
                _database.Execute($"DROP TABLE [{tableName}]");
            }

            var explicitColumns = type.IsDefined(typeof(ExplicitColumnsAttribute), false);
            var columns = type.GetProperties()
                .Where(p => !explicitColumns || p.IsDefined(typeof(ColumnAttribute), false))
                .Select(ColumnDefinition);
            _database.Execute($"CREATE TABLE [{tableName}] ({string.Join(", ", columns)})");
            _logger.Debug<DatabaseSchemaHelper>($"Created table {tableName}.");
        }

        // int -> INTEGER, Guid -> UNIQUEIDENTIFIER, string -> NVARCHAR(255) or NTEXT,
        // DateTime -> DATETIME, bool -> BIT; value types are NOT NULL.
        private static string ColumnDefinition(PropertyInfo property)
        {
            var name = property.GetCustomAttribute<ColumnAttribute>()?.Name ?? property.Name;
            var type = property.PropertyType;
            string sqlType;
            if (type == typeof(int)) sqlType = "INTEGER";
            else if (type == typeof(Guid)) sqlType = "UNIQUEIDENTIFIER";
            else if (type == typeof(DateTime)) sqlType = "DATETIME";
            else if (type == typeof(bool)) sqlType = "BIT";
            else if (type == typeof(string)) sqlType = property.GetCustomAttribute<SpecialDbTypeAttribute>()?.DatabaseType == SpecialDbTypes.NTEXT ? "NTEXT" : "NVARCHAR(255)";
            else throw new NotSupportedException($"Column {name}: type {type.FullName} is not supported.");

            var definition = $"[{name}] {sqlType}{(type.IsValueType ? " NOT NULL" : " NULL")}";
            var primaryKey = property.GetCustomAttribute<PrimaryKeyColumnAttribute>();
            if (primaryKey != null)
            {
                definition += primaryKey.AutoIncrement ? " PRIMARY KEY AUTOINCREMENT" : " PRIMARY KEY";
            }
            return definition;
        }
    }
}
