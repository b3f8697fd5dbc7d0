// Stand-in for the host CMS (Umbraco): composers, components and the composition that the host
// hands to each composer at boot; the components appended are then created and initialized in
// order (see Web/UmbracoApplication.cs).
using System;
using System.Collections.Generic;

namespace Umbraco.Core.Composing
{
    public interface IComposer
    {
        void Compose(Composition composition);
    }

    public interface IUserComposer : IComposer
    {
    }

    public interface IComponent
    {
        void Initialize();

        void Terminate();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RuntimeLevelAttribute : Attribute
    {
        public RuntimeLevel MinLevel { get; set; }
    }

    public class Composition
    {
        private readonly ComponentCollectionBuilder _components = new ComponentCollectionBuilder();

        internal Composition()
        {
        }

        public ComponentCollectionBuilder Components()
        {
            return _components;
        }
    }

    public class ComponentCollectionBuilder
    {
        private readonly List<Type> _types = new List<Type>();

        internal ComponentCollectionBuilder()
        {
        }

        internal IEnumerable<Type> Types => _types;

        public ComponentCollectionBuilder Append<T>() where T : IComponent
        {
            _types.Add(typeof(T));
            return this;
        }
    }
}
