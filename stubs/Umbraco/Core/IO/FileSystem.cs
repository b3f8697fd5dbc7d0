// Stand-in for the host CMS (Umbraco): a file system on a folder of the site, and the site's
// folders. Virtual paths ("~/...") map to the folder of the site the host booted.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Umbraco.Web;

namespace Umbraco.Core.IO
{
    public interface IFileSystem
    {
        // Paths relative to the file system's root, of the files directly inside the folder.
        IEnumerable<string> GetFiles(string path);

        void DeleteFile(string path);
    }

    public class PhysicalFileSystem : IFileSystem
    {
        private readonly string _root;

        public PhysicalFileSystem(string virtualRoot)
        {
            var siteRoot = UmbracoApplication.SiteRoot ?? AppDomain.CurrentDomain.BaseDirectory;
            _root = Path.Combine(siteRoot, virtualRoot.TrimStart('~', '/'));
        }

        public IEnumerable<string> GetFiles(string path)
        {
            var folder = Path.Combine(_root, path);
            if (!Directory.Exists(folder))
            {
                return Enumerable.Empty<string>();
            }
            return Directory.GetFiles(folder).Select(f => Path.Combine(path, Path.GetFileName(f))).ToList();
        }

        public void DeleteFile(string path)
        {
            File.Delete(Path.Combine(_root, path));
        }
    }

    public static class SystemDirectories
    {
        public static string Data => "~/App_Data";
    }
}
