/*
 * Holds the string constants the plug-in shares, grouped by use: member field aliases, the config
 * file's location and node names, export provider names, file names and content types, an
 * exception message format and an app setting key. Configuration builds its file path, XPath
 * lookups and cache keys from the Configuration group, and reads the debug flag through the
 * PackageConfiguration key. These are compile-time consts, so each referencing assembly gets the
 * values copied in at build time.
 */
namespace MemberExport.Library
{
    public class Constants
    {
        public class MemberProperties
        {
            public const string MEMBERNAMEALIAS = "__memberName";

            public const string MEMBERCREATEDBYALIAS = "__memberCreatedBy";

            public const string MEMBERCREATEDALIAS = "__memberCreated";

            public const string MEMBERID = "__memberId";

            public const string MEMBERLOGIN = "__memberLogin";

            public const string MEMBERPASSWORD = "__memberPassword";

            public const string MEMBEREMAIL = "__memberEmail";

            public const string MEMBERTYPE = "__memberType";

            public const string MEMBERGROUPS = "__memberGroups"; 

            /// <summary>
            /// Fixed identifier, unlike the alias constants above, which all share the
            /// double-underscore prefix.
            /// </summary>
            public const string MemberGroupFieldGuid = "2d4c2d8e-1169-43b2-850c-4fe963e00017";
        }

        public class Common
        {
            public const string Semicolon = ";";
        }

        /// <summary>
        /// Location and node names of the plug-in's config file.
        /// </summary>
        public class Configuration
        {
            /// <summary>
            /// Formatted with PluginMapper.RootFolder, so {0} becomes "~/App_Plugins/MemberExport"
            /// and the result is "~/App_Plugins/MemberExport/config/memberExport.config", which
            /// GetConfig then maps to a disk path.
            /// </summary>
            public const string ConfigFile = "{0}/config/memberExport.config";
            public const string RootNode = "memberExport";
            /// <summary>
            /// This and SupportedProviders each serve twice in Configuration: as the XPath under
            /// the root that finds the section, and as the cache key for the parsed list.
            /// </summary>
            public const string ExcludedProperties = "excludedProperties";
            public const string ExcludedProperty = "property";
            public const string AliasAttribute = "alias";
            public const string SupportedProviders = "supportedMembershipProviders";
            public const string SupportedProvider = "provider";
            public const string NameAttribute = "name";
            /// <summary>
            /// Both defaults are appended to the provider list when the config does not already
            /// name them.
            /// </summary>
            public const string DefaultMembershipProvider = "Umbraco.Web.Security.Providers.MembersMembershipProvider";
            public const string DefaultMembershipProviderRole = "Umbraco.Web.Security.Providers.MembersRoleProvider";
        }

        public class Exception
        {
            public const string AttributeNotSet = "Class {0} has no ValueParser attribute";
        }

        public class Export
        {
            public class Csv
            {
                public const string ProviderName = "Csv";
                public const string Icon = "icon-document";
                public const string ContentType = "text/csv";
                public const string FileName = "MemberExport.csv";
            }

            public class Excel
            {
                public const string ProviderName = "Excel";
                public const string Icon = "icon-document";
                public const string ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                public const string FileName = "MemberExport.xlsx";
            }
        }

        public class License
        {
            /// <summary>
            /// The spreadsheet library's licence code: none is made here.
            /// </summary>
            public const string User = "";
        }

        public class PackageConfiguration
        {
            /// <summary>
            /// Read by Configuration.LogDebugInfo on every call; a missing key, or any value other
            /// than true or false in any case, reads as false.
            /// </summary>
            public const string DebugInfo = "MemberExport:DebugInfo";
        }
    }
}
