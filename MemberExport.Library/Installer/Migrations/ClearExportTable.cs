/*
 * A migration registered for version 3.0.0 with sort order 10 under the MemberExport product. Up
 * deletes every row of the MemberExportState table and logs any failure instead of throwing. Down
 * does nothing, so the deleted rows are not restored.
 */
using System;
using MemberExport.Core.Helpers;
using MemberExport.Library.Extensions;
using Umbraco.Core.Logging;
using Umbraco.Core.Persistence.Migrations;
using Umbraco.Core.Persistence.SqlSyntax;

namespace MemberExport.Library.Installer.Migrations
{
    [Migration("3.0.0", 10, "MemberExport")]
    public class ClearExportTable : MigrationBase
    {
        public ClearExportTable(ISqlSyntaxProvider sqlSyntax, ILogger logger) : base(sqlSyntax, logger)
        {
        }

        public override void Down()
        {
        }

        public override void Up()
        {
            try
            {
                ContextHelper.DataBase.Execute("DELETE FROM MemberExportState");
            }
            catch (Exception ex)
            {
                LogHelper.Error<ClearExportTable>("Failed clearing the temporary cached export table", ex);
            }
        }
    }
}
