/*
 * Brings the package's database up to version 3.0.0 when the Umbraco application starts, using
 * Umbraco's migration runner under the MemberExport product name. It reads the starting version
 * from the newest migration entry recorded for that product. When that entry already equals the
 * target, nothing runs. Otherwise the migrations run, then the client dependency cache action is
 * invoked, and any failure is logged instead of thrown.
 */
using System;
using System.Linq;
using MemberExport.Core.Helpers;
using MemberExport.Library.Installer.InstallerActions;
using Umbraco.Core;
using Umbraco.Core.Configuration;
using Umbraco.Core.Logging;
using Umbraco.Core.Persistence.Migrations;

namespace MemberExport.Library.Installer
{
    public class MemberExportInstaller : ApplicationEventHandler
    {
        /// <summary>
        /// Runs after Umbraco has booted, so the services and database context used by the
        /// migration are available.
        /// </summary>
        protected override void ApplicationStarted(UmbracoApplicationBase umbracoApplication, ApplicationContext applicationContext)
        {
            RunMigrations();
        }

        /// <summary>
        /// Runs package migrations from the highest recorded version up to 3.0.0; with no record it
        /// starts at 0.0.0.
        /// </summary>
        private static void RunMigrations()
        {
            var version = new Semver.SemVersion(0, 0, 0, string.Empty, string.Empty);

            // When several entries exist, the highest version wins. With no entries the start
            // stays at 0.0.0, so every migration up to the target is considered.
            global::Umbraco.Core.Models.IMigrationEntry migrationEntry = global::Umbraco.Core.ApplicationContext.Current.Services.MigrationEntryService.GetAll("MemberExport").OrderByDescending(f => f.Version).FirstOrDefault();
            if (migrationEntry != null)
            {
                version = migrationEntry.Version;
            }


            Semver.SemVersion targetVersion = new Semver.SemVersion(3, 0, 0, string.Empty, string.Empty);
            // Skips the runner when the recorded version already equals the target.
            if (targetVersion == version)
                return;

            var migrationRunner = new global::Umbraco.Core.Persistence.Migrations.MigrationRunner(
                                       global::Umbraco.Core.ApplicationContext.Current.Services.MigrationEntryService,
                                       global::Umbraco.Core.ApplicationContext.Current.ProfilingLogger.Logger,
                                       version,
                                       targetVersion,
                                       "MemberExport");

            try
            {
                // Failures are logged and do not stop startup.
                migrationRunner.Execute(ContextHelper.DataBase, true);

                var clearClientDependencyCacheAction = new ClearClientDependencyCacheAction();
                clearClientDependencyCacheAction.Execute();

            }
            catch (Exception ex)
            {
                LogHelper.Error<MemberExportInstaller>("Failed running package migration", ex);
            }
        }
    }
}
