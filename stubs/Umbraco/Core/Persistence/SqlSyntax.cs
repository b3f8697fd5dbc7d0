// Stand-in for the host CMS (Umbraco): the SQL syntax of the site's database, as the older API
// hands it to DatabaseSchemaHelper (which writes SQLite's syntax, see there).
namespace Umbraco.Core.Persistence.SqlSyntax
{
    public interface ISqlSyntaxProvider
    {
    }

    public static class SqlSyntaxContext
    {
        public static ISqlSyntaxProvider SqlSyntaxProvider { get; internal set; }
    }

    internal class SqlCeSyntaxProvider : ISqlSyntaxProvider
    {
    }
}
