/*
 * Finds types assignable to T, returning concrete classes by default. In one mode it asks
 * TypeResolver for the assembly-qualified names found in the site's bin DLLs, which may be scanned
 * in a separate app domain, and then resolves those names here. In the other mode it scans the
 * public types of assemblies already loaded in the current domain. Both modes apply the same
 * filter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Hosting;

namespace MemberExport.Library.Helpers
{
    public static class TypeFinder
    {
        public static List<Type> FindClassesOfType<T>()
        {
            // Defaults to the bin-folder scan.
            return FindClassesOfType<T>(true);
        }

        public static List<Type> FindClassesOfType<T>(bool useSeperateAppDomain)
        {
            return FindClassesOfType<T>(useSeperateAppDomain, true);
        }

        public static List<Type> FindClassesOfType<T>(bool useSeperateAppDomain, bool onlyConcreteClasses)
        {
            if (useSeperateAppDomain)
            {
                var types = TypeResolver.GetAssignablesFromType<T>(
                    Path.Combine(HostingEnvironment.MapPath("/"), "bin"),
                    "*.dll");

                List<Type> assignables = new List<Type>();
                foreach (string o in types)
                    assignables.Add(Type.GetType(o));

                return assignables.FindAll(CreateFilter(typeof(T), onlyConcreteClasses));
            }
            else
            {
                return findClassesOfType(typeof(T), onlyConcreteClasses);
            }
        }

        /// <summary>
        /// Find the classes with attribute in all usable assemblies
        /// </summary>
        /// <param name="assignTypeFrom"></param>
        /// <param name="onlyConcreteClasses"></param>
        /// <returns></returns>
        private static List<Type> findClassesOfType(Type assignTypeFrom, bool onlyConcreteClasses)
        {
            var returnTypes = new List<Type>();
            foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                // Assemblies in the global assembly cache are skipped entirely.
                if (!a.GlobalAssemblyCache) //Global assemblies will only return types that are marked with the attribute
                {
                    Type[] types;
                    try
                    {
                        // Only public types are seen; an assembly whose types cannot be listed is
                        // skipped instead of failing the whole search.
                        types = a.GetExportedTypes();
                    }
                    catch
                    {
                        //we need to ignore this because: http://stackoverflow.com/questions/7889228/how-to-prevent-reflectiontypeloadexception-when-calling-assembly-gettypes
                        continue;
                    }

                    List<Type> foundTypes = new List<Type>();
                    foundTypes.AddRange(types);
                    returnTypes.AddRange(foundTypes.FindAll(CreateFilter(assignTypeFrom, onlyConcreteClasses)));
                }
            }


            return returnTypes;
        }

        private static Predicate<Type> CreateFilter(Type assignTypeFrom, bool onlyConcreteClasses)
        {
            return delegate(Type t)
            {
                // With onlyConcreteClasses false, interfaces and abstract types pass too,
                // including T itself.
                return assignTypeFrom.IsAssignableFrom(t) && //Type must Be assignable from TAssignTypeFrom
                    (!onlyConcreteClasses || (t.IsClass && !t.IsAbstract)); //Must be a class if onyl concrete is true

            };
        }
    }
}
