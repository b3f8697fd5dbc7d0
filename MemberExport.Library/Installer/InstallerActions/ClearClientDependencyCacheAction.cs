/*
 * Holds two upgrade steps, each logging and swallowing its own failure. One step increments the
 * version attribute on the root of the ClientDependency config file. The other deletes the files
 * in the plugin's ClientDependency cache folder.
 */
using System;
using System.IO;
using System.Web;
using MemberExport.Library.Extensions;
using MemberExport.Library.Helpers;
using Umbraco.Core.Logging;

namespace MemberExport.Library.Installer.InstallerActions
{
    public class ClearClientDependencyCacheAction
    {
        /// <summary>
        /// Executes this action.
        /// </summary>
        public void Execute()
        {
        }

        private void Upgrade()
        {
            try
            {
                // The same mapped path is used for loading and saving.
                var document = XmlHelper.LoadXmlDocument(IO.MapPath("~/config/ClientDependency.config")); ;
                // Load the version attribute
                var element = document.SelectSingleNode("/clientDependency");
                // The version is incremented by one, so a stored 5 is saved as 6.
                int version = element.GetAttributeValue("version").ToInt();
                version++;
                // Set and save
                element.SetAttributeValue("version", version);
                document.Save(IO.MapPath("~/config/ClientDependency.config"));
            }
            catch (Exception ex)
            {
                LogHelper.Error<ClearClientDependencyCacheAction>("Failed upgrade clientdependency version", ex);
            }
        }


        private void ClearCache()
        {
            // clear the cache cases usage of different version
            try
            {
                string cachePath = "~/app_plugins/MemberTableExport/ClientDependency";
                // Only files directly in the folder are deleted; subfolders stay. The path is
                // mapped through the current request, so outside a request this fails and is
                // logged.
                var dirInfo = Directory.GetFiles(HttpContext.Current.Server.MapPath(cachePath));
                foreach (string f in dirInfo)
                {
                    File.Delete(f);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error<ClearClientDependencyCacheAction>("Failed clearing the cache", ex);
            }
        }
    }
}
