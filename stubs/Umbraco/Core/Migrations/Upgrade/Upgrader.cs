// Stand-in for the host CMS (Umbraco): runs a migration plan from the state kept in the key-value
// store to the plan's final state, then stores that state.
using System;
using Umbraco.Core.Logging;
using Umbraco.Core.Scoping;
using Umbraco.Core.Services;

namespace Umbraco.Core.Migrations.Upgrade
{
    public class Upgrader
    {
        private readonly MigrationPlan _plan;

        public Upgrader(MigrationPlan plan)
        {
            _plan = plan;
        }

        public void Execute(IScopeProvider scopeProvider, IMigrationBuilder migrationBuilder, IKeyValueService keyValueService, ILogger logger)
        {
            var key = "Upgrader.State." + _plan.Name;
            var state = keyValueService.GetValue(key) ?? _plan.InitialState;
            var finalState = _plan.FinalState;
            if (state == finalState)
            {
                logger.Debug<Upgrader>($"Plan \"{_plan.Name}\" is at its final state \"{state}\": nothing to run.");
                return;
            }

            var context = new MigrationContext(scopeProvider.Database);
            while (state != finalState)
            {
                var transition = _plan.GetTransition(state)
                                 ?? throw new InvalidOperationException($"Plan \"{_plan.Name}\" has no transition from state \"{state}\".");
                logger.Debug<Upgrader>($"Plan \"{_plan.Name}\": running {transition.MigrationType.Name}, from \"{state}\" to \"{transition.TargetState}\".");
                migrationBuilder.Build(transition.MigrationType, context).Migrate();
                state = transition.TargetState;
            }
            // The state is stored once, after the last migration, with no scope around the run;
            // Umbraco 8 runs the plan inside a scope that is completed only on success.
            keyValueService.SetValue(key, state);
        }
    }
}
