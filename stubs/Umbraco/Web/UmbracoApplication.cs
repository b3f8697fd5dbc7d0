// Stand-in for the host CMS (Umbraco): the application named by the site's Global.asax. At start
// it maps the back-office route and boots the host: the site's database (umbracoDbDSN) with the
// host's tables, the services, the contexts, the container and logger, then every composer found
// and the components they append. Boot can run again (tests): each call builds all anew.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Compilation;
using System.Web.Hosting;
using System.Web.Http;
using Umbraco.Core;
using Umbraco.Core.Composing;
using Umbraco.Core.Logging;
using Umbraco.Core.Migrations;
using Umbraco.Core.Persistence;
using Umbraco.Core.Persistence.SqlSyntax;
using Umbraco.Core.Scoping;
using Umbraco.Core.Services;
using Umbraco.Web.Trees;

namespace Umbraco.Web
{
    public class UmbracoApplication : UmbracoApplicationBase
    {
        // The folder of the site the host booted.
        internal static string SiteRoot { get; private set; }

        protected void Application_Start(object sender, EventArgs e)
        {
            GlobalConfiguration.Configure(MapRoutes);
            Boot(HttpRuntime.AppDomainAppPath);
        }

        public static void MapRoutes(HttpConfiguration config)
        {
            config.Routes.MapHttpRoute("UmbracoBackOffice", "umbraco/backoffice/{area}/{controller}/{action}/{id}", new { id = RouteParameter.Optional });
        }

        public static void Boot(string siteRoot)
        {
            SiteRoot = siteRoot;
            var dataDirectory = Path.Combine(siteRoot, "App_Data");
            Directory.CreateDirectory(dataDirectory);
            AppDomain.CurrentDomain.SetData("DataDirectory", dataDirectory);

            string logFile = null;
            if (HostingEnvironment.IsHosted)
            {
                Directory.CreateDirectory(Path.Combine(dataDirectory, "Logs"));
                logFile = Path.Combine(dataDirectory, "Logs", "host.log");
            }
            ILogger logger = new Logger(logFile);
            logger.Debug<UmbracoApplication>($"Booting the site at {siteRoot}.");

            var database = new UmbracoDatabase("umbracoDbDSN", logger);
            foreach (var sql in HostSchema.Tables)
            {
                database.Execute(sql);
            }
            var services = new ServiceContext(database, new LocalizedTextService(siteRoot));
            ApplicationContext.Current = new ApplicationContext(new DatabaseContext(database), services);
            SqlSyntaxContext.SqlSyntaxProvider = new SqlCeSyntaxProvider();
            LoggerResolver.Current = new LoggerResolver(logger);

            var container = new Container();
            container.Register(logger);
            container.Register(database);
            container.Register(services);
            container.Register(services.MemberTypeService);
            container.Register(services.MemberGroupService);
            container.Register(services.DataTypeService);
            container.Register(services.EntityService);
            container.Register(services.KeyValueService);
            container.Register(services.TextService);
            container.Register<IScopeProvider>(new ScopeProvider(database));
            container.Register<IMigrationBuilder>(new MigrationBuilder());
            Current.Factory = container;
            Current.Logger = logger;
            System.Web.Mvc.DependencyResolver.SetResolver(container);

            TreeControllerBase.ClearRootNodeRendering();
            Compose(container, logger);
        }

        // Composers whose minimum level is above Run are left out; components start in the order
        // they were appended.
        private static void Compose(Container container, ILogger logger)
        {
            var composition = new Composition();
            // Composers run in the order their types are found; ComposeAfter and ComposeBefore are
            // not read here, whereas Umbraco sorts composers by them.
            foreach (var type in ComposerTypes())
            {
                var level = type.GetCustomAttribute<RuntimeLevelAttribute>();
                // Only MinLevel is checked, and always against Run, whereas Umbraco compares a
                // composer's level bounds with the level the run actually reached.
                if (level != null && level.MinLevel > RuntimeLevel.Run)
                {
                    continue;
                }
                logger.Debug<UmbracoApplication>($"Composing {type.FullName}.");
                ((IComposer)container.CreateInstance(type)).Compose(composition);
            }
            foreach (var type in composition.Components().Types)
            {
                logger.Debug<UmbracoApplication>($"Initializing {type.FullName}.");
                ((IComponent)container.CreateInstance(type)).Initialize();
            }
        }

        // The loaded assemblies, and when hosted those of the site's bin folder.
        private static IEnumerable<Type> ComposerTypes()
        {
            var assemblies = HostingEnvironment.IsHosted
                ? BuildManager.GetReferencedAssemblies().Cast<Assembly>()
                : AppDomain.CurrentDomain.GetAssemblies();
            return assemblies.Where(a => !a.IsDynamic).Distinct()
                .SelectMany(LoadableTypes)
                .Where(t => t.IsClass && !t.IsAbstract && typeof(IComposer).IsAssignableFrom(t));
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }
    }
}
