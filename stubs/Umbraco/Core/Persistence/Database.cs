// Stand-in for the host CMS (Umbraco): the site's database. Each call opens its own connection
// through the SQL CE stand-in (an SQLite file), binds @0, @1, ... to the arguments by position and
// closes the connection again. Fetch maps columns to properties by name (any letter case),
// converting the values; columns without a property are left out.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlServerCe;
using System.Globalization;
using System.Linq;
using Umbraco.Core.Logging;

namespace Umbraco.Core.Persistence
{
    public enum DatabaseProviders
    {
        SqlServer,
        SqlServerCE
    }

    public class Database
    {
        public enum DBType
        {
            SqlServer,
            SqlServerCE
        }

        private readonly string _connectionString;

        // Only SQL CE sites are served by this stand-in.
        public Database(string connectionString, string providerName)
        {
            if (providerName == null || providerName.IndexOf("SqlServerCe", StringComparison.OrdinalIgnoreCase) < 0)
            {
                throw new NotSupportedException($"Database provider \"{providerName}\": only SQL CE is served here.");
            }
            _connectionString = connectionString;
            DatabaseType = DBType.SqlServerCE;
        }

        public DBType DatabaseType { get; }

        public string LastCommand { get; private set; }

        public T ExecuteScalar<T>(string sql, params object[] args)
        {
            return Run(sql, args, command => (T)ConvertValue(command.ExecuteScalar(), typeof(T)));
        }

        public int Execute(string sql, params object[] args)
        {
            return Run(sql, args, command => command.ExecuteNonQuery());
        }

        public List<T> Fetch<T>(string sql, params object[] args) where T : new()
        {
            // Properties are matched by their own names, and neither a Column attribute's name nor
            // ExplicitColumns is read; PetaPoco maps a property to the column that its Column
            // attribute names.
            var properties = typeof(T).GetProperties().Where(p => p.CanWrite)
                .ToDictionary(p => p.Name, StringComparer.OrdinalIgnoreCase);
            return Run(sql, args, command =>
            {
                var items = new List<T>();
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var item = new T();
                        for (var i = 0; i < reader.FieldCount; i++)
                        {
                            if (properties.TryGetValue(reader.GetName(i), out var property))
                            {
                                property.SetValue(item, ConvertValue(reader.GetValue(i), property.PropertyType));
                            }
                        }
                        items.Add(item);
                    }
                }
                return items;
            });
        }

        private TResult Run<TResult>(string sql, object[] args, Func<SqlCeCommand, TResult> action)
        {
            // This holds the SQL text only, while PetaPoco's LastCommand also shows the arguments.
            LastCommand = sql;
            using (var connection = new SqlCeConnection(_connectionString))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    for (var i = 0; i < args.Length; i++)
                    {
                        // Each argument is bound as one parameter; PetaPoco expands an argument
                        // that is a list into one parameter per item, as for IN (@0), and this
                        // does not.
                        command.Parameters.Add(new SqlCeParameter("@" + i, args[i]));
                    }
                    return action(command);
                }
            }
        }

        // DBNull and null give the type's default; object-typed targets get the value as read.
        internal static object ConvertValue(object value, Type type)
        {
            if (value == null || value is DBNull)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(string))
            {
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            if (type == typeof(Guid))
            {
                return Guid.Parse(value.ToString());
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, value);
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }

    public class UmbracoDatabase : Database
    {
        public UmbracoDatabase(string connectionStringName, ILogger logger)
            : this(ConfigurationManager.ConnectionStrings[connectionStringName]
                   ?? throw new ConfigurationErrorsException($"No connection string named \"{connectionStringName}\"."))
        {
        }

        private UmbracoDatabase(ConnectionStringSettings settings)
            : base(settings.ConnectionString, settings.ProviderName)
        {
        }
    }
}
