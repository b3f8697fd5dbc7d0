/*
 * Runs the package's database migrations at startup. A plan named "MemberExport" leads from the
 * empty state to state "V3" through one migration, and Umbraco's Upgrader executes that plan using
 * the injected scope provider, migration builder, key-value service and logger.
 */
using Umbraco.Core.Composing;
using Umbraco.Core.Logging;
using Umbraco.Core.Migrations;
using Umbraco.Core.Migrations.Upgrade;
using Umbraco.Core.Scoping;
using Umbraco.Core.Services;

namespace MemberExport.Library.Installer
{
    public class MemberExportMigrationPlan : MigrationPlan
    {
        public MemberExportMigrationPlan(string name)
            : base(name)
        {
            // An empty string is the state of a site where this plan has never run. The state
            // reached is stored through the key-value service, so once "V3" is recorded, later
            // startups run nothing. New steps must continue the chain from "V3".
            From(string.Empty)
                .To<MemberExport.Library.Installer.Migrations.InstallDTOMigrations>("V3");
        }
    }

    public class MigrationRunner : IComponent
    {
        private readonly IScopeProvider _scopeProvider;
        private readonly IMigrationBuilder _migrationBuilder;
        private readonly IKeyValueService _keyValueService;
        private readonly ILogger _logger;

        public MigrationRunner(IScopeProvider scopeProvider, IMigrationBuilder migrationBuilder, IKeyValueService keyValueService, ILogger logger)
        {
            _scopeProvider = scopeProvider;
            _migrationBuilder = migrationBuilder;
            _keyValueService = keyValueService;
            _logger = logger;
        }

        // When initializing, check if the state has a value, otherwise assume we've never run the migration and run it.
        public void Initialize()
        {
            // The plan name keys the stored state, so renaming the plan makes it run again from
            // the empty state.
            var migrationPlan = new MemberExportMigrationPlan("MemberExport");

            _logger.Debug<MigrationRunner>("MemberExport: Check install");

            // Go and upgrade, if needed
            var upgrader = new Upgrader(migrationPlan);
            upgrader.Execute(_scopeProvider, _migrationBuilder, _keyValueService, _logger);
        }

        public void Terminate()
        { }
    }

}
