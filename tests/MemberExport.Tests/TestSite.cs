using System;
using System.IO;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Net.Http;
using System.Runtime.Caching;
using System.Web;
using System.Web.Http;
using Umbraco.Core;
using Umbraco.Core.Persistence;
using Umbraco.Web;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MemberExport.Tests
{
    /// <summary>
    /// A site booted by the host stand-in on a fresh database, holding two member types and two
    /// member groups, with a request in progress.
    /// </summary>
    public static class TestSite
    {
        /// <summary>
        /// Under Mono, the first request object switches the settings to System.Web's, which outside
        /// a hosted site hold none of the test's (App.config); the test's own are put back.
        /// </summary>
        static TestSite()
        {
            ConfigurationManager.GetSection("connectionStrings");
            var configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            var clientSettings = configSystem.GetValue(null);
            NewRequest();
            configSystem.SetValue(null, clientSettings);
            // The host finds the plug-in among the loaded assemblies, as in a site's bin folder.
            AppDomain.CurrentDomain.Load(typeof(MemberExport.Controller.MemberExportApiController).Assembly.GetName());
        }

        public static string Root { get; private set; }

        public static UmbracoDatabase Database => ApplicationContext.Current.DatabaseContext.Database;

        public static string Boot(bool withMembers = true)
        {
            Root = Path.Combine(Path.GetTempPath(), "memberexport-" + Guid.NewGuid().ToString("N"));
            CopyFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Plugins"), Path.Combine(Root, "App_Plugins"));
            foreach (var key in MemoryCache.Default.Select(x => x.Key).ToList()) MemoryCache.Default.Remove(key);
            NewRequest();
            UmbracoApplication.Boot(Root);
            if (withMembers) AddMemberTypes();
            return Root;
        }

        public static HttpResponse NewRequest()
        {
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(new StringWriter()));
            return HttpContext.Current.Response;
        }

        /// <summary>
        /// Member type "subscriber" (city: text box, level: dropdown of Gold and Silver, age:
        /// number), member type "partner" (company: text box), member groups "Premium" and
        /// "Basic".
        /// </summary>
        public static void AddMemberTypes()
        {
            var textBox = AddDataType("Textstring", "Umbraco.Textbox", "Nvarchar(450)");
            var dropDown = AddDataType("Level", "Umbraco.DropDown", "Int32");
            Database.Execute("INSERT INTO umbracoDataTypePreValues (datatypenodeid, value, sortorder) VALUES (@0, 'Gold', 1)", dropDown);
            Database.Execute("INSERT INTO umbracoDataTypePreValues (datatypenodeid, value, sortorder) VALUES (@0, 'Silver', 2)", dropDown);
            var number = AddDataType("Number", "Umbraco.Integer", "Int32");
            var subscriber = AddMemberType("subscriber", "Subscriber");
            AddProperty(subscriber, textBox, "city", "City");
            AddProperty(subscriber, dropDown, "level", "Level");
            AddProperty(subscriber, number, "age", "Age");
            var partner = AddMemberType("partner", "Partner");
            AddProperty(partner, textBox, "company", "Company");
            AddNode(Constants.ObjectTypes.MemberGroup, "Premium");
            AddNode(Constants.ObjectTypes.MemberGroup, "Basic");
        }

        public static int AddNode(Guid objectType, string text)
        {
            Database.Execute("INSERT INTO umbracoNode (uniqueId, parentId, nodeObjectType, text) VALUES (@0, -1, @1, @2)", Guid.NewGuid(), objectType, text);
            return Database.ExecuteScalar<int>("SELECT MAX(id) FROM umbracoNode");
        }

        private static int AddDataType(string name, string editorAlias, string dbType)
        {
            var id = AddNode(Constants.ObjectTypes.DataType, name);
            Database.Execute("INSERT INTO cmsDataType (nodeId, propertyEditorAlias, dbType) VALUES (@0, @1, @2)", id, editorAlias, dbType);
            return id;
        }

        private static int AddMemberType(string alias, string name)
        {
            var id = AddNode(Constants.ObjectTypes.MemberType, name);
            Database.Execute("INSERT INTO cmsContentType (nodeId, alias, icon) VALUES (@0, @1, 'icon-user')", id, alias);
            return id;
        }

        private static void AddProperty(int memberType, int dataType, string alias, string name)
        {
            Database.Execute("INSERT INTO cmsPropertyType (dataTypeId, contentTypeId, Alias, Name) VALUES (@0, @1, @2, @3)", dataType, memberType, alias, name);
        }

        /// <summary>
        /// An in-memory Web API server on the host's back-office route.
        /// </summary>
        public static HttpClient Client()
        {
            var config = new HttpConfiguration { IncludeErrorDetailPolicy = IncludeErrorDetailPolicy.Always };
            UmbracoApplication.MapRoutes(config);
            return new HttpClient(new HttpServer(config)) { BaseAddress = new Uri("http://localhost/umbraco/backoffice/") };
        }

        private static void CopyFolder(string source, string target)
        {
            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                var copy = Path.Combine(target, file.Substring(source.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
        }
    }
}
