using System;
using System.IO;
using System.Web.Hosting;

namespace MemberExport.Library.Helpers
{
    public static class PluginMapper
    {
        public static string RootFolder => "~/App_Plugins/MemberExport";

        /// <summary>
        /// Maps a "~/" path into the site, or into the application's folder when not hosted.
        /// </summary>
        public static string MapPath(string path)
        {
            return HostingEnvironment.IsHosted
                ? HostingEnvironment.MapPath(path)
                : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path.TrimStart('~', '/'));
        }
    }
}
