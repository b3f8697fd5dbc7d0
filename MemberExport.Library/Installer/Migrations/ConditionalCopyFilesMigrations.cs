/*
 * Copies two Preview partial views, ExportCsv and Filter, from the Preview/Views subfolder up into
 * the Preview folder when the MemberExport 3.0.0 migration runs upward. Each copy is run with
 * Overwrite set to false. Down is empty, so rolling the migration back leaves any copied files
 * where they are.
 */
using Umbraco.Core.Logging;
using Umbraco.Core.Persistence.Migrations;
using Umbraco.Core.Persistence.SqlSyntax;
using MemberExport.Library.Installer.InstallerActions;

namespace MemberExport.Library.Installer.Migrations
{
    [MigrationAttribute("3.0.0", 1, "MemberExport")]
    public class ConditionalCopyFilesMigrations : MigrationBase
    {
        public ConditionalCopyFilesMigrations(ISqlSyntaxProvider sqlSyntax, ILogger logger) : base(sqlSyntax, logger) { }

        public override void Down() { }

        public override void Up()
        {
            new ConditionalFileCopyAction
            {
                Source = "~/Views/Partials/Preview/Views/ExportCsv.cshtml",
                Target = "~/Views/Partials/Preview/ExportCsv.cshtml",
                Overwrite = false
            }.Execute();

            new ConditionalFileCopyAction
            {
                Source = "~/Views/Partials/Preview/Views/Filter.cshtml",
                Target = "~/Views/Partials/Preview/Filter.cshtml",
                Overwrite = false
            }.Execute();
        }
    }
}
