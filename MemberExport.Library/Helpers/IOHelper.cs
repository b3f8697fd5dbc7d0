/*
 * Resolves virtual "~/" paths to physical paths, both inside and outside an HTTP request, and
 * wraps a folder in a physical file system.
 */
using Umbraco.Core.IO;
using System;
using System.Web;

namespace MemberExport.Library.Helpers
{
    internal static class IOHelper
    {
        public static String ConfigFolder => @"~/app_plugins/memberexport/config";

        public static string MapPath(string path)
        {
            if (HttpContext.Current != null)
            {
                return HttpContext.Current.Server.MapPath(path);
            }

            // Outside a request the path is built by hand, for example "~/Config/a.config" becomes
            // the base directory followed by "\Config\a.config".
            return AppDomain.CurrentDomain.BaseDirectory + path.Replace("~", string.Empty).Replace('/', '\\');
        }

        public static IFileSystem GetPhysicalFileSystem(string rootFolder)
        {
            return new PhysicalFileSystem(rootFolder);
        }
    }
}
