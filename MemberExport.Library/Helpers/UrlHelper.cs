/*
 * Prefixes a URL with Umbraco's configured back-office path and resolves it to an app-absolute
 * path.
 */
using System.Web;

namespace MemberExport.Library.Helpers
{
    public class UrlHelper
    {
        public static string FormatUrl(string url)
        {
            return VirtualPathUtility.ToAbsolute(umbraco.GlobalSettings.Path + url);
        }
    }
}
