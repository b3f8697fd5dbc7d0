// Stand-in for the host CMS (Umbraco): gives migrations the site's database.
using Umbraco.Core.Persistence;

namespace Umbraco.Core.Scoping
{
    public interface IScopeProvider
    {
        UmbracoDatabase Database { get; }
    }

    internal class ScopeProvider : IScopeProvider
    {
        public ScopeProvider(UmbracoDatabase database)
        {
            Database = database;
        }

        public UmbracoDatabase Database { get; }
    }
}
