/*
 * Makes clients fetch fresh bundled assets by raising the version attribute in
 * ClientDependency.config and deleting the files in the ClientDependency folder under the data
 * directory. Each step catches and logs its own exceptions, so a failure in the first step still
 * lets the second run, and ClearCache does not throw from either step.
 */
using MemberExport.Core;
using MemberExport.Core.Helpers;
using Umbraco.Core.IO;
using System;
using System.Xml;

namespace MemberExport.Library.Helpers
{
    public class ClientDependencyCacheHelper : SingleTon<ClientDependencyCacheHelper>
    {
        public void ClearCache()
        {
            // The version is raised before the cached files are deleted.
            IncreaseClientDependencyVersionNumber();
            DeleteClientDependencyFolder();
        }
        private void IncreaseClientDependencyVersionNumber()
        {
            try
            {
                string fileName = IOHelper.MapPath("~/Config/ClientDependency.config");

                // Whitespace is preserved so that saving the file keeps its existing formatting.
                var doc = new XmlDocument { PreserveWhitespace = true };
                doc.Load(fileName);

                XmlNode root = doc.SelectSingleNode("//clientDependency");
                int version = XmlHelper.GetAttributeValueFromNode(root, "version").ToInt();
                // For example, version="5" is saved back as version="6".
                version++;

                root.Attributes["version"].InnerText = version.AsString();

                doc.Save(fileName);
            }
            catch (Exception ex)
            {
                LogHelper.LogError<ClientDependencyCacheHelper>("Unable to update the client dependency config file", ex);
            }
        }

        private void DeleteClientDependencyFolder()
        {
            try
            {
                var fs = IOHelper.GetPhysicalFileSystem(SystemDirectories.Data);

                // Only the files that GetFiles returns for that folder are deleted.
                foreach (var file in fs.GetFiles("ClientDependency"))
                {
                    fs.DeleteFile(file);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError<ClientDependencyCacheHelper>("Unable to clear the client dependency cache", ex);
            }
        }
    }
}
