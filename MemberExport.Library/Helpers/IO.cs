using System;
using System.IO;
using System.Reflection;
using System.Web;

namespace MemberExport.Library.Helpers
{
    public class IO
    {
        /// <summary>
        /// Resolves a virtual path to a disk path, using the request when there is one and the
        /// application root otherwise, for example during startup. Any failure falls back to a path
        /// under the assembly folder's parent.
        /// </summary>
        public static string MapPath(string path)
        {
            try
            {
                if (HttpContext.Current != null)
                    return (HttpContext.Current.Server.MapPath(path));
                return HttpRuntime.AppDomainAppPath + path.Replace("~/", string.Empty).Replace('/', '\\');

            }
            catch
            {
            }
            return Path.Combine(AppRoot, path.Replace("~/", string.Empty).Replace('/', '\\'));
        }

        private static string AppRoot
        {
            get
            {
                // CodeBase is a file URI; UriBuilder and unescaping turn it into a plain local
                // path.
                var uriBuilder = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
                var uri = Uri.UnescapeDataString(uriBuilder.Path);
                // The parent of the assembly folder, for example from a bin folder to the site
                // root.
                var projectDirectory = Directory.GetParent(Path.GetDirectoryName(uri));
                return projectDirectory.FullName;
            }
        }
    }
}
