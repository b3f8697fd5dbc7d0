// Stand-in for the host CMS (Umbraco): the newer API's static access to the container and the
// logger, and the container itself (instances by type; components and composers built by
// constructor injection; also the MVC dependency resolver).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Umbraco.Core.Logging;

namespace Umbraco.Core.Composing
{
    public static class Current
    {
        public static IFactory Factory { get; internal set; }

        public static ILogger Logger { get; internal set; }
    }

    public interface IFactory
    {
        object GetInstance(Type type);
    }

    internal class Container : IFactory, IDependencyResolver
    {
        private readonly Dictionary<Type, object> _instances = new Dictionary<Type, object>();

        public void Register<T>(T instance)
        {
            _instances[typeof(T)] = instance;
        }

        // Null when nothing is registered for the type.
        public object GetInstance(Type type)
        {
            return _instances.TryGetValue(type, out var instance) ? instance : null;
        }

        // Uses the public constructor with the most parameters, each one taken from the container.
        public object CreateInstance(Type type)
        {
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            var arguments = constructor.GetParameters()
                .Select(p => GetInstance(p.ParameterType)
                             ?? throw new InvalidOperationException($"Cannot create {type.FullName}: nothing is registered for {p.ParameterType.FullName}."))
                .ToArray();
            return constructor.Invoke(arguments);
        }

        object IDependencyResolver.GetService(Type serviceType)
        {
            return GetInstance(serviceType);
        }

        IEnumerable<object> IDependencyResolver.GetServices(Type serviceType)
        {
            var instance = GetInstance(serviceType);
            return instance == null ? Enumerable.Empty<object>() : new[] { instance };
        }
    }
}
