// Stand-in for the host CMS (Umbraco): reflection helper on types.
using System;
using System.Reflection;

namespace Umbraco.Core
{
    public static class TypeExtensions
    {
        public static PropertyInfo[] GetPublicProperties(this Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy);
        }
    }
}
