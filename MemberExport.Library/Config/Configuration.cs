/*
 * Reads the package's XML configuration file and exposes two lists from it: the supported
 * membership provider names and the excluded property aliases. It also exposes a debug flag read
 * from appSettings. Each public list property first asks Caching for a stored copy. On a miss it
 * builds the list through a private property that calls GetConfig, then stores the list under the
 * same constant it reads with, passing the config file path along. GetConfig maps the path, loads
 * the file and hands it to EnsureConfigFormat, so the lookups start from the expected root
 * element.
 */
namespace MemberExport.Library.Config
{
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    using MemberExport.Core.Helpers;
    using MemberExport.Library.Extensions;
    using MemberExport.Library.Helpers;
    using MemberExport.Library.Types;

    public class Configuration : SingleTon<Configuration>
    {
        /// <summary>
        /// Built once per instance by formatting the ConfigFile constant with
        /// PluginMapper.RootFolder; GetConfig maps it to a physical path, and both cache writes
        /// also receive it.
        /// </summary>
        private readonly string configFile = string.Format(Constants.Configuration.ConfigFile, PluginMapper.RootFolder);

        /// <summary>
        /// Shared by both cached properties, so a reload of one list waits for any reload of the
        /// other.
        /// </summary>
        private readonly object padLock = new object();

        public Configuration()
        {
        }

        #region Cache properties

        public List<string> SupportedMemberShipProviders
        {
            get
            {
                var membershipProviders = Caching.GetFromCache<List<string>>(Constants.Configuration.SupportedProviders);

                // A null result means a cache miss; the list is then rebuilt from the file under
                // the lock and cached.
                if (membershipProviders == null)
                {
                    //Not in cache, retrieve from config and save
                    lock (padLock)
                    {
                        membershipProviders = this.SupportedMemberShipProvidersInt;

                        Caching.AddToCache(
                            membershipProviders,
                            Constants.Configuration.SupportedProviders,
                            this.configFile);
                    }
                }

                return membershipProviders;
            }
        }

        public List<string> ExcludePropertiesConfiguration
        {
            get
            {
                var excludedProperties = Caching.GetFromCache<List<string>>(Constants.Configuration.ExcludedProperties);

                if (excludedProperties == null)
                {
                    lock (padLock)
                    {
                        //Not in cache, retrieve from config and save
                        excludedProperties = this.ExcludePropertiesConfigurationInt;

                        Caching.AddToCache(
                            excludedProperties, Constants.Configuration.ExcludedProperties, this.configFile);
                    }
                }

                return excludedProperties;
            }
        }

        #endregion Cache properties

        #region AppSettings properties

        public bool LogDebugInfo
        {
            get
            {
                // Read from appSettings on every access and never cached; the ToBoolean extension
                // turns the string into a bool.
                return ConfigurationManager.AppSettings[Constants.PackageConfiguration.DebugInfo].ToBoolean();
            }
        }

        #endregion

        #region Private methods

        private List<string> ExcludePropertiesConfigurationInt
        {
            get
            {
                // Read the file we have configured
                XDocument config = this.GetConfig();

                // When SelectSingleNode finds no excluded-properties section, the node from
                // CreateNode is used instead, so Descendants is never called on null; each
                // excluded-property element contributes its alias attribute.
                List<string> notSupportedTypes =
                    (config.SelectSingleNode(Constants.Configuration.ExcludedProperties) ??
                     config.CreateNode(Constants.Configuration.ExcludedProperties)).Descendants(
                         Constants.Configuration.ExcludedProperty)
                        .Select(x => x.GetAttributeValue(Constants.Configuration.AliasAttribute))
                        .ToList();

                return notSupportedTypes;
            }
        }

        private List<string> SupportedMemberShipProvidersInt
        {
            get
            {
                // Read the file we have configured
                XDocument config = this.GetConfig();
                var supportedMemberShipProviders = new List<string>();

                var providerSection = config.SelectSingleNode(Constants.Configuration.SupportedProviders);

                // Without a providers section, the list holds only what the two AddWhenNotExists
                // calls below put in.
                if (providerSection != null)
                {
                    supportedMemberShipProviders.AddRange(
                        providerSection.Descendants(Constants.Configuration.SupportedProvider)
                                       .Select(x => x.GetAttributeValue(Constants.Configuration.NameAttribute)));
                }

                // Both default provider constants go through AddWhenNotExists after the configured
                // names have been read.
                supportedMemberShipProviders.AddWhenNotExists(Constants.Configuration.DefaultMembershipProvider);
                supportedMemberShipProviders.AddWhenNotExists(Constants.Configuration.DefaultMembershipProviderRole);

                return supportedMemberShipProviders;
            }
        }

        #endregion Private methods

        #region Virtual methods

        protected virtual XDocument GetConfig()
        {
            var path = PluginMapper.MapPath(this.configFile);
            
            // A missing file is reported with a message that names the mapped path it looked for.
            if (!File.Exists(path))
            {
                throw new FileNotFoundException($"Unable to locate config file. Expected path: {path}");
            }

            var doc = XDocument.Load(path);
            return EnsureConfigFormat(doc);
        }

        #endregion Virtual methods

        #region Helper methods

        protected XDocument EnsureConfigFormat(XDocument document)
        {
            // If the loaded root is not RootNode, the whole root is wrapped inside a new RootNode
            // element. A file whose top element is, say, a providers section then sits one level
            // below the expected root.
            if (document.Root.Name != Constants.Configuration.RootNode)
            {
                return new XDocument(new XElement(Constants.Configuration.RootNode, document.Root));
            }

            return document;
        }

        #endregion Helper Methods
    }
}
