// Stand-in for the host CMS (Umbraco): the older API's application context, with the site's
// database and services, set when the host boots (see Web/UmbracoApplication.cs).
using Umbraco.Core.Persistence;
using Umbraco.Core.Services;

namespace Umbraco.Core
{
    public class ApplicationContext
    {
        internal ApplicationContext(DatabaseContext databaseContext, ServiceContext services)
        {
            DatabaseContext = databaseContext;
            Services = services;
        }

        public static ApplicationContext Current { get; internal set; }

        public DatabaseContext DatabaseContext { get; }

        public ServiceContext Services { get; }
    }

    public class DatabaseContext
    {
        internal DatabaseContext(UmbracoDatabase database)
        {
            Database = database;
        }

        public UmbracoDatabase Database { get; }

        public DatabaseProviders DatabaseProvider =>
            Database.DatabaseType == Persistence.Database.DBType.SqlServerCE ? DatabaseProviders.SqlServerCE : DatabaseProviders.SqlServer;
    }
}
