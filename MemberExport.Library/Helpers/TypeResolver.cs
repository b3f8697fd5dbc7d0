/*
 * Lists the assignable types in a folder of assemblies. It loads each file and collects the
 * assembly-qualified names of non-interface types assignable to T. Names rather than Type objects
 * are returned so they can cross an app domain boundary. The class derives from
 * MarshalByRefObject, so an instance created in another domain is used through a proxy. When the
 * application trust level is above Medium, the scan runs in a temporary shadow-copying domain that
 * is unloaded afterwards; otherwise it runs in the current domain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using umbraco;

namespace MemberExport.Library.Helpers
{
    [Serializable]
    public class TypeResolver : MarshalByRefObject
    {
        public static string[] GetAssignablesFromType<T>(String path, string filePattern)
        {
            // Turns each file found into its full path before scanning.
            return GetAssignablesFromType<T>(
                Array.ConvertAll<FileInfo, String>(
                    Array.ConvertAll<String, FileInfo>(Directory.GetFiles(path, filePattern),
                    new Converter<String, FileInfo>(
                    delegate(String str)
                    {
                        return new FileInfo(str);
                    }
                )),
                new Converter<FileInfo, String>(
                    delegate(FileInfo f)
                    {
                        return f.FullName;
                    }
                )));
        }

        public string[] GetTypes(Type assignTypeFrom, string[] assemblyFiles)
        {
            List<string> assignables = new List<string>();

            foreach (string file in assemblyFiles)
            {
                // A file that fails to load, or whose types cannot all be loaded, is skipped.
                // Because GetTypes throws before any type is enumerated, such an assembly
                // contributes no names.
                if (File.Exists(file))
                {
                    try
                    {
                        System.Reflection.Assembly curAssembly =
                            System.Reflection.Assembly.LoadFile(file);

                        if (curAssembly != null)
                        {
                            foreach (Type type in curAssembly.GetTypes())
                            {
                                // Abstract classes are kept here; TypeFinder's filter decides on
                                // them later.
                                if (!type.IsInterface && assignTypeFrom.IsAssignableFrom(type))
                                    assignables.Add(type.AssemblyQualifiedName);
                            }
                        }
                    }
                    catch (Exception) { }
                }
            }
            return assignables.ToArray();
        }

        /// <summary>
        /// Always false, so the choice of domain depends only on the trust level.
        /// </summary>
        public static bool UseMediumTrust { get { return false; } }

        /// <summary>
        /// This Method is used to get all Assignable From Type.
        /// The Method will check the app trust level set in web.config
        /// and will create its own AppDomain if using MediumTrust
        /// http://aspnet.4guysfromrolla.com/articles/120308-1.aspx 
        /// </summary>
        /// <param name="files">
        /// string[] array of files that are to be loaded in order
        /// to search for Types.
        /// Eg. paths/to/System.dll, print/icked/from,
        /// anotheractualpath/list/icon-arrow.gif
        /// </param>
        /// <returns>
        /// A new string[] array.
        /// Eg. paths/to/System.dll, etc. etc.
        /// </returns>
        public static string[] GetAssignablesFromType<T>(string[] files)
        {
            AppDomain exploreDomain = AppDomain.CurrentDomain;

            if (!UseMediumTrust && GlobalSettings.ApplicationTrustLevel > System.Web.AspNetHostingPermissionLevel.Medium)
            {
                AppDomainSetup ads = new AppDomainSetup();
                ads.ApplicationBase = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
                ads.ApplicationName = "umbraco_TypeResolver_" + System.Guid.NewGuid();
                ads.ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
                ads.DynamicBase = AppDomain.CurrentDomain.SetupInformation.DynamicBase;
                ads.LicenseFile = AppDomain.CurrentDomain.SetupInformation.LicenseFile;
                ads.LoaderOptimization = AppDomain.CurrentDomain.SetupInformation.LoaderOptimization;
                ads.PrivateBinPath = AppDomain.CurrentDomain.SetupInformation.PrivateBinPath;
                ads.PrivateBinPathProbe = AppDomain.CurrentDomain.SetupInformation.PrivateBinPathProbe;
                // Shadow copying makes the new domain load copies of the DLLs rather than the
                // files in bin.
                ads.ShadowCopyFiles = "true";
                exploreDomain = AppDomain.CreateDomain("TypeResolver", AppDomain.CurrentDomain.Evidence, ads);
            }

            try
            {
                // Creates the resolver inside the chosen domain; GetTypes runs there and only the
                // string array comes back.
                TypeResolver tr = (TypeResolver)exploreDomain.CreateInstanceAndUnwrap(typeof(TypeResolver).Assembly.GetName().Name, typeof(TypeResolver).FullName);
                return tr.GetTypes(typeof (T), files);
            }
            catch (Exception)
            {

            }
            finally
            {
                // Repeats the creation test so that only a domain created above is unloaded, never
                // the current one.
                if (!UseMediumTrust && GlobalSettings.ApplicationTrustLevel > System.Web.AspNetHostingPermissionLevel.Medium)
                {
                    AppDomain.Unload(exploreDomain);
                }
            }

            // Reached only when creating or calling the resolver failed.
            return new string[0];
        }
    }
}
