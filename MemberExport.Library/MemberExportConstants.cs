/*
 * Shared string constants: cache keys, localisation keys and aliases of the built-in member
 * fields, the property editor aliases that export fields take their type from, and the export
 * format names.
 */
namespace MemberExport.Library
{
    public class MemberExportConstants
    {
        public class Caching
        {
            /// <summary>
            /// Keys into the shared MemoryCache.Default, where every request sees the same entry.
            /// </summary>
            public const string MemberTypes = "MemberExport_MemberTypes";
            public const string MemberGroups = "MemberExport_MemberGroups";
        }

        /// <summary>
        /// Lang file keys of the built-in member fields.
        /// </summary>
        public class Localization
        {
            /// <summary>
            /// Each key pairs with an alias in UmbracoAlias, e.g. Login with "loginName", while
            /// LastLogin pairs with LastLoginDate.
            /// </summary>
            public const string ContentId = "memberExportFields/contentId";
            public const string MemberKey = "memberExportFields/memberKey";
            public const string Login = "memberExportFields/login";
            public const string Comments = "memberExportFields/comments";
            public const string FailedLogins = "memberExportFields/failedLogins";
            public const string IsApproved = "memberExportFields/isApproved";
            public const string IsLockedOut = "memberExportFields/isLockedOut";
            public const string LastLockoutDate = "memberExportFields/lastLockoutDate";
            public const string LastLogin = "memberExportFields/lastLogin";
        }

        /// <summary>
        /// Property editor aliases of the built-in member fields, and the editor field aliases that
        /// ExportModel.RenderField checks.
        /// </summary>
        public class PropertyEditorAlias
        {
            /// <summary>
            /// CollectionExtensions maps NumericEditor, DateTime and TrueOrFalse to Int, Datetime
            /// and Boolean; TextBox and any other alias fall to String.
            /// </summary>
            public const string NumericEditor = "Umbraco.Integer";
            public const string TextBox = "Umbraco.Textbox";
            public const string TrueOrFalse = "Umbraco.TrueFalse";
            public const string DateTime = "Umbraco.DateTime";

            public const string OrderBy = "orderBy";
            public const string ExportFilter = "exportFilter";
            public const string CsvSettingsSeperator = "fieldSeperator";
            public const string CsvSettingsIndicator = "textIndicator";
            public const string Excel = "excel";
            public const string Save = "save";
        }

        /// <summary>
        /// Aliases of the built-in member fields.
        /// </summary>
        public class UmbracoAlias
        {
            public const string Id = "id";
            public const string Key = "key";
            public const string Login = "loginName";
            public const string Comments = "umbracoMemberComments";
            public const string FailedLogins = "umbracoMemberFailedPasswordAttempts";
            public const string IsApproved = "umbracoMemberApproved";
            public const string IsLockedOut = "umbracoMemberLockedOut";
            public const string LastLockoutDate = "umbracoMemberLastLockoutDate";
            public const string LastLoginDate = "umbracoMemberLastLogin";
        }
    }

    /// <summary>
    /// The export formats; each name is the Name of its export provider.
    /// </summary>
    public enum ExportTypeConfiguration
    {
        /// <summary>
        /// Declaration order makes Csv 0 and Excel 1, so an unset value of this enum is Csv.
        /// </summary>
        Csv,
        Excel
    }
}
