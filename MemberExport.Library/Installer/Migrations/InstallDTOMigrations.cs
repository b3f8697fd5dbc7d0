/*
 * Creates the storage for StateDTO through CreateDTO when this migration runs, and provides the
 * reverse step. Migrate, the override the base class requires, forwards only to Up. Down
 * uninstalls the same DTO, but Migrate never reaches it, so it runs only when something calls it
 * directly.
 */
using Umbraco.Core.Migrations;
using Umbraco.Core.Persistence.Migrations;
using Umbraco.Core.Persistence.SqlSyntax;
using Umbraco.Core.Logging;
using MemberExport.DAL.Model;
using MemberExport.Library.Installer.InstallerActions;

namespace MemberExport.Library.Installer.Migrations
{
    /// <summary>
    /// The install step of MemberExportMigrationPlan: its state "V3" follows this migration.
    /// </summary>
    [MigrationAttribute("3.0.0", 2, "MemberExport")]
    public class InstallDTOMigrations : MigrationBase
    {
        public InstallDTOMigrations(IMigrationContext context) : base(context) { }

        public override void Migrate()
        {
            Up();
        }

        public void Up()
        {
            CreateDTO<StateDTO> createAction = new CreateDTO<StateDTO>();
            createAction.Install();
        }

        public void Down()
        {
            CreateDTO<StateDTO> createAction = new CreateDTO<StateDTO>();
            createAction.UnInstall();
        }
    }
}
