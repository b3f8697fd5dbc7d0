// Stand-in for the host CMS (Umbraco): migration plans (states joined by migrations), migrations,
// the context they run in and the builder that creates them.
using System;
using System.Collections.Generic;
using Umbraco.Core.Persistence;

namespace Umbraco.Core.Migrations
{
    public class MigrationPlan
    {
        private readonly Dictionary<string, Transition> _transitions = new Dictionary<string, Transition>();
        private string _from;

        public MigrationPlan(string name)
        {
            Name = name;
        }

        public string Name { get; }

        // The state of the first From; a site with no stored state starts here.
        internal string InitialState { get; private set; }

        // The state reached by following the transitions from the initial state.
        internal string FinalState
        {
            get
            {
                var state = InitialState;
                while (state != null && _transitions.TryGetValue(state, out var transition))
                {
                    state = transition.TargetState;
                }
                return state;
            }
        }

        public MigrationPlan From(string sourceState)
        {
            _from = sourceState ?? string.Empty;
            if (InitialState == null)
            {
                InitialState = _from;
            }
            return this;
        }

        public MigrationPlan To<TMigration>(string targetState) where TMigration : MigrationBase
        {
            // A second To from the same state replaces the earlier transition here, while Umbraco
            // 8's plan throws InvalidOperationException for it.
            _transitions[_from] = new Transition(typeof(TMigration), targetState);
            _from = targetState;
            return this;
        }

        internal Transition GetTransition(string sourceState)
        {
            return _transitions.TryGetValue(sourceState, out var transition) ? transition : null;
        }

        internal class Transition
        {
            public Transition(Type migrationType, string targetState)
            {
                MigrationType = migrationType;
                TargetState = targetState;
            }

            public Type MigrationType { get; }

            public string TargetState { get; }
        }
    }

    public abstract class MigrationBase
    {
        protected MigrationBase(IMigrationContext context)
        {
            Context = context;
        }

        protected IMigrationContext Context { get; }

        public abstract void Migrate();
    }

    public interface IMigrationContext
    {
        UmbracoDatabase Database { get; }
    }

    public interface IMigrationBuilder
    {
        MigrationBase Build(Type migrationType, IMigrationContext context);
    }

    internal class MigrationContext : IMigrationContext
    {
        public MigrationContext(UmbracoDatabase database)
        {
            Database = database;
        }

        public UmbracoDatabase Database { get; }
    }

    internal class MigrationBuilder : IMigrationBuilder
    {
        public MigrationBase Build(Type migrationType, IMigrationContext context)
        {
            // The context is the only constructor argument, so each migration here needs a
            // constructor that takes just an IMigrationContext; Umbraco 8's builder creates
            // migrations through its container, which can also supply registered services.
            return (MigrationBase)Activator.CreateInstance(migrationType, context);
        }
    }
}
