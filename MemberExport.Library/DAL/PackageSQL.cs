namespace MemberExport.Library.DAL
{
    /// <summary>
    /// Queries on the MemberExportState table, with their values as parameters in the order State
    /// passes them.
    /// </summary>
    public static class PackageSQL
    {
        public const string SelectStateName = "SELECT [Name] FROM [MemberExportState] WHERE [UniqueIdentifier] = @0";

        // State passes (guid, name, icon, serialised state).
        public const string InsertState = "INSERT INTO [MemberExportState] ([UniqueIdentifier], [Name], [Icon], [ExportState]) VALUES (@0, @1, @2, @3)";

        public const string UpdateState = "UPDATE [MemberExportState] SET [Name] = @1, [Icon] = @2, [ExportState] = @3 WHERE [UniqueIdentifier] = @0";

        // Counts the other setups holding a name: (name, guid).
        public const string ExistStateName = "SELECT COUNT(*) FROM [MemberExportState] WHERE [Name] = @0 AND [UniqueIdentifier] <> @1";

        // The serialised state, which State keeps in the ExportState column.
        public const string SelectExportState = "SELECT [ExportState] FROM [MemberExportState] WHERE [UniqueIdentifier] = @0";

        public const string SelectItem = "SELECT [UniqueIdentifier] AS [ID], [Name] AS [MenuName], [Icon] FROM [MemberExportState] ORDER BY [Name]";

        public const string DeleteItem = "DELETE FROM [MemberExportState] WHERE [UniqueIdentifier] = @0";
    }
}
