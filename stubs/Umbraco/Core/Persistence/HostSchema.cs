// Stand-in for the host CMS (Umbraco): the host's own tables, only those that the plug-in's SQL
// and this stand-in's services read, created at boot when missing. The file is an SQLite file (see
// the SQL CE stand-in). Guids are stored as lower-case text; nodeObjectType takes the values of
// Umbraco.Core.Constants.ObjectTypes (Core/Constants.cs).
//   umbracoNode: every node (member type, member group, data type, document, member);
//     parentId -1 at the root.
//   cmsContentType: a member type's alias and icon, nodeId = its umbracoNode.id.
//   cmsPropertyType: a property of a member type: contentTypeId = the member type's node id,
//     dataTypeId = the data type's node id.
//   cmsDataType: a data type's editor alias and dbType (the plug-in's names: Date, Int32, Decimal,
//     Nvarchar(MAX), Nvarchar(450)), nodeId = its umbracoNode.id.
//   umbracoDataTypePreValues: a data type's prevalues, datatypenodeid = its node id.
//   cmsMember, cmsPropertyData, umbracoMember2MemberGroup: members, their property values and their
//     groups, read by the plug-in's member query.
//   umbracoKeyValue: the key-value store (the migration states).
namespace Umbraco.Core.Persistence
{
    internal static class HostSchema
    {
        public static readonly string[] Tables =
        {
            @"CREATE TABLE IF NOT EXISTS [umbracoNode] ([id] INTEGER PRIMARY KEY AUTOINCREMENT,
                [uniqueId] UNIQUEIDENTIFIER NOT NULL, [parentId] INT NOT NULL, [nodeObjectType] UNIQUEIDENTIFIER NOT NULL,
                [text] NVARCHAR(255) NULL, [sortOrder] INT NOT NULL DEFAULT 0, [createDate] DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP)",
            @"CREATE TABLE IF NOT EXISTS [cmsContentType] ([pk] INTEGER PRIMARY KEY AUTOINCREMENT,
                [nodeId] INT NOT NULL, [alias] NVARCHAR(255) NOT NULL, [icon] NVARCHAR(255) NULL)",
            @"CREATE TABLE IF NOT EXISTS [cmsPropertyType] ([id] INTEGER PRIMARY KEY AUTOINCREMENT,
                [dataTypeId] INT NOT NULL, [contentTypeId] INT NOT NULL, [Alias] NVARCHAR(255) NOT NULL,
                [Name] NVARCHAR(255) NULL, [sortOrder] INT NOT NULL DEFAULT 0)",
            @"CREATE TABLE IF NOT EXISTS [cmsDataType] ([pk] INTEGER PRIMARY KEY AUTOINCREMENT,
                [nodeId] INT NOT NULL, [propertyEditorAlias] NVARCHAR(255) NOT NULL, [dbType] NVARCHAR(50) NOT NULL)",
            @"CREATE TABLE IF NOT EXISTS [umbracoDataTypePreValues] ([id] INTEGER PRIMARY KEY AUTOINCREMENT,
                [datatypenodeid] INT NOT NULL, [value] NTEXT NULL, [sortorder] INT NOT NULL DEFAULT 0, [alias] NVARCHAR(50) NULL)",
            @"CREATE TABLE IF NOT EXISTS [cmsMember] ([nodeId] INT NOT NULL PRIMARY KEY,
                [Email] NVARCHAR(1000) NULL, [LoginName] NVARCHAR(1000) NULL, [Password] NVARCHAR(1000) NULL)",
            @"CREATE TABLE IF NOT EXISTS [cmsPropertyData] ([id] INTEGER PRIMARY KEY AUTOINCREMENT,
                [contentNodeId] INT NOT NULL, [propertyTypeId] INT NOT NULL, [dataInt] INT NULL, [dataDecimal] DECIMAL(38,6) NULL,
                [dataDate] DATETIME NULL, [dataNvarchar] NVARCHAR(500) NULL, [dataNtext] NTEXT NULL)",
            @"CREATE TABLE IF NOT EXISTS [umbracoMember2MemberGroup] ([memberId] INT NOT NULL, [memberGroup] INT NOT NULL,
                PRIMARY KEY ([memberId], [memberGroup]))",
            @"CREATE TABLE IF NOT EXISTS [umbracoKeyValue] ([key] NVARCHAR(256) NOT NULL PRIMARY KEY,
                [value] NVARCHAR(255) NULL, [updated] DATETIME NOT NULL)"
        };
    }
}
